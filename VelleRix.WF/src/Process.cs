namespace VelleRix.WF
{
    /// <summary>
    /// A process row: the definition's name; its nodes are Node rows with its ID.
    /// </summary>
    public class Process
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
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
    }
}
