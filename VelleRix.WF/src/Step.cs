/*
 * Holds one step row as plain properties: TaskID ties it to its task, NodeID to its node and
 * NextNodeID to the node it leads to, with no checks.
 */
namespace VelleRix.WF
{
    /// <summary>
    /// A step row: the task's visit to one node. Index is 1-based in the order the steps were made.
    /// </summary>
    public class Step
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string taskID;
        public string TaskID
        {
            get { return taskID; }
            set { taskID = value; }
        }

        private string accountID;
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        private string nodeID;
        public string NodeID
        {
            get { return nodeID; }
            set { nodeID = value; }
        }

        private string nextNodeID;
        public string NextNodeID
        {
            get { return nextNodeID; }
            set { nextNodeID = value; }
        }

        /// <summary>
        /// An int defaults to 0, so a step whose Index was never set sorts before the first real
        /// step, which is 1.
        /// </summary>
        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        private int state;
        public int State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
