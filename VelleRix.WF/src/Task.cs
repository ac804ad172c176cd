/*
 * Holds one task row as plain properties with no checks; ProcessID links it to the process that
 * its steps run through.
 */
using System;

namespace VelleRix.WF
{
    /// <summary>
    /// A task row: one run of a process, started by an account. State holds a WFState as Int32.
    /// </summary>
    public class Task
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string accountID;
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string processID;
        public string ProcessID
        {
            get { return processID; }
            set { processID = value; }
        }

        /// <summary>
        /// Left unset, Started stays DateTime.MinValue, since DateTime is a value type.
        /// </summary>
        private DateTime started;
        public DateTime Started
        {
            get { return started; }
            set { started = value; }
        }

        /// <summary>
        /// Casting an int to WFState never fails, so a stored number that names no WFState member
        /// still casts without error.
        /// </summary>
        private int state;
        public int State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
