/*
 * Runs data-sharing tests against an IDService.asmx web service that CentreHost starts from a
 * temporary web root through site.sh, shared by every test in the class as an xUnit class fixture.
 * Each test gets a new temporary site folder with a site.config whose ID.Url points at that
 * service. It also gets a HelperFactory held in the application state of a fake HttpContext, and
 * the one channel Ch. The tests and the service meet only through the service's XML data file:
 * tests write it with CentreData.Save and read it back with CentreData.Load. Work that runs in the
 * background, such as uploads and distribution, is checked by polling with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using IDCentre;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.CD.DataSharing;
using VelleRix.ID.Client;
using VelleRix.Utils;
using Xunit;

namespace VelleRix.Tests.DataSharing
{
	/// <summary>The ID-centre stand-in's IDService.asmx, served by site.sh (fastcgi-mono-server4 behind nginx) from a temporary web root.</summary>
	public sealed class CentreHost : IDisposable
	{
		/// <summary>
		/// Temporary web root that the service is served from; Dispose deletes it after the site is
		/// stopped.
		/// </summary>
		readonly TempFolder root = new TempFolder ();
		/// <summary>
		/// Picked once, then used for Url, as the last argument to site.sh and in the name of the
		/// per-port temp folder that Dispose deletes.
		/// </summary>
		readonly int port = DataSharingTests.FreePort ();

		public CentreHost ()
		{
			// bin and App_Data must exist before the site starts; DataFile lives in App_Data.
			Directory.CreateDirectory (root.File ("bin"));
			Directory.CreateDirectory (root.File ("App_Data"));
			// Copies these four assemblies from the test output directory into bin so the hosted
			// service can load them.
			foreach (string dll in new [] { "IDCentre", "VelleRix.ID", "VelleRix.Core", "Thinkment.Data" })
				File.Copy (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, dll + ".dll"), root.File ("bin/" + dll + ".dll"));
			File.Copy (Repository.Path ("stubs/IDCentre/IDService.asmx"), root.File ("IDService.asmx"));
			// Started only after every file is in place.
			Site ("start");
		}

		public string Url
		{
			get { return "http://127.0.0.1:" + port + "/IDService.asmx"; }
		}

		public string DataFile
		{
			get { return root.File ("App_Data/IDCentre.xml"); }
		}

		void Site (string command)
		{
			// Runs "bash site.sh <command> <port>" with SITE_ROOT naming the web root. Standard
			// output is redirected and read to the end before WaitForExit, so the child can never
			// block on a full pipe.
			ProcessStartInfo p = new ProcessStartInfo ("bash", Repository.Path ("site.sh") + " " + command + " " + port) { UseShellExecute = false, RedirectStandardOutput = true };
			p.EnvironmentVariables ["SITE_ROOT"] = root.Path;
			using (Process process = Process.Start (p)) {
				process.StandardOutput.ReadToEnd ();
				process.WaitForExit ();
			}
		}

		public void Dispose ()
		{
			// The site is stopped before its root is deleted.
			Site ("stop");
			root.Dispose ();
			// Directory.Delete throws if this per-port folder is absent, so a failed start also
			// fails disposal.
			Directory.Delete (Path.Combine (Path.GetTempPath (), "program-site-" + port), true);
		}
	}

	/// <summary>
	/// Packaging, upload, download and distribution of shared data on temporary SQLite databases built from the site's
	/// files, talking to the ID-centre stand-in over SOAP.
	/// </summary>
	public class DataSharingTests : IClassFixture<CentreHost>, IDisposable
	{
		/// <summary>
		/// Shared across tests, so each test that needs centre data saves a fresh DataFile first
		/// instead of relying on what an earlier test left.
		/// </summary>
		readonly CentreHost centre;
		readonly TempFolder folder = new TempFolder ();
		readonly ObjectAssistant oa = new ObjectAssistant ();
		readonly HelperFactory factory;
		/// <summary>
		/// The only channel in every test's database. It is used as FromChannelID in Link and as
		/// the receiving channel for downloads.
		/// </summary>
		const string Ch = "{C0000000-0000-0000-0000-000000000000}";

		/// <summary>A request whose virtual paths map into the temporary site folder (Server.MapPath).</summary>
		internal class Worker : SimpleWorkerRequest
		{
			readonly string root;

			/// <summary>
			/// Application virtual path "/" mapped to the given physical root, with an empty page
			/// and query, and output discarded.
			/// </summary>
			public Worker (string root) : base ("/", root, "", "", TextWriter.Null)
			{
				this.root = root;
			}

			public override string MapPath (string path)
			{
				// TrimStart is needed because Path.Combine drops the root when the second path
				// starts with '/'; for example "/upload/t.jpg" becomes root/upload/t.jpg.
				return Path.Combine (root, path.TrimStart ('/'));
			}
		}

		public DataSharingTests (CentreHost centre)
		{
			this.centre = centre;
			// Data sources are built inside this test's own temporary folder, so tests share no
			// database.
			oa.LoadDataSource (Repository.DataSources (folder.Path, "VelleRix.CD.Content", "VelleRix.ID.Client"));

			BaseHelper.SiteRoot = folder.Path;
			Directory.CreateDirectory (folder.File ("Config"));
			// A loopback URL on a port that was just released, used for the site's own RootUrl and
			// CD.RootUrl.
			string nowhere = "http://127.0.0.1:" + FreePort () + "/";
			File.WriteAllText (folder.File ("Config/site.config"), "<SiteConfigInfo><SiteID>A</SiteID><CompanyName>Site A</CompanyName><RootUrl>" + nowhere
				+ "</RootUrl><Parameters><Parameter Name=\"ID.Url\" Value=\"" + centre.Url + "\" /><Parameter Name=\"CD.RootUrl\" Value=\"" + nowhere + "\" /></Parameters></SiteConfigInfo>");

			// Sets the application virtual path in the AppDomain data before the HttpContext below
			// is built on it.
			AppDomain.CurrentDomain.SetData (".appVPath", "/");
			HttpContext.Current = new HttpContext (new Worker (folder.Path));
			factory = new HelperFactory (oa);
			// Registers the factory under HelperFactory.ApplicationID in the application state;
			// Dispose removes it again.
			HttpContext.Current.Application [HelperFactory.ApplicationID] = factory;
			// A top-level channel (ParentID is the empty GUID) whose FullUrl "/news/" the download
			// test later expects on the distributed article.
			oa.Insert (new Channel { ID = Ch, ParentID = VelleRix.Helper.EmptyGUID, Name = "news", ChannelName = "News", FullUrl = "/news/", State = 1 });
		}

		public void Dispose ()
		{
			// Undoes the constructor's global settings before the folder they point at is deleted.
			HttpContext.Current.Application.Remove (HelperFactory.ApplicationID);
			HttpContext.Current = null;
			BaseHelper.SiteRoot = null;
			folder.Dispose ();
		}

		internal static int FreePort ()
		{
			// Port 0 makes the OS choose a free loopback port. Stop releases it so the caller can
			// bind it.
			TcpListener l = new TcpListener (IPAddress.Loopback, 0);
			l.Start ();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop ();
			return port;
		}

		static void WaitFor (Func<bool> done)
		{
			// Polls up to 300 times at 100 ms, about 30 seconds. The final assertion calls done
			// once more, so success that comes after the last check still passes.
			for (int i = 0; i < 300 && !done (); i++)
				Thread.Sleep (100);
			Assert.True (done ());
		}

		static string State (string head)
		{
			// Pads to the 20-character EnumState width: State("0101") is "0101" followed by 16
			// zeros, and State("") is 20 zeros. A head longer than 20 characters is returned
			// unchanged.
			return head.PadRight (20, '0');
		}

		static VelleRix.ID.SitePartnership Site (string to, string state)
		{
			// A site partnership from site A; only the state head varies between entries.
			return new VelleRix.ID.SitePartnership { FromSiteID = "A", ToSiteID = to, EnumState = State (state) };
		}

		static VelleRix.ID.ChannelPartnership Link (string to, string state)
		{
			// Each link gets its own loopback URL and a receiving channel named "ch" plus the
			// site, for example "chC".
			return new VelleRix.ID.ChannelPartnership { FromSiteID = "A", FromChannelID = Ch, ToSiteID = to, ToSiteName = "Site " + to, ToSiteUrl = "http://127.0.0.1:" + FreePort () + "/", ToChannelID = "ch" + to, EnumState = State (state) };
		}

		static T Read<T> (string base64)
		{
			// Base64 text is decoded, then deserialized with BinaryFormatter. Write below is the
			// exact inverse, used to build incoming share data.
			return (T)new BinaryFormatter ().Deserialize (new MemoryStream (Convert.FromBase64String (base64)));
		}

		static string Write (object obj)
		{
			MemoryStream ms = new MemoryStream ();
			new BinaryFormatter ().Serialize (ms, obj);
			return Convert.ToBase64String (ms.ToArray ());
		}

		[Fact]
		public void ArticleIsPackagedForTheAcceptingPartnersAndUploadedToTheCentre ()
		{
			// B takes data automatically and A publishes to it; C reviews what it takes; D would take it
			// automatically but A does not publish to D, so D gets no bill.
			CentreData data = new CentreData ();
			// The expected outcome traced from these rows: B gets a bill in state "0101" and C a
			// bill in state "0100", both on their channel links.
			data.Subscribers.AddRange (new [] { Site ("B", "00"), Site ("C", "01"), Site ("D", "00") });
			data.Publishers.Add (Site ("B", "00"));
			data.ChannelPartnerships.AddRange (new [] { Link ("B", "01"), Link ("C", "00"), Link ("D", "01") });
			data.Save (centre.DataFile);
			// Maps the local industry i1 to tag t1 with names I1 and T1. The packaged copy of the
			// article therefore carries IndustryID "t1,I1" instead of "i1".
			factory.GetHelper<IDClientHelper> ().UpdateIndustryMapping (new [] { "t1→i1" }, new [] { "T1→I1" });
			Directory.CreateDirectory (folder.File ("upload"));
			// The thumbnail file whose bytes the packaged data must carry as its attachment.
			File.WriteAllBytes (folder.File ("upload/t.jpg"), new byte [] { 1, 2, 3 });
			Article article = new Article { ID = "a1", OwnerID = Ch, Title = "shared", IndustryID = "i1", Thumbnail = "/upload/t.jpg", Overdue = DateTime.Now.AddDays (1) };
			oa.Insert (article);

			// Packaging of a1 is bracketed by PackagingStart and PackagingStop in the current
			// request.
			DataAbstractHelper.PackagingStart ();
			Assert.True (DataAbstractHelper.DataPackaging ("a1"));
			DataAbstractHelper.PackagingStop ();

			// Ordered by ToSiteID so bill 0 is B's and bill 1 is C's.
			List<DeliveryBill> bills = oa.List<DeliveryBill> (null, new [] { new Order ("ToSiteID") });
			Assert.Equal (new [] { "B", "C" }, bills.ConvertAll (b => b.ToSiteID).ToArray ());
			Assert.Equal (new [] { State ("0101"), State ("0100") }, bills.ConvertAll (b => b.EnumState).ToArray ());
			Assert.Equal ("chC", bills [1].ToChannelID);
			// A single ShareData row serves both bills. That only holds because both bills carry
			// the same BillID, which is checked against DeliveryBillID twice.
			ShareData shared = Assert.Single (oa.List<ShareData> (null, null));
			Assert.Equal (bills [0].BillID, shared.DeliveryBillID);
			Assert.Equal (bills [1].BillID, shared.DeliveryBillID);
			Assert.Equal ("t1,I1", Read<Article> (shared.SharingData).IndustryID);
			Assert.Equal (Convert.ToBase64String (new byte [] { 1, 2, 3 }), shared.AttachData);

			// The upload runs on its own; the centre keeps what arrives.
			WaitFor (() => {
				// The file is reloaded on every poll because the service rewrites it.
				CentreData kept = CentreData.Load (centre.DataFile);
				return kept.Bills.Count == 2 && kept.Data.Count == 1;
			});
			Assert.Equal (shared.ID, CentreData.Load (centre.DataFile).Data [0].ID);
		}

		[Fact]
		public void TwoRequestsPackageAtTheSameTime ()
		{
			CentreData data = new CentreData ();
			data.Subscribers.Add (Site ("B", "00"));
			data.Publishers.Add (Site ("B", "00"));
			data.ChannelPartnerships.Add (Link ("B", "01"));
			data.Save (centre.DataFile);
			foreach (string id in new [] { "a1", "a2" })
				oa.Insert (new Article { ID = id, OwnerID = Ch, Title = id, Overdue = DateTime.Now.AddDays (1) });

			// The first request starts; a second one packages a2 from start to stop meanwhile.
			HttpContext first = HttpContext.Current;
			// The first request's packaging is left open while a second HttpContext stands in for
			// another request running at the same time.
			DataAbstractHelper.PackagingStart ();
			HttpContext.Current = new HttpContext (new Worker (folder.Path));
			DataAbstractHelper.PackagingStart ();
			Assert.True (DataAbstractHelper.DataPackaging ("a2"));
			DataAbstractHelper.PackagingStop ();
			HttpContext.Current = first;
			// Back in the first request, a1 is packaged into its own still-open batch.
			Assert.True (DataAbstractHelper.DataPackaging ("a1"));
			DataAbstractHelper.PackagingStop ();

			List<ShareData> shared = oa.List<ShareData> (null, new [] { new Order ("Title") });
			Assert.Equal (new [] { "a1", "a2" }, shared.ConvertAll (d => Read<Article> (d.SharingData).ID).ToArray ());
			// Each request produced its own bill, so the two data rows point at different bills.
			Assert.NotEqual (shared [0].DeliveryBillID, shared [1].DeliveryBillID);
			Assert.Equal (2, oa.Count<DeliveryBill> (null));
		}

		[Fact]
		public void SchemasOfTablesReadOneAfterAnotherAndRowsDeletedByIDs ()
		{
			DataAccess access = new DataAccess ();
			// The SQLite connection type is loaded by name through reflection and opened on an
			// in-memory database.
			access.DBConnection = (IDbConnection)Activator.CreateInstance (Type.GetType ("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite"), "Data Source=:memory:");
			access.DBConnection.Open ();
			access.DBCommand = access.DBConnection.CreateCommand ();
			access.DBCommand.CommandText = "CREATE TABLE A (ID TEXT); CREATE TABLE B (N INT, M INT)";
			access.DBCommand.ExecuteNonQuery ();
			DataSet ds = new DataSet ();
			ds.Tables.Add ("A").Columns.Add ("ID");
			ds.Tables.Add ("B");
			// Each schema has one row per column: A has one column and B has two. A is read again
			// after B to show that reading by index in between does not change it.
			Assert.Single (access.GetDataTableSchema (ds, "A").Rows);
			Assert.Equal (2, access.GetDataTableSchema (ds, 1).Rows.Count);
			Assert.Single (access.GetDataTableSchema (ds, "A").Rows);
			// The deletion below works on the DataSet alone, after the connection is disposed.
			access.DisposeConnection ();

			foreach (string id in new [] { "1", "2", "3" })
				ds.Tables ["A"].Rows.Add (id);
			// AcceptChanges marks the rows unchanged. After UpdateState, Select() skips rows in
			// the Deleted state, so only "2" is left from IDs 1, 2 and 3 after 1 and 3 are listed.
			ds.AcceptChanges ();
			access.UpdateState (new [] { "1", "3" }, ds, "A", "删除");
			Assert.Equal ("2", Assert.Single (ds.Tables ["A"].Select ()) ["ID"]);
		}

		[Fact]
		public void NoticeOfSuccessMarksTheListedRowsUploadedInOneTransaction ()
		{
			foreach (string id in new [] { "b1", "b2" })
				oa.Insert (new DeliveryBill { ID = id, BillID = "x", EnumState = State ("0101") });
			foreach (string id in new [] { "d1", "d2" })
				oa.Insert (new ShareData { ID = id, DeliveryBillID = "x", EnumState = State ("") });
			DataSynchHelper h = factory.GetHelper<DataSynchHelper> ();

			// The listed bill b1 goes from "0101" to "01010001" and the listed data d2 from all
			// zeros to "0001". b2 and d1 stay as they were.
			h.UpdateUploadedState (new [] { "b1" }, new [] { "d2" });
			Assert.Equal (new [] { State ("01010001"), State ("0101") }, oa.List<DeliveryBill> (null, new [] { new Order ("ID") }).ConvertAll (b => b.EnumState).ToArray ());
			Assert.Equal (new [] { State (""), State ("0001") }, oa.List<ShareData> (null, new [] { new Order ("ID") }).ConvertAll (d => d.EnumState).ToArray ());

			// An unknown ID fails the whole notice: b2 stays as it was.
			Assert.ThrowsAny<Exception> (() => h.UpdateUploadedState (new [] { "b2", "nothing" }, new string [0]));
			Assert.Equal (State ("0101"), oa.List<DeliveryBill> (new Criteria (CriteriaType.Equal, "ID", "b2"), null) [0].EnumState);
		}

		[Fact]
		public void DownloadedArticleIsDistributedIntoTheReceivingChannel ()
		{
			// The centre holds the bill that it hands to this site.
			VelleRix.ID.DeliveryBill bill = new VelleRix.ID.DeliveryBill { ID = "bill1", BillID = "x", FromSiteID = "B", ToSiteID = "A", ToChannelID = Ch, EnumState = State ("0101"), Overdue = DateTime.Now.AddDays (1), Updated = DateTime.Now };
			CentreData kept = new CentreData ();
			kept.Bills.Add (bill);
			kept.Save (centre.DataFile);
			// The incoming IndustryID "t1,I1" is expected to come out as the local i9 through this
			// mapping.
			factory.GetHelper<IDClientHelper> ().UpdateIndustryMapping (new [] { "t1→i9" }, new [] { "T1→I9" });
			// A unique path under _DataSharingTests, so the thumbnail written under the
			// application base directory can be found and deleted afterwards.
			string thumbnail = "/_DataSharingTests/" + Guid.NewGuid ().ToString ("N") + ".jpg";
			Article article = new Article { ID = "a2", OwnerID = "theirs", Title = "shared", AccountID = "their account", IndustryID = "t1,I1", Thumbnail = thumbnail, EnumState = State ("") };
			// EntryType and EntryAssembly name the type that SharingData deserializes to; here
			// that is Article, written with Write.
			VelleRix.ID.ShareData data = new VelleRix.ID.ShareData { ID = "d1", DeliveryBillID = "x", EntryType = typeof (Article).FullName, EntryAssembly = typeof (Article).Assembly.FullName,
				SharingData = Write (article), AttachData = Convert.ToBase64String (new byte [] { 4, 5 }), EnumState = State (""), Overdue = DateTime.Now.AddDays (1), Updated = DateTime.Now };

			// Hands over the bill and data packed with IDService.Pack, as the service delivers
			// them.
			factory.GetHelper<DataSynchHelper> ().DataDownload (IDService.Pack (bill), IDService.Pack (new [] { data }));

			// Distribution runs on its own and ends by marking the bill and the data distributed.
			WaitFor (() => oa.List<DeliveryBill> (null, null) [0].EnumState == State ("01010101"));
			Assert.Equal (State ("0101"), Assert.Single (oa.List<ShareData> (null, null)).EnumState);
			Article got = Assert.Single (oa.List<Article> (null, null));
			// The article is rehomed: its owner becomes Ch and its channel URL comes from Ch. The
			// foreign account is replaced by the empty GUID.
			Assert.Equal (Ch, got.OwnerID);
			Assert.Equal ("/news/", got.ChannelFullUrl);
			Assert.Equal ("i9", got.IndustryID);
			Assert.Equal (VelleRix.Helper.EmptyGUID, got.AccountID);
			// The thumbnail is written under the application base directory, not the site folder.
			string file = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, thumbnail.TrimStart ('/'));
			Assert.Equal (new byte [] { 4, 5 }, File.ReadAllBytes (file));
			Directory.Delete (Path.GetDirectoryName (file), true);
			// The centre learns that this site took the bill.
			WaitFor (() => CentreData.Load (centre.DataFile).Bills [0].EnumState == State ("010101"));
		}

		[Fact]
		public void IndustryMappingIsReplacedAndLookedUpBothWays ()
		{
			IDClientHelper h = factory.GetHelper<IDClientHelper> ();
			// Each call replaces the whole mapping, so after the second call only t1 and t2 remain
			// and i0 is gone.
			h.UpdateIndustryMapping (new [] { "t0→i0" }, new [] { "T0→I0" });
			h.UpdateIndustryMapping (new [] { "t1→i1", "t2→i2" }, new [] { "T1→I1", "T2→I2" });
			Assert.Equal (2, h.GetIndustryMapping ().Length);
			IndustryMapping m = h.GetIndustryMappingByIndustryID ("i2");
			Assert.Equal ("t2", m.TagID);
			Assert.Equal ("T2", m.TagName);
			Assert.Equal ("I1", h.GetIndustryMappingByTagIndustryID ("t1").IndustryName);
			Assert.Null (h.GetIndustryMappingByIndustryID ("i0"));
			// Looking up by tag ID does not match an industry ID, so "i1" finds nothing there.
			Assert.Null (h.GetIndustryMappingByTagIndustryID ("i1"));
		}
	}
}
