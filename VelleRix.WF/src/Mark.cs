/*
 * Carries one mark row as plain get/set properties with no checks, so every value is stored
 * exactly as given.
 */
using System;

namespace VelleRix.WF
{
    /// <summary>
    /// A mark row: one sign to be given on a step. Required is 1 or 0.
    /// </summary>
    public class Mark
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string stepID;
        public string StepID
        {
            get { return stepID; }
            set { stepID = value; }
        }

        private string accountID;
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        private string signID;
        public string SignID
        {
            get { return signID; }
            set { signID = value; }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private int state;
        public int State
        {
            get { return state; }
            set { state = value; }
        }

        private int required;
        public int Required
        {
            get { return required; }
            set { required = value; }
        }

        /// <summary>
        /// DateTime is a value type, so an Updated that was never set reads as DateTime.MinValue,
        /// not null.
        /// </summary>
        private DateTime updated;
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }
    }
}
