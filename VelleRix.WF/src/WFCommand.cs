using System;

namespace VelleRix.WF
{
    /// <summary>
    /// The command of a node.
    /// </summary>
    public class WFCommand
    {
        private string id;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        internal void FromCommand(Command c)
        {
            this.id = c.ID;
        }
    }
}
