/*
 * Holds one node row as plain properties with no validation. Rows point to their parent through
 * ParentID, so a tree is built by placing rows of one ProcessID under the row with the matching
 * ID. WFNode.FromNode copies ID, Name, AccountID, Maximum and Minimum from here, leaving
 * ProcessID, ParentID, CommandID and Index behind.
 */
namespace VelleRix.WF
{
    /// <summary>
    /// A node row of a process tree; top-level nodes have ParentID Helper.EmptyGUID. Maximum and
    /// Minimum bound how many marks a step on this node takes.
    /// </summary>
    public class Node
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string processID;
        public string ProcessID
        {
            get { return processID; }
            set { processID = value; }
        }

        private string parentID;
        public string ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }

        private string commandID;
        public string CommandID
        {
            get { return commandID; }
            set { commandID = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string accountID;
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Nothing here keeps Maximum at or above Minimum; a row with Maximum 1 and Minimum 2 is
        /// kept as is.
        /// </summary>
        private int maximum;
        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        private int minimum;
        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }
    }
}
