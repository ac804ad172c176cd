/*
 * Console entry point that attaches an ObjectAssistant loaded from a relative data folder to a
 * WFEngine, loads the process definitions, prints every process name, and then prints the names of
 * the Waiting or Ready tasks of account "0". The order in Main matters: LoadProcesses reads
 * through the assistant, so the assistant must be assigned and its data source loaded first.
 * ShowTask and ShowNode print one task's steps, marks and next nodes, and a node tree.
 */
using System;

namespace VelleRix.WF
{
    class Program
    {
        /// <summary>
        /// The shared engine used by Main and the helpers. Its process cache is filled only by the
        /// LoadProcesses call in Main, so GetTask with loadNodes true throws WFException before
        /// that call has run.
        /// </summary>
        static WFEngine we = new WFEngine();
        static void Main(string[] args)
        {
            Console.WriteLine("Workflow");
            we.Assistant = new Thinkment.Data.ObjectAssistant();
            // The path is relative to the process's working directory.
            we.Assistant.LoadDataSource("../../App_Data");
            we.LoadProcesses();

            foreach (WFProcess p in we.GetAllProcesses())
            {
                Console.WriteLine(p.Name);
            }

            Console.WriteLine("*********** Active Tasks **************");

            // Passing false skips loading steps, so only the task's own fields are available here.
            foreach (WFTask t in we.GetActivityTasksByAccount("0", false))
            {
                Console.WriteLine(t.Name);
            }

            Console.WriteLine("Done.");
            Console.ReadLine();
        }

        private static void ShowTask(String taskID)
        {

            WFTask t = we.GetTask(taskID, true);
            Console.WriteLine("{0} : {1}", t.Name, t.State);
            Console.WriteLine("****Current Step***********************");
            if (t.CurrentStep != null)
            {
                Console.WriteLine("Current Step: {0}, {1}", t.CurrentStep.NodeID, t.CurrentStep.State);

                Console.WriteLine("****Current mark***********************");
                foreach (WFMark m in t.CurrentStep.Marks)
                {
                    Console.WriteLine("{0}-{1}", m.ID, m.State);
                }
            }
            Console.WriteLine("****Next Step***********************");
            // With no steps yet this lists the process's root nodes; otherwise it lists the child
            // nodes of the current step's node.
            foreach (WFNode n in we.GetNextNodes(t))
            {
                Console.WriteLine("{0}, {1}", n.ID, n.Name);
            }
            Console.WriteLine("****Steps***********************");
            foreach (WFStep s in t.Steps)
            {
                Console.WriteLine("{0}, {1}", s.ID, s.State);
            }

        }

        /// <summary>
        /// Recursive printer that adds two spaces of indent per level, so a grandchild's name is
        /// printed after four spaces.
        /// </summary>
        private static void ShowNode(WFNode node, String prefix)
        {
            Console.WriteLine("{0}{1}", prefix, node.Name);
            foreach (WFNode n in node.Nodes)
            {
                ShowNode(n, prefix + "  ");
            }
        }
    }
}
