/*
 * Exercises the Thinkment.Data ObjectAssistant against two SQLite databases. The constructor
 * writes Data.XML, which maps OrmItem to database A and OrmNote to database B. It loads that
 * folder, which also holds a non-XML file, and creates both tables by raw SQL. It then inserts
 * three items whose codes, states, indexes and dates the tests filter, sort and page on. The tests
 * cover routing by type, criteria trees and modes, substring comparison, paging, field lists,
 * updates by criteria, and transactions on one connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Thinkment.Data;
using Xunit;

namespace VelleRix.Tests.Data
{
	/// <summary>
	/// Stored in the INTEGER State column. Criteria pass these values directly.
	/// </summary>
	public enum OrmState
	{
		Ready,
		Waiting,
		Done
	}

	/// <summary>Entity of database A (table OrmItem).</summary>
	public class OrmItem
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Code { get; set; }
		public OrmState State { get; set; }
		/// <summary>
		/// Maps to the column [Index], which CREATE TABLE brackets because INDEX is an SQL keyword.
		/// </summary>
		public int Index { get; set; }
		public DateTime Updated { get; set; }
	}

	/// <summary>Entity of database B (table OrmNote).</summary>
	public class OrmNote
	{
		public string ID { get; set; }
		public string Text { get; set; }
	}

	public class ObjectAssistantTests : IDisposable
	{
		readonly TempFolder folder = new TempFolder ();
		readonly ObjectAssistant oa = new ObjectAssistant ();
		/// <summary>
		/// The milliseconds let the Select test show that stored dates keep sub-second precision.
		/// Items 1, 2 and 3 are Updated at t0, t0 plus one day and t0 plus two days.
		/// </summary>
		static readonly DateTime t0 = new DateTime (2020, 1, 2, 3, 4, 5, 678);

		public ObjectAssistantTests ()
		{
			File.WriteAllText (folder.File ("Data.XML"), "<Objects>"
				+ "<Database name='A' driver='Thinkment.Data.SqliteDriver' connectionString='Data Source=" + folder.File ("a.db") + ";Version=3'>"
				+ "<Object type='VelleRix.Tests.Data.OrmItem, VelleRix.Tests'/></Database>"
				+ "<Database name='B' driver='Thinkment.Data.SqliteDriver' connectionString='Data Source=" + folder.File ("b.db") + ";Version=3'>"
				+ "<Object type='VelleRix.Tests.Data.OrmNote'/></Database></Objects>");
			// A file that is not a data source sits in the loaded folder.
			File.WriteAllText (folder.File ("other.txt"), "not a data source");
			oa.LoadDataSource (folder.Path);
			// The tables are created by hand before any insert.
			Run ("A", "CREATE TABLE OrmItem (ID TEXT PRIMARY KEY, Name TEXT, Code TEXT, State INTEGER, [Index] INTEGER, Updated DATETIME)");
			Run ("B", "CREATE TABLE OrmNote (ID TEXT PRIMARY KEY, Text TEXT)");
			oa.Insert (new OrmItem { ID = "1", Name = "a", Code = "0100", State = OrmState.Ready, Index = 3, Updated = t0 });
			oa.Insert (new OrmItem { ID = "2", Name = "b", Code = "0001", State = OrmState.Waiting, Index = 1, Updated = t0.AddDays (1) });
			// Item 3 has a null Code, which the null comparisons below rely on.
			oa.Insert (new OrmItem { ID = "3", Name = "x", Code = null, State = OrmState.Done, Index = 2, Updated = t0.AddDays (2) });
		}

		public void Dispose ()
		{
			folder.Dispose ();
		}

		void Run (string db, string sql)
		{
			// Opens a connection on the named database and runs the statement as an update,
			// closing the connection afterwards.
			using (IConnection c = oa.GetDatabases () [db].CreateConnection ())
				c.Update (new SqlStatement (sql));
		}

		string IDs (List<OrmItem> items)
		{
			return string.Join (",", items.ConvertAll (i => i.ID).ToArray ());
		}

		[Fact]
		public void DataSourceFolderRoutesEachTypeToItsDatabase ()
		{
			oa.Insert (new OrmNote { ID = "n", Text = "hello" });
			IDatabase b = oa.GetDatabases () ["B"];
			// The driver's ToString gives its type name.
			Assert.Equal ("Thinkment.Data.SqliteDriver", b.DbDriver.ToString ());
			using (IConnection c = b.DbDriver.CreateConnection (b.ConnectionString)) {
				SqlStatement s = new SqlStatement ("select count(*) from OrmNote where Text = @text");
				s.SetParameter ("text", "hello");
				Assert.Equal ("1", c.Query (s).Rows [0] [0].ToString ());
				// The OrmItem table exists only in A, so querying it through B's connection
				// throws.
				Assert.ThrowsAny<System.Data.Common.DbException> (() => c.Query (new SqlStatement ("select * from OrmItem")));
			}
			Assert.Equal (3, oa.Count<OrmItem> (null));
			// A type listed nowhere has no database while two are loaded.
			Assert.Throws<InvalidOperationException> (() => oa.Count<ObjectAssistantTests> (null));

			// The connection given before LoadDataSource(folder, name) replaces that database's own.
			ObjectAssistant other = new ObjectAssistant ();
			string c2 = "Data Source=" + folder.File ("c.db") + ";Version=3";
			other.LoadDBConnectionString (c2, "Thinkment.Data.SqliteDriver");
			other.LoadDataSource (folder.Path, "A");
			Assert.Equal (c2, other.GetDatabases () ["A"].ConnectionString);
			// B keeps the connection from Data.XML. Splitting on '=' and ';' puts its file path
			// second.
			Assert.Equal (folder.File ("b.db"), other.GetDatabases () ["B"].ConnectionString.Split ('=', ';') [1]);
		}

		[Fact]
		public void CriteriaGroupsJoinByMode ()
		{
			// Own condition OR child, with an enum value.
			Criteria c = new Criteria (CriteriaType.Equal, "State", OrmState.Ready);
			// Ready OR Waiting matches items 1 and 2.
			c.Mode = CriteriaMode.Or;
			c.Criterias.Add (new Criteria (CriteriaType.Equal, "State", OrmState.Waiting));
			Assert.Equal ("1,2", IDs (oa.List<OrmItem> (c, new Order [] { new Order ("ID") })));

			// A pure group ORs its children; AddOr children are one OR group ANDed with the own condition.
			Criteria g = new Criteria (CriteriaType.None);
			g.Mode = CriteriaMode.Or;
			// A None node with Or mode joins its children: ID 1 or ID 3 gives two rows.
			g.Add (CriteriaType.Equal, "ID", "1");
			g.Add (CriteriaType.Equal, "ID", "3");
			Assert.Equal (2, oa.Count<OrmItem> (g));
			Criteria a = new Criteria (CriteriaType.NotEqual, "Name", "x");
			a.Mode = CriteriaMode.Or;
			a.AddOr (CriteriaType.Equal, "ID", "1");
			a.AddOr (CriteriaType.Equal, "ID", "3");
			// Name not "x" AND (ID 1 OR ID 3): item 3 is named "x", leaving only 1.
			Assert.Equal ("1", IDs (oa.List<OrmItem> (a, null)));

			// And is the default; a group node added twice changes nothing.
			Criteria n = new Criteria (CriteriaType.None);
			// Updated before t0 plus 36 hours keeps items 1 and 2. ANDed with the ID 1 or 3 group,
			// only item 1 is left.
			n.Add (CriteriaType.LessThan, "Updated", t0.AddHours (36));
			n.Criterias.Add (g);
			n.Criterias.Add (g);
			Assert.Equal ("1", IDs (oa.List<OrmItem> (n)));

			// Comparing with null tests for a missing value: only item 3 has a null Code, so two
			// differ from null and one equals it.
			Assert.Equal (2, oa.Count<OrmItem> (new Criteria (CriteriaType.NotEqual, "Code", null)));
			Assert.Equal (1, oa.Count<OrmItem> (new Criteria (CriteriaType.Equal, "Code", null)));
			// A None node without children matches every row.
			Assert.Equal (3, oa.Count<OrmItem> (new Criteria (CriteriaType.None)));
		}

		[Fact]
		public void SubstringAdornComparesFromZeroBasedStart ()
		{
			Criteria c = new Criteria (CriteriaType.Equal, "Code", "01");
			c.Adorn = Adorns.SubString;
			// From index 2 with length 2, "0100" gives "00" and "0001" gives "01", so item 2
			// matches. From index 0 the slices are "01" and "00", so item 1 matches.
			c.Start = 2;
			c.Length = 2;
			Assert.Equal ("2", IDs (oa.List<OrmItem> (c)));
			c.Start = 0;
			Assert.Equal ("1", IDs (oa.List<OrmItem> (c)));
		}

		[Fact]
		public void PagingAndCountZero ()
		{
			Order [] byIndex = { new Order ("Index", OrderMode.Desc) };
			// By Index descending the order is 1, 3, 2. Offset 1 with count 1 gives "3", and count
			// 0 takes every remaining row, so offset 0 with count 0 is the whole list.
			Assert.Equal ("3", IDs (oa.List<OrmItem> (null, byIndex, 1, 1)));
			Assert.Equal ("3,2", IDs (oa.List<OrmItem> (null, byIndex, 1, 0)));
			Assert.Equal ("1,3,2", IDs (oa.List<OrmItem> (null, byIndex, 0, 0)));
		}

		[Fact]
		public void FieldListsLimitColumnsReadAndWritten ()
		{
			// The field list reads only Name. ID and Updated keep their default values.
			OrmItem only = oa.List<OrmItem> (new Criteria (CriteriaType.Equal, "ID", "1"), null, 0, 0, "Name") [0];
			Assert.Null (only.ID);
			Assert.Equal ("a", only.Name);
			Assert.Equal (default (DateTime), only.Updated);

			OrmItem i = new OrmItem { ID = "1" };
			// Select fills the object from the row with its ID.
			oa.Select (i);
			Assert.Equal (t0, i.Updated);
			Assert.Equal (OrmState.Ready, i.State);
			i.Name = "renamed";
			i.State = OrmState.Done;
			// Only the listed fields are written. BinAmount is not an OrmItem property, and one
			// row is still reported, while the changed State is not stored.
			Assert.Equal (1, oa.Update (i, "Name", "BinAmount"));
			OrmItem back = new OrmItem { ID = "1" };
			oa.Select (back, new string [] { "Name", "State" });
			Assert.Equal ("renamed", back.Name);
			Assert.Equal (OrmState.Ready, back.State);

			// Item 4 repeats the name "renamed", so Distinct has a duplicate to fold.
			oa.Insert (new OrmItem { ID = "4", Name = "renamed", Updated = t0 });
			ListField [] distinct = { new ListField { FieldName = "Name", Adorn = Adorns.Distinct } };
			// Distinct Name over four items gives renamed, b and x.
			Assert.Equal (3, oa.List<OrmItem> (null, null, 0, 0, distinct).Count);
		}

		[Fact]
		public void UpdateByCriteriaWritesEveryMatchingRow ()
		{
			Criteria c = new Criteria (CriteriaType.NotEqual, "ID", "1");
			// The criteria, not the object's ID, pick the rows: IDs 2 and 3 get State Ready, so
			// all three items end up Ready.
			Assert.Equal (2, oa.Update (new OrmItem { ID = "1", State = OrmState.Ready }, new string [] { "State" }, c));
			Assert.Equal (3, oa.Count<OrmItem> (new Criteria (CriteriaType.Equal, "State", OrmState.Ready)));
			// Only State was listed, so item 3 keeps its Name.
			Assert.Equal ("x", oa.List<OrmItem> (new Criteria (CriteriaType.Equal, "ID", "3")) [0].Name);
			Assert.True (oa.Delete (new OrmItem { ID = "3" }));
			// "%a%" matches only item 1's "a" here, leaving item 2 after item 3's delete.
			oa.DeleteList<OrmItem> (new Criteria (CriteriaType.Like, "Name", "%a%"));
			Assert.Equal ("2", IDs (oa.List<OrmItem> (null)));
		}

		[Fact]
		public void RolledBackTransactionLeavesNoRow ()
		{
			IDatabase a = oa.GetDatabases () ["A"];
			using (IConnection ic = a.CreateConnection ()) {
				// Set before the first statement, so the insert and the delete below run inside
				// one transaction.
				ic.IsTransaction = true;
				oa.Insert (ic, new OrmItem { ID = "9" }, null);
				oa.DeleteList<OrmItem> (ic, null);
				ic.Rollback ();
				// A second Rollback after the first is allowed, and the insert and the delete-all
				// are both undone.
				ic.Rollback ();
				Assert.Equal (3, oa.Count<OrmItem> (null));
				// The next statement opens a new transaction, which Dispose rolls back unless committed.
				oa.Update (ic, new OrmItem { ID = "1", Name = "t" }, new string [] { "Name" }, null);
				ic.Commit ();
				// The rename is committed. A second Commit is allowed as well.
				ic.Commit ();
				// No commit follows this delete, so item 2 is still listed after the using block.
				oa.Delete (ic, new OrmItem { ID = "2" });
			}
			Assert.Equal ("1,2,3", IDs (oa.List<OrmItem> (null, new Order [] { new Order ("ID") })));
			Assert.Equal ("t", oa.List<OrmItem> (new Criteria (CriteriaType.Equal, "ID", "1")) [0].Name);
		}
	}
}
