/*
 * Each test gets a fresh temporary folder that holds the store and the Config directory, with
 * BaseHelper.SiteRoot pointed there so settings files a test writes are the ones the helpers read.
 * Every helper is built on the same ObjectAssistant, so rows inserted through one are read by
 * another. Mail is checked end to end through a one-message SMTP sink on a loopback port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Thinkment.Data;
using VelleRix.CD;
using Xunit;

namespace VelleRix.Tests.People
{
	/// <summary>Accounts, roles, menus, advices, comments and keywords on a temporary SQLite database built from the site's files.</summary>
	public class PeopleTests : IDisposable
	{
		readonly TempFolder folder = new TempFolder ();
		readonly ObjectAssistant oa = new ObjectAssistant ();

		public PeopleTests ()
		{
			// The People assembly's data sources are laid out inside the temporary folder, so each
			// test starts from an empty store.
			oa.LoadDataSource (Repository.DataSources (folder.Path, "VelleRix.CD.People"));
			// SiteRoot is static and shared by all helpers, so Dispose sets it back to null.
			BaseHelper.SiteRoot = folder.Path;
			Directory.CreateDirectory (folder.File ("Config"));
		}

		public void Dispose ()
		{
			BaseHelper.SiteRoot = null;
			folder.Dispose ();
		}

		T Helper<T> () where T : BaseHelper, new ()
		{
			return new T { Assistant = oa };
		}

		void SiteConfig (string elements)
		{
			// Replaces the whole site.config each time; an empty string leaves no settings at all.
			File.WriteAllText (folder.File ("Config/site.config"), "<SiteConfigInfo>" + elements + "</SiteConfigInfo>");
		}

		[Fact]
		public void AccountSignsInWithItsPasswordOnly ()
		{
			AccountHelper h = Helper<AccountHelper> ();
			Account a = h.AddAccount (new Account { LoginName = "li", Password = "secret", LastName = "Li", CompanyState = 1, State = 1 });
			// The stored password is a hash, checking is case-sensitive, and State 1 reads back as
			// AccountState.Normal.
			Assert.NotEqual ("secret", a.Password);
			Account found = h.GetAccountByLoginName ("li");
			Assert.Equal (a.ID, found.ID);
			Assert.True (h.IsValidPassword (found, "secret"));
			Assert.False (h.IsValidPassword (found, "Secret"));
			Assert.Equal (AccountState.Normal, found.State);
			Assert.Null (h.GetAccountByLoginName ("nobody"));
			Assert.Equal ("Li", h.GetAccount (a.ID, "LastName").LastName);
			// With filter "l" and company state 1 Li is found; ordering by Created with company
			// state 0 finds nobody.
			Assert.Single (h.GetAccountByCompanyState ("l", 0, 10, "", true, 1));
			Assert.Empty (h.GetAccountByCompanyState (0, 10, "Created", true, 0));

			// The built-in Administrator's password is the hash kept in the site settings.
			SiteConfig ("<AdminPassword>" + AccountHelper.HashPassword (VelleRix.Helper.EmptyGUID, "root") + "</AdminPassword>");
			Assert.True (CDHelper.Instance.AdminPasswordIsValid ("root"));
			Assert.False (CDHelper.Instance.AdminPasswordIsValid ("secret"));
			SiteConfig ("");
			// With no AdminPassword setting, even an empty password fails.
			Assert.False (CDHelper.Instance.AdminPasswordIsValid (""));

			// Deleting the account also deletes its role links.
			h.AssignAccountRole (a.ID, "r");
			h.DeleteAccount (a.ID);
			Assert.Null (h.GetAccount (a.ID));
			Assert.Empty (h.GetAccountRolesByRoleID ("r"));
		}

		[Fact]
		public void RolesAssignedAndListed ()
		{
			AccountHelper h = Helper<AccountHelper> ();
			SSOHelper sso = Helper<SSOHelper> ();
			Account a = new Account { ID = "a1", LoginName = "vip1", Password = "p" };
			// The role, the account and the link make 3 stored rows, and the transferred password
			// still validates afterwards.
			int stored = sso.TransferRoleDataToMe (new RoleData {
				Role = new Role { ID = "vip", Name = "VIP", Title = "VIP会员", RoleType = 1 },
				Items = new object[] { a, new AccountRole { ID = "ar1", AccountID = "a1", RoleID = "vip" } } });
			Assert.Equal (3, stored);
			Assert.True (h.IsValidPassword (h.GetAccountByLoginName ("vip1"), "p"));
			oa.Insert (new Role { ID = "admin", Name = "Admin", Title = "管理员" });

			Role vip = h.GetRoleByTitle ("VIP会员");
			Assert.Equal ("vip", vip.ID);
			Assert.Null (h.GetRoleByTitle ("none"));
			// Assigning a2 twice yields one link, so the role lists a1 then a2.
			h.AssignAccountRole ("a2", "vip");
			h.AssignAccountRole ("a2", "vip");
			Assert.Equal (new[] { "a1", "a2" }, h.GetAccountRolesByRoleID ("vip").ConvertAll (r => r.AccountID).ToArray ());
			// Only vip, with RoleType 1, comes back as a leaguer role; admin, left at the default
			// type, does not.
			Assert.Equal ("vip", string.Join (",", h.GetLeaguerRoles ().ConvertAll (r => r.ID).ToArray ()));
		}

		[Fact]
		public void SsoBindsPassportsOnlyWithTheAccountPassword ()
		{
			AccountHelper h = Helper<AccountHelper> ();
			SSOHelper sso = Helper<SSOHelper> ();
			// Creates role g with an account linked to it and returns that account's ID.
			string groupAccount = sso.InsertRoleAndAccount ("Group", "g", "passport-g");
			Assert.Equal ("g", h.GetAccountRolesByRoleID ("g") [0].RoleID);
			Account a = h.AddAccount (new Account { LoginName = "wang", Password = "pw" });
			// Binding a passport needs the account's own password; a wrong one throws
			// WebEngineException.
			Assert.Throws<WebEngineException> (() => sso.InsertAlliance ("u1", "passport-w", a.ID, "wrong"));
			Assert.Equal (a.ID, sso.InsertAlliance ("u1", "passport-w", a.ID, "pw").AccountID);
			// Unbinding reports true once, then false when nothing is left.
			Assert.True (sso.DelInsertAlliance ("u1"));
			Assert.False (sso.DelInsertAlliance ("u1"));
			sso.DelRoleAndAccount (new[] { "g" });
			Assert.Null (h.GetAccount (groupAccount));
			Assert.Null (h.GetRoleByTitle ("Group"));
		}

		[Fact]
		public void MenuTree ()
		{
			string top = VelleRix.Helper.EmptyGUID;
			oa.Insert (new MenuItem { ID = "m2", ParentID = top, Name = "Content", Index = 2 });
			oa.Insert (new MenuItem { ID = "m1", ParentID = top, Name = "System", Index = 1 });
			oa.Insert (new MenuItem { ID = "m21", ParentID = "m2", Name = "Articles", Href = "/a.aspx" });
			oa.Insert (new MenuItem { ID = "m211", ParentID = "m21", Name = "New" });
			// Top items are ordered by Index, so System (1) precedes Content (2) despite the
			// insert order. Items are filled at every depth, and a node without children gives an
			// empty list.
			List<MenuItem> menu = Helper<MenuHelper> ().GetMenuList (top);
			Assert.Equal ("m1,m2", string.Join (",", menu.ConvertAll (m => m.ID).ToArray ()));
			Assert.Empty (menu [0].Items);
			Assert.Equal ("/a.aspx", menu [1].Items [0].Href);
			Assert.Equal ("m211", menu [1].Items [0].Items [0].ID);
			Assert.Empty (Helper<MenuHelper> ().GetMenuList ("m211"));
		}

		Advice NewAdvice (AdviceHelper h, string title, int state)
		{
			// Each advice takes the next number from CreateArticleSN, 1 then 2, and starts with
			// query password "1".
			return h.AddAdvice (new Advice { TypeID = "t", Title = title, State = state, IsShow = 1, MyQueryPwd = "1",
				SN = h.CreateArticleSN (), CreateDate = DateTime.Now, ModelXml = "<m/>" });
		}

		[Fact]
		public void AdviceAddedQueriedBySnAndPasswordAndUpdated ()
		{
			AdviceHelper h = Helper<AdviceHelper> ();
			Advice answered = NewAdvice (h, "answered", 0);
			Advice fresh = NewAdvice (h, "fresh", -1);
			Assert.Equal (new[] { 1, 2 }, new[] { answered.SN, fresh.SN });
			Assert.Equal ("<m/>", h.GetAdviceModel (fresh.ID));

			// The public list shows answered public advices only.
			AdviceQuery list = new AdviceQuery { AdviceTypeID = "t", State = 0, IsShow = 1 };
			Assert.Equal (1, h.QueryAdviceCountByAll (list));
			Assert.Equal ("answered", h.GetAdviceByQuery (list, 0, 10) [0].Title);

			// The visitor sets a password and hides the advice; then SN and password find it, in any state.
			h.UpdateAdvice (new Advice { ID = fresh.ID, IsShow = 0, MyQueryPwd = "pw" }, new[] { "IsShow", "MyQueryPwd" });
			Assert.Equal ("fresh", h.GetAdvice (fresh.ID).Title);
			// IsShow 9999 lets hidden advices through. SN with the new password finds the advice,
			// and the old password "1" does not.
			AdviceQuery lookup = new AdviceQuery { AdviceTypeID = "t", SN = fresh.SN, MyQueryPwd = "pw", IsShow = 9999 };
			Assert.Equal ("fresh", h.GetAdviceByQuery (lookup, 0, 10) [0].Title);
			lookup.MyQueryPwd = "1";
			Assert.Equal (0, h.QueryAdviceCountByAll (lookup));
			// A password without an SN matches nothing, although both advices were created with
			// "1".
			Assert.Equal (0, h.QueryAdviceCountByAll (new AdviceQuery { MyQueryPwd = "1", IsShow = 9999 }));

			h.DeleteAdvice (new List<string> { answered.ID });
			Assert.Null (h.GetAdvice (answered.ID));
		}

		[Fact]
		public void CommentsAddedAndListedByArticle ()
		{
			CommentsHelper h = Helper<CommentsHelper> ();
			h.AddComments (new Comments { ArticleID = "art", Content = "first", Created = DateTime.Now.AddMinutes (-1), State = ResObjectState.Ready });
			h.AddComments (new Comments { ArticleID = "art", Content = "waiting", Created = DateTime.Now, State = ResObjectState.Init });
			h.AddComments (new Comments { ArticleID = "other", Content = "elsewhere", Created = DateTime.Now, State = ResObjectState.Ready });
			// Only Ready comments are counted. The true flag lists Ready ones only, false lists
			// both of art's comments, and the other article's comment never appears.
			Assert.Equal (1, h.ArticleIDQueryCommentsCount ("art"));
			Assert.Equal ("first", h.ArticleIDQueryComments ("art", 0, 10, null, true) [0].Content);
			Assert.Equal (2, h.ArticleIDQueryComments ("art", 0, 10, null, false).Count);
		}

		[Fact]
		public void KeywordFilterHitAndMiss ()
		{
			// With no KeyWords.xml the group comes back empty; it does not throw.
			Assert.Empty (new KeywordHelper ().GetKeyWordGroup ().Items);
			File.WriteAllText (folder.File ("Config/KeyWords.xml"), "<KeyWordGroup><Item Words=\"spam\"/><Item Words=\"广告\"/></KeyWordGroup>");
			List<KeyWordGroup.Item> words = new KeywordHelper ().GetKeyWordGroup ().Items;
			Assert.Contains (words, w => "buy spam now".IndexOf (w.Words) >= 0);
			Assert.DoesNotContain (words, w => "a fair question".IndexOf (w.Words) >= 0);
		}

		[Fact]
		public void NotifyMailReachesTheSink ()
		{
			// Port 0 lets the system pick a free port, read back from LocalEndpoint for the site
			// settings.
			TcpListener sink = new TcpListener (IPAddress.Loopback, 0);
			sink.Start ();
			string received = null;
			Thread t = new Thread (() => received = Receive (sink));
			t.Start ();
			SiteConfig ("<MailServer>127.0.0.1</MailServer><MailPort>" + ((IPEndPoint)sink.LocalEndpoint).Port
				+ "</MailPort><MailFrom>site@localhost</MailFrom><NotifyMail>admin@localhost</NotifyMail>");
			AdviceHelper h = Helper<AdviceHelper> ();
			h.SendNotifyMail (NewAdvice (h, "Broken link", -1).ID);
			// Waits at most ten seconds for the sink thread, then stops the listener.
			t.Join (10000);
			sink.Stop ();
			Assert.Contains ("RCPT TO:<admin@localhost>", received);
			Assert.Contains ("Subject:", received);
		}

		/// <summary>A one-message SMTP sink: answers every command and returns the whole dialogue.</summary>
		static string Receive (TcpListener sink)
		{
			StringBuilder all = new StringBuilder ();
			using (TcpClient client = sink.AcceptTcpClient ())
			using (StreamReader r = new StreamReader (client.GetStream ()))
			using (StreamWriter w = new StreamWriter (client.GetStream ()) { NewLine = "\r\n", AutoFlush = true }) {
				// Greets first, as an SMTP server must. After DATA, lines are only collected until
				// the lone "." line, which gets 250; QUIT gets 221 and ends the loop, and any
				// other command gets 250.
				w.WriteLine ("220 sink");
				bool data = false;
				for (string line; (line = r.ReadLine ()) != null; ) {
					all.AppendLine (line);
					if (data) {
						if (line == ".") {
							data = false;
							w.WriteLine ("250 queued");
						}
					} else if (line.StartsWith ("DATA")) {
						data = true;
						w.WriteLine ("354 go on");
					} else if (line.StartsWith ("QUIT")) {
						w.WriteLine ("221 bye");
						break;
					} else
						w.WriteLine ("250 ok");
				}
			}
			return all.ToString ();
		}
	}
}
