namespace VelleRix.WF
{
    /// <summary>
    /// A command row, named by Node.CommandID.
    /// </summary>
    public class Command
    {
        private string id;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
    }
}
