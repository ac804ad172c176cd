/*
 * Drives a running site's ID-client SOAP service over HTTP and checks how an article moves between
 * two sites. IDClient sends each operation as a document-style SOAP call to a site's port.
 * ExchangeFixture starts the centre host and site A once for the class and points A at that
 * centre. Each test's constructor rewrites site B's configuration so B reports to the same centre
 * and signs on with the credentials that the SSO file later lists. The exchange test needs its
 * steps in order: first the centre data and the SSO file, then packaging inside A's context, then
 * waits on A, on B and on the centre in turn.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using IDCentre;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.CD.Config;
using VelleRix.CD.DataSharing;
using VelleRix.ID.Client;
using VelleRix.Tests.DataSharing;
using VelleRix.Utils;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>SOAP client of a site's IDClientWebService.asmx, with the operations the ID centre calls.</summary>
	[WebServiceBinding (Namespace = "http://ws.example/")]
	[XmlInclude (typeof (Account)), XmlInclude (typeof (AccountRole))]
	public class IDClient : SoapHttpClientProtocol
	{
		/// <summary>
		/// Every call goes to the asmx at the root of the site on the given port; the tests pass in
		/// the fixture's site port.
		/// </summary>
		public IDClient (int port)
		{
			Url = "http://127.0.0.1:" + port + "/IDClientWebService.asmx";
		}

		[SoapDocumentMethod ("http://ws.example/Ping")]
		public string Ping () { return (string) Invoke ("Ping", new object [0]) [0]; }

		[SoapDocumentMethod ("http://ws.example/InsertRoleAndAccount")]
		public string InsertRoleAndAccount (string title, string specialRoleID, string groupPassportID) { return (string) Invoke ("InsertRoleAndAccount", new object [] { title, specialRoleID, groupPassportID }) [0]; }

		[SoapDocumentMethod ("http://ws.example/DelRoleAndAccount")]
		public void DelRoleAndAccount (string [] specialRoleID) { Invoke ("DelRoleAndAccount", new object [] { specialRoleID }); }

		[SoapDocumentMethod ("http://ws.example/InsertAlliance")]
		public UsersAlliance InsertAlliance (string id, string passportID, string accountID, string password) { return (UsersAlliance) Invoke ("InsertAlliance", new object [] { id, passportID, accountID, password }) [0]; }

		[SoapDocumentMethod ("http://ws.example/DelInsertAlliance")]
		public bool DelInsertAlliance (string id) { return (bool) Invoke ("DelInsertAlliance", new object [] { id }) [0]; }

		[SoapDocumentMethod ("http://ws.example/TransferRoleDataToMe")]
		public int TransferRoleDataToMe (RoleData roleData) { return (int) Invoke ("TransferRoleDataToMe", new object [] { roleData }) [0]; }

		[SoapDocumentMethod ("http://ws.example/TransferAccountDataToMe")]
		public int TransferAccountDataToMe (AccountData accountData) { return (int) Invoke ("TransferAccountDataToMe", new object [] { accountData }) [0]; }

		[SoapDocumentMethod ("http://ws.example/GetRemoteChannelNodeLevel")]
		public string [] GetRemoteChannelNodeLevel (string parentID) { return (string []) Invoke ("GetRemoteChannelNodeLevel", new object [] { parentID }) [0]; }

		[SoapDocumentMethod ("http://ws.example/GetRemoteChannels")]
		public RemoteChannel [] GetRemoteChannels (string parentID) { return (RemoteChannel []) Invoke ("GetRemoteChannels", new object [] { parentID }) [0]; }

		[SoapDocumentMethod ("http://ws.example/GetChannelPath")]
		public string GetChannelPath (string channelID) { return (string) Invoke ("GetChannelPath", new object [] { channelID }) [0]; }
	}

	/// <summary>The ID-centre stand-in (with the SSO stand-in beside it) and a second site, A, that shares with the collection's site, B.</summary>
	public sealed class ExchangeFixture : IDisposable
	{
		public readonly CentreHost Centre = new CentreHost ();
		public readonly SiteFixture A = new SiteFixture ();

		public ExchangeFixture ()
		{
			// The SSO service page goes two levels above the centre's data file, while the
			// exchange test writes SSO.xml one level above it.
			string root = Path.GetDirectoryName (Path.GetDirectoryName (Centre.DataFile));
			File.Copy (Repository.Path ("stubs/SSO/SSOService.asmx"), Path.Combine (root, "SSOService.asmx"));
			// A gets its own site ID, a root URL on its own port and the same centre as B;
			// Configure keeps A's other settings because it writes back what it read.
			ExchangeTests.Configure (A.Root, c => {
				c.SiteID = "A";
				c.RootUrl = "http://127.0.0.1:" + A.Port + "/";
				c.SetParameter ("CD.RootUrl", c.RootUrl);
				c.SetParameter ("ID.Url", Centre.Url);
			});
		}

		public void Dispose ()
		{
			// A is disposed before the centre it reports to.
			A.Dispose ();
			Centre.Dispose ();
		}
	}

	/// <summary>
	/// The ID-client service on the running site (what the ID centre calls) and the exchange of an article from site A
	/// through the ID-centre stand-in into site B.
	/// </summary>
	[Collection ("Site")]
	public class ExchangeTests : IClassFixture<ExchangeFixture>
	{
		readonly SiteFixture site;
		readonly ExchangeFixture ex;
		readonly IDClient client;

		/// <summary>
		/// xUnit builds this class anew for every test, so B's configuration is rewritten before
		/// each one; the user name and password must match the User element that the exchange test
		/// writes into SSO.xml.
		/// </summary>
		public ExchangeTests (SiteFixture site, ExchangeFixture ex)
		{
			this.site = site;
			this.ex = ex;
			client = new IDClient (site.Port);
			// The site (B) reports to the centre and maps accounts through the sign-on stand-in beside it.
			Configure (site.Root, c => {
				c.SetParameter ("ID.Url", ex.Centre.Url);
				// Replace leaves the URL unchanged when the centre URL does not contain
				// IDService.asmx.
				c.SsoUrl = ex.Centre.Url.Replace ("IDService.asmx", "SSOService.asmx");
				c.SsoUsername = "site";
				c.SsoPassword = "secret";
			});
		}

		/// <summary>
		/// Read, change, write: only the fields that change sets differ from the stored
		/// configuration, and the result goes back to the same root.
		/// </summary>
		internal static void Configure (string root, Action<SiteConfigInfo> change)
		{
			SiteConfigInfo c = SiteConfigInfo.Read (root);
			change (c);
			c.Write (root);
		}

		/// <summary>
		/// States are 20 characters: the head padded with '0'. For example, State("0101") is "0101"
		/// followed by sixteen zeros, and State("") is twenty zeros; a head longer than 20 comes
		/// back unchanged.
		/// </summary>
		static string State (string head)
		{
			return head.PadRight (20, '0');
		}

		/// <summary>
		/// Polls up to 300 times at 100 ms each, about 30 seconds, and stops as soon as done is
		/// true; the final assert calls done once more, so a condition that never holds fails the
		/// test instead of hanging it.
		/// </summary>
		static void WaitFor (Func<bool> done)
		{
			for (int i = 0; i < 300 && !done (); i++)
				Thread.Sleep (100);
			Assert.True (done ());
		}

		static Channel NewChannel (SiteFixture s)
		{
			// The name, folder and URL use eight characters of the new ID starting at index 1, so
			// each call gets its own folder; FullPath is the same for every channel.
			string id = VelleRix.Helper.CreateNewID ();
			Channel ch = new Channel { ID = id, ParentID = VelleRix.Helper.EmptyGUID, Name = "ch" + id.Substring (1, 8), ChannelName = "ch" + id.Substring (1, 8), State = 1, FullUrl = "/ch" + id.Substring (1, 8) + "/", FullPath = "/Exchange" };
			s.Assistant.Insert (ch);
			return ch;
		}

		[Fact]
		public void PingAnswersPong ()
		{
			Assert.Equal ("Pong", client.Ping ());
		}

		[Fact]
		public void CentreProvisionsRolesAccountsAndPassports ()
		{
			AccountHelper accounts = site.Helpers.GetHelper<AccountHelper> ();
			string r = VelleRix.Helper.CreateNewID (), acc = VelleRix.Helper.CreateNewID (), g = VelleRix.Helper.CreateNewID ();
			// One role carrying one account and one account-role link is expected to report 3; the
			// link reuses the account's ID as its own.
			Assert.Equal (3, client.TransferRoleDataToMe (new RoleData { Role = new Role { ID = r, Name = "r", Title = "r" },
				Items = new object [] { new Account { ID = acc, LoginName = "x" + acc, Password = "pw" }, new AccountRole { ID = acc, AccountID = acc, RoleID = r } } }));
			// Sending the same account again reports 1 and replaces its password with pw2.
			Assert.Equal (1, client.TransferAccountDataToMe (new AccountData { Account = new Account { ID = acc, LoginName = "x" + acc, Password = "pw2" } }));
			// The passport binds only with the password the last transfer set.
			Assert.ThrowsAny<Exception> (() => client.InsertAlliance ("u" + acc, "passport", acc, "pw"));
			Assert.Equal (acc, client.InsertAlliance ("u" + acc, "passport", acc, "pw2").AccountID);
			// Deleting the passport binding succeeds once; the second delete finds nothing and
			// returns false.
			Assert.True (client.DelInsertAlliance ("u" + acc));
			Assert.False (client.DelInsertAlliance ("u" + acc));

			// The returned ID is the group's account; the group's role takes the given special
			// role ID.
			string group = client.InsertRoleAndAccount ("Group", g, "passport-g");
			Assert.Equal (g, accounts.GetAccountRolesByRoleID (g) [0].RoleID);
			// Deleting both roles removes their accounts as well: the group's account and the
			// account linked to r above.
			client.DelRoleAndAccount (new [] { g, r });
			Assert.Null (accounts.GetAccount (group));
			Assert.Null (accounts.GetAccount (acc));
		}

		[Fact]
		public void ChannelTreeIsAnsweredWithLevelsAndPaths ()
		{
			Channel top = NewChannel (site);
			// The sub channel's ID is built from the top channel's ID, and its FullPath is what
			// GetChannelPath must return.
			site.Assistant.Insert (new Channel { ID = top.ID + "-sub", ParentID = top.ID, Name = "sub", State = 1, FullPath = "/Exchange/sub" });
			// Only the direct child comes back, at level 2 below the top channel; the level call
			// gives the same level as a string.
			RemoteChannel [] tree = client.GetRemoteChannels (top.ID);
			Assert.Equal ("sub", Assert.Single (tree).Name);
			Assert.Equal (2, tree [0].NodeLevel);
			Assert.Equal (new [] { "2" }, client.GetRemoteChannelNodeLevel (top.ID));
			Assert.Equal ("/Exchange/sub", client.GetChannelPath (top.ID + "-sub"));
		}

		[Fact]
		public void NoticeOfSuccessMarksTheUploadedRows ()
		{
			string bill = VelleRix.Helper.CreateNewID (), data = VelleRix.Helper.CreateNewID ();
			// A bill at State("0101") with one share row at all zeros; the success notice must
			// turn them into State("01010001") and State("0001").
			site.Assistant.Insert (new DeliveryBill { ID = bill, BillID = bill, EnumState = State ("0101") });
			site.Assistant.Insert (new ShareData { ID = data, DeliveryBillID = bill, EnumState = State ("") });
			// IDClientService is called directly here rather than through IDClient, addressed by
			// the site's root URL.
			new IDClientService ("http://127.0.0.1:" + site.Port + "/").NoticeClientOfSuccess (new [] { bill }, new [] { data });
			Assert.Equal (State ("01010001"), site.Assistant.List<DeliveryBill> (new Criteria (CriteriaType.Equal, "ID", bill), null) [0].EnumState);
			Assert.Equal (State ("0001"), site.Assistant.List<ShareData> (new Criteria (CriteriaType.Equal, "ID", data), null) [0].EnumState);
			// A bill the site does not hold is refused (a SOAP fault; see the README on Mono's host and failed requests).
			Assert.ThrowsAny<Exception> (() => new IDClientService ("http://127.0.0.1:" + site.Port + "/").NoticeClientOfSuccess (new [] { "none" }, new string [0]));
		}

		[Fact]
		public void DataDownloadPutsTheArticleIntoTheReceivingChannel ()
		{
			Channel ch = NewChannel (site);
			string id = null;
			// An article that expired on its way leaves nothing to distribute; the site lives on and takes the next one.
			foreach (int days in new [] { -1, 1 }) {
				id = VelleRix.Helper.CreateNewID ();
				VelleRix.ID.DeliveryBill bill = new VelleRix.ID.DeliveryBill { ID = id, BillID = id, FromSiteID = "elsewhere", ToChannelID = ch.ID, EnumState = State ("0101"), Overdue = DateTime.Now.AddDays (days), Updated = DateTime.Now };
				Article article = new Article { ID = id, OwnerID = "theirs", Title = "下载文章", State = 1, EnumState = State (""), Overdue = DateTime.Now.AddDays (days) };
				System.IO.MemoryStream ms = new System.IO.MemoryStream ();
				// The article travels as the base64 of its BinaryFormatter bytes, together with
				// its type and assembly names so the receiving side can rebuild it.
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ().Serialize (ms, article);
				VelleRix.ID.ShareData data = new VelleRix.ID.ShareData { ID = id, DeliveryBillID = id, EntryType = typeof (Article).FullName, EntryAssembly = typeof (Article).Assembly.FullName,
					SharingData = Convert.ToBase64String (ms.ToArray ()), EnumState = State (""), Overdue = DateTime.Now.AddDays (days), Updated = DateTime.Now };

				// Pack turns the bill and the share rows into the form DataDownload takes; the
				// one-second pause spaces the two downloads apart.
				new IDClientService ("http://127.0.0.1:" + site.Port + "/").DataDownload (IDService.Pack (bill), IDService.Pack (new [] { data }));
				Thread.Sleep (1000);
			}

			// The test polls the channel page until the second article's title is listed.
			WaitFor (() => site.Get (ch.FullUrl).Body.Contains (">下载文章</a>"));
			// The article was sent with a foreign OwnerID, so arriving through the bill's
			// ToChannelID must have rewritten its owner to the receiving channel.
			Assert.Equal (ch.ID, site.Assistant.List<Article> (new Criteria (CriteriaType.Equal, "ID", id), null) [0].OwnerID);
		}

		[Fact]
		public void ArticleTravelsFromSiteAThroughTheCentreIntoSiteB ()
		{
			SiteFixture a = ex.A;
			Channel from = NewChannel (a), to = NewChannel (site);
			string siteB = SiteConfigInfo.Read (site.Root).SiteID;
			// The centre: B subscribes to A and takes its data at once, A publishes to B, A's channel goes to B's.
			CentreData centre = new CentreData ();
			// One partnership serves as both the subscription and the publication, addressed to
			// B's port; the channel partnership maps A's channel to B's and starts at State("01").
			VelleRix.ID.SitePartnership ab = new VelleRix.ID.SitePartnership { FromSiteID = "A", ToSiteID = siteB, ToSiteUrl = "http://127.0.0.1:" + site.Port + "/", EnumState = State ("") };
			centre.Subscribers.Add (ab);
			centre.Publishers.Add (ab);
			centre.ChannelPartnerships.Add (new VelleRix.ID.ChannelPartnership { FromSiteID = "A", FromChannelID = from.ID, ToSiteID = siteB, ToSiteUrl = ab.ToSiteUrl, ToChannelID = to.ID, EnumState = State ("01") });
			centre.Save (ex.Centre.DataFile);
			// The sign-on server knows that A's author and B's account hold one passport.
			string authorA = VelleRix.Helper.CreateNewID (), authorB = VelleRix.Helper.CreateNewID ();
			// The User element carries the credentials B signs on with, and the Passport ties
			// authorA at A to authorB at B; this is how B's copy gets authorB.
			File.WriteAllText (Path.Combine (Path.GetDirectoryName (ex.Centre.DataFile), "SSO.xml"), "<SSO><User Name=\"site\" Password=\"secret\" /><Passport><Account SiteID=\"A\" AccountID=\""
				+ authorA + "\" /><Account SiteID=\"" + siteB + "\" AccountID=\"" + authorB + "\" /></Passport></SSO>");
			// The thumbnail path is relative to the site root; the bytes 7, 8 let the test compare
			// B's copy with A's original.
			string thumbnail = "/_exchange/" + from.ID.Substring (1, 8) + ".jpg";
			Directory.CreateDirectory (Path.Combine (a.Root, "_exchange"));
			File.WriteAllBytes (Path.Combine (a.Root, thumbnail.TrimStart ('/')), new byte [] { 7, 8 });
			Article article = a.Helpers.GetHelper<ArticleHelper> ().AddArticles (new Article { Title = "交换文章", OwnerID = from.ID, State = 1, AccountID = authorA, Thumbnail = thumbnail, Overdue = DateTime.Now.AddDays (1) });

			// Site A packages the article as a request of its own would (nothing in the site calls the packaging).
			AppDomain.CurrentDomain.SetData (".appVPath", "/");
			// Packaging runs in this process under a made-up request for A: the application
			// virtual path, an HttpContext over A's root, A's helper factory in the application
			// state, and BaseHelper.SiteRoot. The finally block clears these shared static
			// settings so later tests do not run against A.
			HttpContext.Current = new HttpContext (new DataSharingTests.Worker (a.Root));
			HttpContext.Current.Application [HelperFactory.ApplicationID] = a.Helpers;
			BaseHelper.SiteRoot = a.Root;
			try {
				// Start, package, then stop, in that order; DataPackaging must return true for the
				// article just added.
				DataAbstractHelper.PackagingStart ();
				Assert.True (DataAbstractHelper.DataPackaging (article.ID));
				DataAbstractHelper.PackagingStop ();

				// The upload reaches the centre, which tells A (its rows are marked uploaded) and hands the bill to B.
				WaitFor (() => a.Assistant.List<DeliveryBill> (null, null).TrueForAll (b => b.EnumState == State ("01010001")));
				Assert.Equal (State ("0001"), Assert.Single (a.Assistant.List<ShareData> (null, null)).EnumState);
			} finally {
				HttpContext.Current.Application.Remove (HelperFactory.ApplicationID);
				HttpContext.Current = null;
				BaseHelper.SiteRoot = null;
			}
			// B distributes it into its channel, with its own account and the thumbnail, and tells the centre.
			WaitFor (() => site.Get (to.FullUrl).Body.Contains (">交换文章</a>"));
			Article got = site.Assistant.List<Article> (new Criteria (CriteriaType.Equal, "ID", article.ID), null) [0];
			// The author was mapped through the passport, not copied from A.
			Assert.Equal (authorB, got.AccountID);
			Assert.Equal (new byte [] { 7, 8 }, File.ReadAllBytes (Path.Combine (site.Root, thumbnail.TrimStart ('/'))));
			// The centre's file is reloaded on every poll, and its first bill must reach
			// State("010101").
			WaitFor (() => CentreData.Load (ex.Centre.DataFile).Bills [0].EnumState == State ("010101"));
		}
	}
}
