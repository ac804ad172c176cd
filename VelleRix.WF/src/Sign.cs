namespace VelleRix.WF
{
    /// <summary>
    /// A sign row: an account that signs steps on the node. Required is 1 or 0.
    /// </summary>
    public class Sign
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string nodeID;
        public string NodeID
        {
            get { return nodeID; }
            set { nodeID = value; }
        }

        private string accountID;
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        private int required;
        public int Required
        {
            get { return required; }
            set { required = value; }
        }
    }
}
