using System;
using System.Collections.Generic;

namespace VelleRix.WF
{
    /// <summary>
    /// A step with its marks. Maximum and Minimum come from the step's node; a mark counts as done
    /// once it is no longer Ready.
    /// </summary>
    public class WFStep
    {
        private string id;
        private string nodeID;
        private string nextNodeID;
        private WFState state;
        private int maximum;
        private int minimum;
        private List<WFMark> marks;

        public WFStep()
        {
            marks = new List<WFMark>();
        }

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string NodeID
        {
            get { return nodeID; }
            set { nodeID = value; }
        }

        public string NextNodeID
        {
            get { return nextNodeID; }
            set { nextNodeID = value; }
        }

        public WFState State
        {
            get { return state; }
            set { state = value; }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }

        public List<WFMark> Marks
        {
            get { return marks; }
        }

        /// <summary>
        /// A Ready step takes marks until Maximum of them are done.
        /// </summary>
        public bool CanMark(string markID)
        {
            return state == WFState.Ready && Done < maximum;
        }

        /// <summary>
        /// At least Minimum marks are done and no Required mark is still Ready.
        /// </summary>
        public bool CanMoveToNext
        {
            get
            {
                foreach (WFMark m in marks)
                {
                    if (m.Required && m.State == WFState.Ready)
                    {
                        return false;
                    }
                }
                return Done >= minimum;
            }
        }

        private int Done
        {
            get
            {
                int done = 0;
                foreach (WFMark m in marks)
                {
                    if (m.State != WFState.Ready)
                    {
                        done++;
                    }
                }
                return done;
            }
        }

        internal void FromStep(Step s)
        {
            this.id = s.ID;
            this.nodeID = s.NodeID;
            this.nextNodeID = s.NextNodeID;
            this.state = (WFState)s.State;
        }
    }
}
