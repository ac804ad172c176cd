using System;
using System.Collections.Generic;

namespace VelleRix.WF
{
    /// <summary>
    /// A task as the engine hands it out. Steps stay empty unless the engine loads them.
    /// </summary>
    public class WFTask
    {
        private string id;
        private string name;
        private string processID;
        private WFState state;
        private List<WFStep> steps;

        public WFTask()
        {
            steps = new List<WFStep>();
        }

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ProcessID
        {
            get { return processID; }
            set { processID = value; }
        }

        public WFState State
        {
            get { return state; }
            set { state = value; }
        }

        public List<WFStep> Steps
        {
            get { return steps; }
        }

        /// <summary>
        /// The last step in Steps, or null when there are none.
        /// </summary>
        public WFStep CurrentStep
        {
            get { return steps.Count == 0 ? null : steps[steps.Count - 1]; }
        }

        internal void FromTask(Task t)
        {
            this.id = t.ID;
            this.name = t.Name;
            this.processID = t.ProcessID;
            this.state = (WFState)t.State;
        }
    }
}
