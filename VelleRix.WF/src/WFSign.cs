using System;

namespace VelleRix.WF
{
    /// <summary>
    /// An account that signs the steps of a node; each step gets one mark per sign.
    /// </summary>
    public class WFSign
    {
        private string id;
        private string accountID;
        private bool required;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        public bool Required
        {
            get { return required; }
            set { required = value; }
        }

        internal void FromSign(Sign s)
        {
            this.id = s.ID;
            this.accountID = s.AccountID;
            this.required = s.Required != 0;
        }
    }
}
