/*
 * Runs workflow tasks whose Task, Step and Mark rows are stored through an ObjectAssistant, while
 * process definitions (node trees with commands and signs) are cached in memory by process ID.
 * Assistant must be set and LoadProcesses called before any call that resolves a process, because
 * GetProcess looks only in that cache. A task advances when the private MoveTo closes the current
 * step, inserts a Step for the target node and inserts one Ready Mark per sign of that node.
 * MarkStep finishes one mark and then the private UpdateTask decides whether to finish the task,
 * auto-move to the only child node, move to the step's preset NextNodeID, or switch the task to
 * Waiting.
 */
using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.WF;

namespace VelleRix.WF
{
    [Serializable]
    public class WFEngine : IWFEngine
    {
        /// <summary>
        /// Unset until Assistant is assigned, and every data call goes through it.
        /// </summary>
        private Thinkment.Data.ObjectAssistant assistant;

        /// <summary>
        /// Rebuilt by LoadProcesses. Dictionary.Add throws ArgumentException if two Process rows
        /// share an ID.
        /// </summary>
        private Dictionary<String, WFProcess> processes;

        public WFEngine()
        {
            processes = new Dictionary<string, WFProcess>();
        }

        public Thinkment.Data.ObjectAssistant Assistant
        {
            get { return assistant; }
            set { assistant = value; }
        }

        /// <summary>
        /// Returns every task whose AccountID equals account, with no state filter and no ordering,
        /// and with steps not loaded.
        /// </summary>
        public WFTask[] GetAccountTasks(string account)
        {

            Criteria c = new Criteria(CriteriaType.Equal, "AccountID", account);
            List<Task> tasks= Assistant.List<Task>(c,null);
            List<WFTask> wts = new List<WFTask>();
            foreach (Task t in tasks)
            {
                WFTask wt = new WFTask();
                wt.FromTask(t);
                wts.Add(wt);
            }
            return wts.ToArray();
        }

        /// <summary>
        /// Finds the account's marks that match the Ready state and loads, without steps, the task
        /// that owns each mark's step. The result holds one entry per matching mark, so a task can
        /// appear more than once.
        /// </summary>
        public WFTask[] GetAccountActiveTasks(string account)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "AccountID", account);
            c.Criterias.Add(new Criteria(CriteriaType.Equal, "State", WFState.Ready));
            List<Mark> marks = Assistant.List<Mark>(c, null);
            List<WFTask> ts = new List<WFTask>();
            if (marks.Count > 0)
            {
                foreach (Mark m in marks)
                {
                    Step s = new Step();
                    s.ID = m.StepID;
                    // Fetches the step row by its ID, asking only for TaskID, which links the mark
                    // to its task.
                    Assistant.Select(s, new String[] { "TaskID" });
                    ts.Add(GetTask(s.TaskID, false));
                }

                
            }
            return ts.ToArray();   
            
        }

        /// <summary>
        /// Selects the tasks where AccountID equals accountID And (State is Waiting Or State is
        /// Ready), oldest Started first.
        /// </summary>
        public WFTask[] GetActivityTasksByAccount(String accountID, bool loadNodes)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            c.Mode = CriteriaMode.And;
            // This group only carries the two Or-ed state tests, which are nested under the And
            // root.
            Criteria sc = new Criteria(CriteriaType.None);
            sc.Mode = CriteriaMode.Or;
            sc.Criterias.Add(new Criteria(CriteriaType.Equal, "State", (Int32)WFState.Waiting));
            sc.Criterias.Add(new Criteria(CriteriaType.Equal, "State", (Int32)WFState.Ready));
            c.Criterias.Add(sc);

            return GetTasks(c, new Order[] { new Order("Started") },
                loadNodes);
        }



        #region IWFEngine 成员
        /// <summary>
        /// Inserts a Waiting task with a new ID and the current time, then re-reads it. No step is
        /// created, so UpdateTask on the new task throws WFException until MoveTo creates its first
        /// step.
        /// </summary>
        public WFTask CreateTask(string name, string desc, string processID, string accountID)
        {
            Task t = new Task();
            t.AccountID = accountID;
            t.Started = DateTime.Now;
            t.Description = desc;
            t.Name = name;
            t.ProcessID = processID;
            t.State = (int)WFState.Waiting;
            t.ID = Helper.CreateNewID();

            this.Assistant.Insert(t);
            return GetTask(t.ID, false);
        }

        /// <summary>
        /// Returns the Ready or Waiting tasks of all accounts, ordered by ID.
        /// </summary>
        public WFTask[] GetActiveTasks(bool loadNodes)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "State", (Int32)WFState.Ready);
            c.Mode = CriteriaMode.Or;

            c.Criterias.Add(new Criteria(CriteriaType.Equal, "State", (Int32)WFState.Waiting));

            return GetTasks(c, new Order[] { new Order("ID") }, loadNodes);
        }

        public WFTask[] GetTasks(bool loadNodes)
        {
            return GetTasks(null, null, loadNodes);
        }

        /// <summary>
        /// Reads the Task row by ID. With loadNodes true, BuildTask also attaches steps and marks,
        /// which Steps and CurrentStep depend on.
        /// </summary>
        public WFTask GetTask(string taskID, bool loadNodes)
        {
            Task t = new Task();
            t.ID = taskID;
            this.Assistant.Select(t);

            WFTask task = new WFTask();
            task.FromTask(t);

            if (loadNodes)
            {
                BuildTask(task);
            }

            return task;
        }

        /// <summary>
        /// Clears the cache and rebuilds it from every Process row. Each node tree is built down
        /// from the root nodes whose ParentID equals Helper.EmptyGUID.
        /// </summary>
        public void LoadProcesses()
        {
            processes.Clear();

            List<Process> ps = this.Assistant.List<Process>(null, null);

            foreach (Process p in ps)
            {
                WFProcess process = new WFProcess();
                process.FromProcess(p);

                BuildNode(process.Nodes, process.ID, Helper.EmptyGUID);
                processes.Add(process.ID, process);
            }
        }

        /// <summary>
        /// Returns a copy of the cached processes in dictionary enumeration order.
        /// </summary>
        public WFProcess[] GetAllProcesses()
        {
            WFProcess[] ps = new WFProcess[processes.Count];
            processes.Values.CopyTo(ps, 0);

            return ps;
        }

        /// <summary>
        /// Throws WFException for an unknown ID instead of returning null, so BuildTask,
        /// GetNextNodes and MoveTo fail on tasks whose process is not cached.
        /// </summary>
        public WFProcess GetProcess(String processID)
        {
            if (processes.ContainsKey(processID))
            {
                return processes[processID];
            }
            else
            {
                throw new WFException("No such process");
            }
        }

        /// <summary>
        /// Requires the task to have a current step. If CanMark refuses, it throws; otherwise the
        /// matching mark is set to Finished with desc and accountID, the in-memory copy is
        /// refreshed, and UpdateTask may advance the task. If no mark has markID, nothing is
        /// written.
        /// </summary>
        public void MarkStep(string taskID, string markID, string accountID, string desc)
        {
            WFTask t = GetTask(taskID, true);
            WFStep s = t.CurrentStep;

            if (!s.CanMark(markID))
            {
                throw new Exception("Cannot mark this step.");
            }

            WFNode currentNode = GetCurrentNode(t);

            foreach (WFMark m in s.Marks)
            {
                if (m.ID == markID)
                {
                    Mark m1 = UpdateMark(m.ID, WFState.Finished, desc, accountID);
                    m.FromMark(m1);
                    UpdateTask(t);

                    return;
                }
            }
        }

        /// <summary>
        /// Writes only State, Description, Updated and AccountID to the row with this ID, then
        /// re-selects the full row so the returned Mark also carries its stored StepID, SignID and
        /// Required.
        /// </summary>
        private Mark UpdateMark(String markID, WFState state, String desc, String accountID)
        {
            Mark m = new Mark();
            m.ID = markID;
            m.State = (Int32)state;
            m.Description = desc;
            m.Updated = DateTime.Now;
            m.AccountID = accountID;

            Criteria c = new Criteria(CriteriaType.Equal, "ID", markID);

            this.Assistant.Update(m, new String[] { "State",
                "Description",
                "Updated",
                "AccountID"},
                c);

            this.Assistant.Select(m);

            return m;

        }

        /// <summary>
        /// isCancel only chooses the state written to the step being left: Canceled or Finished.
        /// UpdateTask then evaluates the new step at once and may advance the task again.
        /// </summary>
        public void MoveTo(string taskID, string nodeID, bool isCancel)
        {
            WFTask t = GetTask(taskID, true);
            MoveTo(t, nodeID, isCancel ? WFState.Canceled : WFState.Finished);
            UpdateTask(t);
        }

        /// <summary>
        /// Only Ready or Waiting tasks are passed on. The private UpdateTask acts only on Ready, so
        /// a Waiting task with steps is left unchanged.
        /// </summary>
        public void UpdateTask(string taskID)
        {
            WFTask t = GetTask(taskID, true);

            if (t.State == WFState.Ready || t.State == WFState.Waiting)
            {
                UpdateTask(t);
            }
        }

        public void CancelTask(string taskID)
        {
            UpdateTaskState(taskID, WFState.Canceled);
        }

        /// <summary>
        /// Like CancelTask, this changes only the Task row's State; steps and marks are not
        /// touched.
        /// </summary>
        public void FinishTask(string taskID)
        {
            UpdateTaskState(taskID, WFState.Finished);
        }

        /// <summary>
        /// Writes only the State column of the task row with this ID.
        /// </summary>
        private void UpdateTaskState(string taskID, WFState state)
        {
            Task t = new Task();
            t.ID = taskID;
            this.Assistant.Select(t, new String[] { "State" });
            t.State = (Int32)state;

            Criteria c = new Criteria(CriteriaType.Equal, "ID", t.ID);
            this.Assistant.Update(t, new String[] { "State" }, c);
        }

        /// <summary>
        /// Deletes each step's marks, then the step, then the task, so children go before parents.
        /// Loading the steps needs the task's process in the cache, otherwise WFException is thrown
        /// before anything is deleted.
        /// </summary>
        public void DeleteTask(string taskID)
        {
            WFTask t = GetTask(taskID, true);

            foreach (WFStep s in t.Steps)
            {
                foreach (WFMark m in s.Marks)
                {
                    Mark m1 = new Mark();
                    m1.ID = m.ID;
                    this.Assistant.Delete(m1);
                }

                Step s1 = new Step();
                s1.ID = s.ID;
                this.Assistant.Delete(s1);
            }

            Task t1 = new Task();
            t1.ID = t.ID;

            this.Assistant.Delete(t1);
        }

        /// <summary>
        /// Null criteria and order are passed straight to the assistant, as GetTasks(bool) does.
        /// </summary>
        private WFTask[] GetTasks(Criteria c, Order[] o, bool loadNodes)
        {
            List<Task> ts = this.Assistant.List<Task>(c, o);
            List<WFTask> wts = new List<WFTask>();

            foreach (Task tdata in ts)
            {
                WFTask wt = new WFTask();
                wt.FromTask(tdata);

                if (loadNodes)
                {
                    BuildTask(wt);
                }

                wts.Add(wt);
            }

            return wts.ToArray();
        }

        /// <summary>
        /// Steps are ordered by Index, which MoveTo sets to the step count plus one, so the newest
        /// step comes last. Each step's NodeID must exist in the process tree, because QueryNode
        /// returns null and its Maximum is read without a check.
        /// </summary>
        private void BuildTask(WFTask wt)
        {
            WFProcess p = GetProcess(wt.ProcessID);

            Criteria c = new Criteria(CriteriaType.Equal, "TaskID", wt.ID);
            Order[] o = new Order[] { new Order("Index") };
            List<Step> ss = this.Assistant.List<Step>(c, o);
            

            //Load steps in task.
            foreach (Step ds in ss)
            {
                WFStep ws = new WFStep();
                ws.FromStep(ds);
                WFNode wn = p.QueryNode(ws.NodeID);
                //From node.
                ws.Maximum = wn.Maximum;
                ws.Minimum = wn.Minimum;
                c = new Criteria(CriteriaType.Equal, "StepID", ds.ID);
                List<Mark> ms = this.Assistant.List<Mark>(c, null);
                //Load marks in step.
                foreach (Mark dm in ms)
                {
                    WFMark wm = new WFMark();
                    wm.FromMark(dm);
                    ws.Marks.Add(wm);

                }

                wt.Steps.Add(ws);
            }
        }

        /// <summary>
        /// An empty Steps list means the task has not started, so the process's root nodes are the
        /// candidates.
        /// </summary>
        public WFNode [] GetNextNodes(WFTask t)
        {
           List<WFNode> ns;
            
            //没有执行到节点?!执行第一个步骤
            if (t.Steps.Count == 0)
            {
                WFProcess p = GetProcess(t.ProcessID);
                ns = p.Nodes;
            }
            else
            {
                WFNode cn = GetCurrentNode(t);

                ns = cn.Nodes;
            }


            return ns.ToArray();
        }

        /// <summary>
        /// Requires a current step. The node is found anywhere in the process tree by depth search.
        /// </summary>
        private WFNode GetCurrentNode(WFTask t)
        {
            WFStep cs = t.CurrentStep;
            WFProcess p = GetProcess(t.ProcessID);

            return p.QueryNode(cs.NodeID);

        }

        /// <summary>
        /// Example with a Ready task whose step can move on: if the current node has no children,
        /// the step and the task become Finished. With one child A, the task moves to A. With
        /// children A and B, it moves to the step's NextNodeID if that is set; otherwise the task
        /// becomes Waiting in memory and in the store.
        /// </summary>
        private void UpdateTask(WFTask t)
        {
            if (t.Steps.Count == 0)
            {
                throw new WFException("任务尚未开始。");
            }

            if (t.State == WFState.Ready && t.CurrentStep.CanMoveToNext)
            {
                WFNode cn = GetCurrentNode(t);

                if (cn.Nodes.Count == 0) //结束
                {
                    UpdateStepState(t.CurrentStep.ID, WFState.Finished);
                    FinishTask(t.ID);
                }
                else if (cn.Nodes.Count == 1) //通过条件判断，可以自动跳，完成
                {
                    MoveTo(t, cn.Nodes[0].ID, WFState.Finished);
                }
                else //设定好的跳转好节点，如果没有设定，则转入等待，需要手动迁移
                {
                    WFStep cs = t.CurrentStep; //当前节点必须完成，以便判断下一节点
                    // Null and empty both mean that no target was preset.
                    if (cs.NextNodeID != null && cs.NextNodeID != String.Empty)
                    {
                        MoveTo(t, cs.NextNodeID, WFState.Finished);
                    }
                    else
                    {
                        t.State = WFState.Waiting;
                        UpdateTaskState(t.ID, WFState.Waiting);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only State, then re-reads the whole step row.
        /// </summary>
        private Step UpdateStepState(String stepID, WFState state)
        {
            Step s = new Step();
            s.ID = stepID;
            s.State = (Int32)state;

            Criteria c = new Criteria(CriteriaType.Equal, "ID", s.ID);
            this.Assistant.Update(s, new String[] { "State" }, c);

            this.Assistant.Select(s);

            return s;
        }

        /// <summary>
        /// Refuses to move to the node the current step is already on. The current step is closed
        /// with the given state before the new step is inserted.
        /// </summary>
        private void MoveTo(WFTask t, string nodeID, WFState state)
        {
            if (t.Steps.Count > 0)
            {
                WFStep ws = t.CurrentStep;

                if (ws.NodeID == nodeID)
                {
                    throw new WFException("目标节点与源节点相同。");
                }

                ws.State = state;
                UpdateStepState(ws.ID, state);
            }

            WFProcess p = GetProcess(t.ProcessID);
            // nodeID must exist in the process, because a null node fails on the next line.
            WFNode wn = p.QueryNode(nodeID);

            //新的节点，创建它
            Step ns1 = new Step();

            ns1.AccountID = wn.AccountID;
            // After two steps, the new step gets Index 3; BuildTask's Index ordering relies on
            // this.
            ns1.Index = t.Steps.Count + 1;
            ns1.NextNodeID = "";
            ns1.NodeID = nodeID;
            ns1.State = (Int32)WFState.Ready;
            ns1.TaskID = t.ID;
            ns1.ID = Helper.CreateNewID();

            this.Assistant.Insert(ns1);

            WFStep ws1 = new WFStep();
            ws1.FromStep(ns1);
            ws1.Maximum = wn.Maximum;
            ws1.Minimum = wn.Minimum;
            t.Steps.Add(ws1);

            foreach (WFSign s in wn.Signs)
            {
                Mark m = new Mark();
                m.AccountID = s.AccountID;
                m.Description = "";
                m.SignID = s.ID;
                m.State = (Int32)WFState.Ready;
                m.StepID = ns1.ID;
                // The boolean Required flag is stored as 1 or 0.
                m.Required = s.Required ? 1 : 0;
                m.Updated = DateTime.Now;

                m.ID = Helper.CreateNewID();

                this.Assistant.Insert(m);
                WFMark wm = new WFMark();
                wm.FromMark(m);

                ws1.Marks.Add(wm);
            }

            // Sets the task back to Ready, so a Waiting task that is moved by hand resumes.
            UpdateTaskState(t.ID, WFState.Ready);
        }

        /// <summary>
        /// Recursively loads a node's children in Index order. For each child it loads its command
        /// by CommandID and its signs by NodeID, then recurses with the child's ID as parentID.
        /// </summary>
        private void BuildNode(List<WFNode> nodes, String processID, String parentID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "ProcessID", processID);
            c.Criterias.Add(new Criteria( CriteriaType.Equal, "ParentID", parentID));
            Order[] o = new Order[]{new Order("Index")};
            List<Node> ns = Assistant.List<Node>(c, o);

            foreach (Node n in ns)
            {
                //节点数据
                WFNode wn = new WFNode();
                wn.FromNode(n);

                nodes.Add(wn);

                //查询节点的命令数据
                Command cmm = new Command();
                cmm.ID = n.CommandID;
                Assistant.Select(cmm);

                WFCommand cm = new WFCommand();
                cm.FromCommand(cmm);

                wn.Command = cm;

                //增加节点的签名

                c = new Criteria(CriteriaType.Equal, "NodeID", n.ID);
                List<Sign> s = Assistant.List<Sign>(c, null);

                foreach (Sign ss in s)
                {
                    WFSign sign = new WFSign();
                    sign.FromSign(ss);

                    wn.Signs.Add(sign);
                }

                BuildNode(wn.Nodes, processID, n.ID);
            }

        }

        /// <summary>
        /// Counts the marks that are no longer Ready; for marks in Ready, Finished and Canceled
        /// states it returns 2.
        /// </summary>
        private int ComputeDone(WFStep step)
        {
            int done = 0;
            foreach (WFMark m in step.Marks)
            {
                if (m.State != WFState.Ready)
                {
                    done++;
                }
            }

            return done;
        }

        #endregion 
    }
}
