/*
 * Drives the workflow engine through its IWFEngine interface, against a SQLite database built for
 * each test from the schema and data-source file in VelleRix.WF's App_Data. The constructor copies
 * those files into a temp folder and rewrites the database path inside WF.xml so the database
 * lands there. It then inserts one process with nodes and signs, and only after that calls
 * LoadProcesses, so the engine's in-memory tree matches the rows. The tests create tasks, move
 * them onto nodes and mark steps, and check the resulting states and rows. One test also runs the
 * engine assembly as a console program against the same data.
 */
using System;
using System.IO;
using System.Linq;
using Thinkment.Data;
using VelleRix.WF;
using Xunit;

namespace VelleRix.Tests.WF
{
	/// <summary>
	/// The engine on a fresh SQLite database made from VelleRix.WF's shipped schema. The process "Leave" is
	/// A (signs s1 required, s2 optional; Min 1, Max 2) → B (s3 required) → C (s4 required) or D.
	/// </summary>
	public class WFEngineTests : IDisposable
	{
		/// <summary>
		/// Holds App_Data and the database. Dispose deletes it, so no test sees another test's
		/// data.
		/// </summary>
		readonly TempFolder temp = new TempFolder ();
		readonly WFEngine we = new WFEngine ();

		public WFEngineTests ()
		{
			var data = Path.Combine (temp.Path, "App_Data");
			Directory.CreateDirectory (data);
			File.Copy (Path.Combine (ShippedAppData, "WF.sql"), Path.Combine (data, "WF.sql"));
			// The shipped data source, with the database in this folder.
			File.WriteAllText (Path.Combine (data, "WF.xml"), File.ReadAllText (Path.Combine (ShippedAppData, "WF.xml"))
				.Replace ("../../App_Data/WF.db", Path.Combine (data, "WF.db")));
			// LoadDataSource reads WF.xml, whose database path was rewritten above to point into
			// this folder.
			we.Assistant = new ObjectAssistant ();
			we.Assistant.LoadDataSource (data);

			we.Assistant.Insert (new Process { ID = "P", Name = "Leave" });
			we.Assistant.Insert (new Command { ID = "cmd" });
			// A has no parent, so it is the process's root node. Its arguments are index 1,
			// Maximum 2, Minimum 1.
			AddNode ("A", Helper.EmptyGUID, 1, 2, 1, "s1", "s2");
			AddNode ("B", "A", 1, 1, 1, "s3");
			AddNode ("C", "B", 1, 1, 1, "s4");
			// Index 2 puts D after C among B's children.
			AddNode ("D", "B", 2, 1, 1);
			// Must follow the inserts: processes loaded earlier would lack the node tree.
			we.LoadProcesses ();
		}

		public void Dispose ()
		{
			temp.Dispose ();
		}

		static string ShippedAppData {
			get {
				// Starts from the test assembly's folder and climbs parent folders until one holds
				// VelleRix.WF.
				var dir = Path.GetDirectoryName (new Uri (typeof (WFEngineTests).Assembly.CodeBase).LocalPath);
				while (!Directory.Exists (Path.Combine (dir, "VelleRix.WF")))
					dir = Path.GetDirectoryName (dir);
				return Path.Combine (dir, "VelleRix.WF", "App_Data");
			}
		}

		/// <summary>Signs are named by their account; the first one is required.</summary>
		void AddNode (string id, string parent, int index, int max, int min, params string[] signs)
		{
			// Every node shares the command row "cmd", and the node itself is given account "0".
			we.Assistant.Insert (new Node { ID = id, ProcessID = "P", ParentID = parent, CommandID = "cmd", Name = "node " + id, AccountID = "0", Index = index, Maximum = max, Minimum = min });
			for (int i = 0; i < signs.Length; i++)
				we.Assistant.Insert (new Sign { ID = "sign-" + signs [i], NodeID = id, AccountID = signs [i], Required = i == 0 ? 1 : 0 });
		}

		/// <summary>
		/// Most calls go through the interface. Members like GetNextNodes are reached through the
		/// concrete engine.
		/// </summary>
		IWFEngine Engine { get { return we; } }

		static string MarkOf (WFTask t, int n)
		{
			// The step's marks follow the order of the node's signs, so mark 0 is the required
			// sign.
			return t.CurrentStep.Marks [n].ID;
		}

		[Fact]
		public void ProcessLoadedWithItsNodeTree ()
		{
			var p = Assert.Single (Engine.GetAllProcesses ());
			Assert.Equal ("Leave", p.Name);
			var a = Assert.Single (p.Nodes);
			Assert.Equal (new[] { true, false }, a.Signs.Select (s => s.Required));
			Assert.Equal ("cmd", a.Command.ID);
			var b = Assert.Single (a.Nodes);
			Assert.Equal (new[] { "C", "D" }, b.Nodes.Select (n => n.ID));
			// QueryNode finds a node at any depth and returns the very object held in the tree.
			Assert.Same (b.Nodes [1], p.QueryNode ("D"));

			var t = Engine.CreateTask ("trip", "", "P", "0");
			// A fresh task has no step yet, so the next node offered is the root.
			Assert.Equal (new[] { "A" }, we.GetNextNodes (Engine.GetTask (t.ID, true)).Select (n => n.ID));
		}

		[Fact]
		public void TaskMovesThroughMarksToItsEnd ()
		{
			var t = Engine.CreateTask ("trip", "to Paris", "P", "0");
			Assert.Equal (WFState.Waiting, t.State);
			// No step is made until the first move.
			Assert.Null (Engine.GetTask (t.ID, true).CurrentStep);

			Engine.MoveTo (t.ID, "A", false);
			t = Engine.GetTask (t.ID, true);
			Assert.Equal (WFState.Ready, t.State);
			Assert.Equal (2, t.CurrentStep.Marks.Count);
			// Moving onto A makes the task active for s1, one of A's signers.
			Assert.Equal (t.ID, Assert.Single (we.GetAccountActiveTasks ("s1")).ID);

			// The optional mark reaches Minimum, but the required one still holds the step.
			Engine.MarkStep (t.ID, MarkOf (t, 1), "s2", "ok");
			// One optional mark reaches Minimum 1, yet the step stays on A while the required mark
			// is open.
			Assert.Equal ("A", Engine.GetTask (t.ID, true).CurrentStep.NodeID);
			Engine.MarkStep (t.ID, MarkOf (t, 0), "s1", "ok");
			t = Engine.GetTask (t.ID, true);
			// After the required mark, A's step is finished and a ready step for B follows it.
			Assert.Equal (new[] { WFState.Finished, WFState.Ready }, t.Steps.Select (s => s.State).ToArray ());
			Assert.Equal ("B", t.CurrentStep.NodeID);

			// B has two children and no NextNodeID: the task waits for a hand-made move.
			Engine.MarkStep (t.ID, MarkOf (t, 0), "s3", "");
			Assert.Equal (WFState.Waiting, Engine.GetTask (t.ID, false).State);
			Engine.MoveTo (t.ID, "C", false);
			t = Engine.GetTask (t.ID, true);
			Engine.MarkStep (t.ID, MarkOf (t, 0), "s4", "");
			t = Engine.GetTask (t.ID, true);
			// Finishing the step on C, a leaf, finishes the task as well.
			Assert.Equal (WFState.Finished, t.State);
			Assert.Equal (WFState.Finished, t.CurrentStep.State);
			// The three steps, on A, B and C, are numbered 1 to 3 in the order they were taken.
			Assert.Equal (new[] { 1, 2, 3 }, we.Assistant.List<Step> (new Criteria (CriteriaType.Equal, "TaskID", t.ID), new[] { new Order ("Index") }).Select (s => s.Index));
			Assert.Empty (Engine.GetActiveTasks (false));
			// Marking a step that is already finished throws.
			Assert.Throws<Exception> (() => Engine.MarkStep (t.ID, MarkOf (t, 0), "s4", ""));
		}

		[Fact]
		public void CanceledTaskLeavesTheActiveLists ()
		{
			var t = Engine.CreateTask ("trip", "", "P", "0");
			Engine.MoveTo (t.ID, "A", false);
			Engine.CancelTask (t.ID);
			// After the cancel, the test calls UpdateTask as well before reading the state back.
			Engine.UpdateTask (t.ID);
			Assert.Equal (WFState.Canceled, Engine.GetTask (t.ID, false).State);
			Assert.Empty (Engine.GetActiveTasks (false));
			// Account "0", which created the task, sees no active task either.
			Assert.Empty (we.GetActivityTasksByAccount ("0", false));
		}

		[Fact]
		public void DeleteRemovesStepsAndMarks ()
		{
			var keep = Engine.CreateTask ("keep", "", "P", "0");
			Engine.MoveTo (keep.ID, "A", false);
			var t = Engine.CreateTask ("trip", "", "P", "0");
			Engine.MoveTo (t.ID, "A", false);
			Engine.DeleteTask (t.ID);
			Assert.Equal (keep.ID, Assert.Single (Engine.GetTasks (false)).ID);
			Assert.Single (we.Assistant.List<Step> (null, null));
			// Only the kept task's step and its two marks remain.
			Assert.Equal (2, we.Assistant.List<Mark> (null, null).Count);
		}

		[Fact]
		public void UnknownProcessIsAnError ()
		{
			Assert.Equal ("No such process", Assert.Throws<WFException> (() => Engine.GetProcess ("X")).Message);
			var t = Engine.CreateTask ("trip", "", "X", "0");
			// An unknown process ID creates a task without error. The error only comes when its
			// steps are loaded.
			Assert.Throws<WFException> (() => Engine.GetTask (t.ID, true));
		}

		[Fact]
		public void ConsoleListsProcessesAndActiveTasks ()
		{
			var waiting = Engine.CreateTask ("first", "", "P", "0");
			var done = Engine.CreateTask ("done", "", "P", "0");
			// A finished task stays out of the console's active list.
			we.FinishTask (done.ID);
			Engine.CreateTask ("other account", "", "P", "7");

			// The console runs from bin/Debug, so the relative "../../App_Data" path it uses
			// reaches this test's App_Data.
			var cwd = Path.Combine (temp.Path, "bin", "Debug");
			Directory.CreateDirectory (cwd);
			var psi = new System.Diagnostics.ProcessStartInfo ("mono", "\"" + new Uri (typeof (WFEngine).Assembly.CodeBase).LocalPath + "\"") {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, WorkingDirectory = cwd
			};
			using (var p = System.Diagnostics.Process.Start (psi)) {
				// Closing input straight away lets the console run to the end without waiting for
				// input.
				p.StandardInput.Close ();
				var output = p.StandardOutput.ReadToEnd ();
				p.WaitForExit ();
				// Only the first task appears: the task for account "7" is left out, which
				// suggests the console lists account "0" alone.
				Assert.Equal ("Workflow\nLeave\n*********** Active Tasks **************\nfirst\nDone.\n", output.Replace ("\r", ""));
			}
		}
	}
}
