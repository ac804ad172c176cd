/*
 * Builds one tree node in memory: FromNode copies the scalar fields of a Node row, and the
 * children, signs and command are attached through the Nodes and Signs lists and the Command
 * setter. The constructor creates both lists, so they are never null and start empty. Neither
 * property has a setter, so only the lists' contents can change.
 */
using System;
using System.Collections.Generic;

namespace VelleRix.WF
{
    /// <summary>
    /// A node of a process tree with its child nodes, its signs and its command.
    /// </summary>
    public class WFNode
    {
        private string id;
        private string name;
        private string accountID;
        private int maximum;
        private int minimum;
        private List<WFNode> nodes;
        private List<WFSign> signs;
        /// <summary>
        /// Stays null until it is assigned; FromNode does not touch it.
        /// </summary>
        private WFCommand command;

        public WFNode()
        {
            nodes = new List<WFNode>();
            signs = new List<WFSign>();
        }

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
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

        public List<WFNode> Nodes
        {
            get { return nodes; }
        }

        public List<WFSign> Signs
        {
            get { return signs; }
        }

        public WFCommand Command
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary>
        /// Copies five fields only; children and signs already in the lists stay, so calling it
        /// twice clears nothing.
        /// </summary>
        internal void FromNode(Node n)
        {
            this.id = n.ID;
            this.name = n.Name;
            this.accountID = n.AccountID;
            this.maximum = n.Maximum;
            this.minimum = n.Minimum;
        }
    }
}
