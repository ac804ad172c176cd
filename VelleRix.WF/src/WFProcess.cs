/*
 * Holds one process definition: ID, name and description copied from a Process row, plus a tree of
 * root WFNode objects that the engine fills through Nodes. QueryNode finds a node anywhere in that
 * tree by ID and returns null when none matches.
 */
using System;
using System.Collections.Generic;

namespace VelleRix.WF
{
    public class WFProcess
    {
        private string id;
        private string title;
        private string description;
        /// <summary>
        /// Created empty in the constructor. The property has no setter, but callers add to the
        /// list itself.
        /// </summary>
        private List<WFNode> nodes;
        private DateTime created;


        public WFProcess()
        {
            nodes = new List<WFNode>();
        }

        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public List<WFNode> Nodes
        {
            get
            {
                return nodes;
            }
        }

        public WFNode QueryNode(String nodeID)
        {
            return Query(nodes, nodeID);
        }

        public DateTime Created
        {
            get
            {
                return created;
            }
            set
            {
                created = value;
            }
        }

        /// <summary>
        /// Checks every node on the current level before descending. So with roots A (child C) and
        /// B, a search for B returns B without entering A. If IDs repeat, a shallower match wins,
        /// and below that the first subtree with a match wins.
        /// </summary>
        private WFNode Query(List<WFNode> ns, String id)
        {
            foreach (WFNode n in ns)
            {
                if (n.ID == id)
                {
                    return n;
                }
            }

            foreach (WFNode n in ns)
            {
                WFNode rn = Query(n.Nodes, id);

                if (rn != null)
                {
                    return rn;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies only ID, Name and Description; Created and the node tree are left as they are.
        /// </summary>
        internal void FromProcess(Process p)
        {
            this.id = p.ID;
            this.title = p.Name;
            this.description = p.Description;
        }


    }
}
