/*
 * Drives the advice channel of a running site over HTTP. Each test fetches /advice/ or /, posts
 * the page's form back through Submit with its double-underscore hidden fields plus chosen control
 * values, and then checks the reply HTML or the rows in the database. The constructor makes sure
 * the advice channel row exists before any test body runs. Captcha reads the session's code
 * through an added page and also checks the rendered image. It relies on the fixture's cookie
 * container, which keeps one session across requests. SetConfig, Sql and the sign-in helpers
 * change state shared by the whole collection, so the tests undo their triggers and sign out at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Thinkment.Data;
using VelleRix.CD;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>
	/// The advice channel (advice.ascx: the channel whose ID is the shipped advice type's): the advice form, the
	/// public advice list, the suggestion list and its edit page, and the sign-in box.
	/// </summary>
	[Collection ("Site")]
	public class AdviceTests
	{
		/// <summary>
		/// Channel ID used by the constructor and by /advice/. A saved advice's TypeID must equal
		/// it.
		/// </summary>
		const string AdviceType = "{ad71ce00-0000-0000-0000-000000000001}";
		/// <summary>
		/// Name prefixes of the controls on the advice page. Every posted field name is one of
		/// these plus the control's own ID, and a value reaches a control only if the prefix
		/// matches the rendered name exactly.
		/// </summary>
		const string Add = "ctl00$CDAddAdviceControl$", List = "ctl00$CDAdviceListControl$", Sign = "ctl00$CDSignWithMailControl$",
			Car = "ctl00$CDCommissionerDirectCarControl$", Edit = "ctl00$CDUpdateCommissionerDirectCarControl$";
		/// <summary>
		/// Fixture shared by the "Site" collection. Its database, root folder and cookies carry
		/// over between these tests.
		/// </summary>
		readonly SiteFixture site;

		public AdviceTests (SiteFixture site)
		{
			this.site = site;
			// xUnit builds a new instance for every test, so the row is inserted only when no
			// channel has that ID yet. This keeps a single advice channel however many tests run.
			if (site.Assistant.Count<Channel> (new Criteria (CriteriaType.Equal, "ID", AdviceType)) == 0)
				site.Assistant.Insert (new Channel { ID = AdviceType, ParentID = VelleRix.Helper.EmptyGUID, Name = "留言反馈", ChannelName = "advice", State = 1, FullUrl = "/advice/" });
		}

		[Fact]
		public void AdviceFormSavesTheAdviceShowsItsNumberMailsTheNoticeAndSetsThePassword ()
		{
			// Declared outside the using block so the assertions run after the sink has been
			// disposed.
			Reply saved;
			string mail;
			using (MailSink sink = new MailSink ()) {
				// Points the site's mail port at the sink's free loopback port before the save, so
				// the notice mail sent on saving reaches this process.
				SetConfig ("MailPort", sink.Port.ToString ());
				Reply form = site.Get ("/advice/");
				// Confirms the title field is rendered under the expected control name before
				// values are posted to it.
				Assert.Contains (">标题</td><td class=\"formValue\"><input type=\"text\" name=\"" + Add + "AdviceContentModelControl$AdviceTitle\"", form.Body);
				saved = Submit (form, Add + "AdviceContentModelControl$AdviceTitle", "路灯坏了", Add + "AdviceContentModelControl$AdviceContent", "东门路灯不亮",
					Add + "ValidateTextBox", Captcha (), Add + "SaveButton", "提交");
				// Waits at most 20 seconds for the single mail. On a timeout, mail stays empty and
				// the To assertion fails rather than the test hanging.
				mail = sink.Mail.Wait (TimeSpan.FromSeconds (20)) ? sink.Mail.Result : "";
			}
			Assert.Contains ("您的信息已成功提交", saved.Body);
			// The success view shows the new serial number in the SNLabel span. The number is
			// parsed to find the stored row.
			int sn = int.Parse (Regex.Match (saved.Body, "SNLabel\">(\\d+)<").Groups [1].Value);
			Advice a = AdviceBySN (sn);
			// Right after saving, before any password is chosen, MyQueryPwd is expected to hold
			// "1".
			Assert.Equal (new [] { "路灯坏了", "东门路灯不亮", AdviceType, "1" }, new [] { a.Title, a.Content, a.TypeID, a.MyQueryPwd });
			// The model XML keeps the entered title as a selected item of the content model.
			Assert.Contains ("<SelectedItem Text=\"路灯坏了\" Value=\"路灯坏了\" />", a.ModelXml);
			Assert.Contains ("To: admin@localhost", mail);

			// Posts back from the success reply, which still carries the password box. Afterwards
			// the row holds the chosen password and IsShow is 1.
			Submit (saved, Add + "PassWordTextBox", "pw9", Add + "PassWordButton", "设置查询密码");
			a = AdviceBySN (sn);
			Assert.Equal ("pw9", a.MyQueryPwd);
			Assert.Equal (1, a.IsShow);
		}

		[Fact]
		public void AdviceFormRefusesAWrongCaptchaAndAFilteredWordAndTellsOfAFailedSave ()
		{
			Reply wrong = Submit (site.Get ("/advice/"), Add + "AdviceContentModelControl$AdviceTitle", "验证码错", Add + "AdviceContentModelControl$AdviceContent", "x",
				Add + "ValidateTextBox", "wrong", Add + "SaveButton", "提交");
			Assert.Contains ("您输入的验证码不正确", wrong.Body);
			Reply filtered = Submit (site.Get ("/advice/"), Add + "AdviceContentModelControl$AdviceTitle", "有违禁词", Add + "AdviceContentModelControl$AdviceContent", "x",
				Add + "ValidateTextBox", Captcha (), Add + "SaveButton", "提交");
			Assert.Contains ("不能包括违禁关键字", filtered.Body);
			// Neither refused post may have left a row. The filtered title is matched by pattern,
			// the wrong-captcha one by its exact title.
			Assert.Equal (0, site.Assistant.Count<Advice> (new Criteria (CriteriaType.Like, "Title", "%违禁%")) + site.Assistant.Count<Advice> (new Criteria (CriteriaType.Equal, "Title", "验证码错")));
			// The database refuses the advice: the form says so and stays.
			Sql ("CREATE TRIGGER NoAdvice BEFORE INSERT ON [Advice] WHEN NEW.[Title] = '存不下' BEGIN SELECT RAISE(ABORT, 'full'); END");
			try {
				Reply failed = Submit (site.Get ("/advice/"), Add + "AdviceContentModelControl$AdviceTitle", "存不下", Add + "AdviceContentModelControl$AdviceContent", "x",
					Add + "ValidateTextBox", Captcha (), Add + "SaveButton", "提交");
				Assert.Contains ("您的信息未能保存", failed.Body);
				// The save button in the reply shows the form stayed on screen instead of
				// switching to the success view.
				Assert.Contains (Add + "SaveButton", failed.Body);
			} finally {
				// Dropped in finally so a failed assertion cannot leave the trigger blocking later
				// saves.
				Sql ("DROP TRIGGER NoAdvice");
			}
		}

		[Fact]
		public void AdviceListShowsAnsweredAdvicesWithTheirHistoryAndFindsAHiddenOneByNumberAndPassword ()
		{
			AdviceHelper helper = site.Helpers.GetHelper<AdviceHelper> ();
			// The title carries markup so the list's HTML encoding can be checked. State 0 with
			// IsShow 1 makes it a public advice.
			Advice open = helper.AddAdvice (new Advice { TypeID = AdviceType, Title = "公开的留言<i>", SN = helper.CreateArticleSN (), State = 0, IsShow = 1, CreateDate = DateTime.Now });
			// State -1 and IsShow 0 with a query password: this advice must stay off the public
			// list and be reachable only by its serial number plus password.
			Advice hidden = helper.AddAdvice (new Advice { TypeID = AdviceType, Title = "不公开的留言", SN = helper.CreateArticleSN (), State = -1, IsShow = 0, MyQueryPwd = "pw", CreateDate = DateTime.Now });
			// First of two history rows for the open advice. Its UpdateDate an hour earlier puts
			// layer 1 before layer 2 in the rendered history.
			site.Assistant.Insert (new ProcessHistory { ID = VelleRix.Helper.CreateNewID (), ObjectID = open.ID, CurLayerNO = "1", ProcessDirectionText = "转交", ProcessText = "受理", ProcessAccountID = VelleRix.Helper.EmptyGUID, Remark = "已转", UpdateDate = DateTime.Now.AddHours (-1) });
			site.Assistant.Insert (new ProcessHistory { ID = VelleRix.Helper.CreateNewID (), ObjectID = open.ID, CurLayerNO = "2", ProcessDirectionText = "办结", ProcessText = "已修复", ProcessAccountID = VelleRix.Helper.EmptyGUID, Remark = "", UpdateDate = DateTime.Now });

			Reply list = site.Get ("/advice/");
			// The link path is the advice ID in the form GUIDToFormatString gives, and the title's
			// angle brackets arrive encoded.
			Assert.Contains ("<a href='/advice/" + VelleRix.Helper.GUIDToFormatString (open.ID) + ".html'>公开的留言&lt;i&gt;</a>", list.Body);
			Assert.Contains ("1.第1级处理，转第2级:管理员于", list.Body);
			Assert.Contains ("完成动作：转交受理，并发表意见：已转<br />2.第2级处理，办结:管理员于", list.Body);
			Assert.DoesNotContain ("不公开的留言", list.Body);

			// Searching by the hidden advice's serial number alone reveals the password box, not
			// the advice.
			Reply asked = Submit (list, List + "SearchSNTextBox", hidden.SN.ToString (), List + "QueryButton", "查询");
			Assert.Contains ("CDAdviceListControl_pwdDiv\" style=\"display:;\"", asked.Body);
			// Both password posts start from the same asked reply and so carry its hidden fields,
			// not each other's.
			Assert.Contains ("请输入正确的查询密码", Submit (asked, List + "PwdTextBox", "bad", List + "SubButton", "确定").Body);
			Assert.Contains (">不公开的留言</a>", Submit (asked, List + "PwdTextBox", "pw", List + "SubButton", "确定").Body);
			// The password sent with the number at once finds it too; a number that is no number finds nothing.
			Assert.Contains (">不公开的留言</a>", Submit (list, List + "SearchSNTextBox", hidden.SN.ToString (), List + "PwdTextBox", "pw", List + "SubButton", "确定").Body);
			// A serial number that is not a number must still give a normal 200 reply, not an
			// error page.
			Assert.Equal (200, Submit (list, List + "SearchSNTextBox", "1a", List + "QueryButton", "查询").Status);
		}

		[Fact]
		public void ContentModelShowsBrowsedTextAsTextAndOutputsTheNewSelectionsAlone ()
		{
			// Writes a page into the site's copy with two content-model controls. One is in
			// BrowseSimple mode with a selection whose text is encoded markup. The other is in
			// Modify mode with three old selections. The page then prints the edit control's
			// OutputXml, HTML-encoded.
			File.WriteAllText (Path.Combine (site.Root, "content-model.aspx"), @"<%@ Page Language=""C#"" %>
<script runat=""server"">
void Page_Load (object s, EventArgs e) {
	string model = ""<Document xmlns='urn:m'><Items><Item><Label>名称</Label><Control Type='TextBox'/><Content>{0}</Content></Item></Items></Document>"";
	Simple.InputXml = string.Format (model, ""<SelectedItem Text='&lt;b&gt;粗' Value='v'/>"");
	Edit.InputXml = string.Format (model, ""<SelectedItem Text='一' Value='一'/><SelectedItem Text='二' Value='二'/><SelectedItem Text='三' Value='三'/>"");
}
</script>
<form runat=""server""><cm:ContentModelControl ID=""Simple"" runat=""server"" AppMode=""BrowseSimple"" /><cm:ContentModelControl ID=""Edit"" runat=""server"" AppMode=""Modify"" />
<%= Server.HtmlEncode (Edit.OutputXml) %></form>");
			string page = site.Get ("/content-model.aspx").Body;
			// The browsed text shows as encoded characters inside a span, not as a bold tag.
			Assert.Contains ("<span>&lt;b&gt;粗</span>", page);
			// The edited item's output holds the text box's value alone, none of the three old selections.
			Assert.Contains ("&lt;Content&gt;&lt;SelectedItem Text=&quot;一&quot; Value=&quot;一&quot; /&gt;&lt;/Content&gt;", page);
			// Counting over the whole page also shows the three old selections are not rendered in
			// the edit control itself.
			Assert.Single (Regex.Matches (page, "SelectedItem"));
		}

		[Fact]
		public void SuggestionEditPageSavesANewSuggestionAndItsChanges ()
		{
			// The suggestion controls act for the signed-in account, so a fresh account is signed
			// in first.
			Account account = SignIn ("advice-edit");
			// The start button answers with a redirect back to /advice/. The following GET shows
			// the edit table that the button switched on.
			Assert.Equal ("/advice/", Submit (site.Get ("/advice/"), Car + "StartButton", "撰写新建议").Location);
			Reply page = site.Get ("/advice/");
			Assert.Contains ("CDUpdateCommissionerDirectCarControl_EditTable\" style=\"display:;\"", page.Body);
			Assert.Contains ("您已经成功保存1条记录", Submit (page, Edit + "TitleTextBox", "多种树", Edit + "TxtContent", "沿河多种树", Edit + "SaveButton", "保存").Body);
			// The account is new, so the first advice returned for it is the one just saved.
			Advice a = site.Helpers.GetHelper<AdviceHelper> ().GetAdvicesByAccount (account.ID, 0, 0) [0];
			Assert.Equal (new [] { "多种树", "沿河多种树" }, new [] { a.Title, a.Content });

			// The row's ID goes in TypeText together with the edit button. The next GET then shows
			// the form filled with the stored title.
			Assert.Equal ("/advice/", Submit (site.Get ("/advice/"), Car + "TypeText", a.ID, Car + "EditButton", "修改").Location);
			page = site.Get ("/advice/");
			Assert.Contains ("value=\"多种树\" name=\"" + Edit + "TitleTextBox\"", page.Body);
			Submit (page, Edit + "TitleTextBox", "多种银杏", Edit + "TxtContent", "沿河多种银杏", Edit + "SaveButton", "保存");
			a = site.Helpers.GetHelper<AdviceHelper> ().GetAdvice (a.ID);
			Assert.Equal (new [] { "多种银杏", "沿河多种银杏" }, new [] { a.Title, a.Content });
			// Signs out so later tests in the collection start anonymous on the shared cookies.
			SignOut ();
		}

		[Fact]
		public void SuggestionListShowsTheAccountsAdvicesBrowsesAndDeletesThem ()
		{
			Account account = SignIn ("advice-list");
			AdviceHelper helper = site.Helpers.GetHelper<AdviceHelper> ();
			// Added straight through the helper with UserID set, so it shows in this account's
			// list without any form.
			Advice a = helper.AddAdvice (new Advice { UserID = account.ID, Title = "修路灯", Content = "东门路灯", SN = helper.CreateArticleSN (), CreateDate = DateTime.Now });
			Reply list = site.Get ("/advice/");
			// Each row starts with a checkbox whose value is the advice ID, then shows the serial
			// number and the title.
			Assert.Contains ("value='" + a.ID + "'\" /></td><td>" + a.SN + "</td><td>修路灯</td>", list.Body);

			// The browse button redirects, and the next GET shows the chosen advice's title.
			Assert.Equal ("/advice/", Submit (list, Car + "TypeText", a.ID, Car + "BrowseButton", "浏览").Location);
			Assert.Contains ("ShowTitle\">修路灯</span>", site.Get ("/advice/").Body);

			list = site.Get ("/advice/");
			// Deleting with no box ticked only warns. In the next post, ctl02 is the grid's first
			// data row, the only advice this account has.
			Assert.Contains ("你没有选择任何一条记录", Submit (list, Car + "DeleteBtn", "删除").Body);
			Assert.Contains ("您已经成功删除1条记录", Submit (list, Car + "DataGridView$ctl02$chkItem", "on", Car + "DeleteBtn", "删除").Body);
			// GetAdvice returns null once the row is gone.
			Assert.Null (helper.GetAdvice (a.ID));
			SignOut ();
		}

		[Fact]
		public void SignInBoxSignsAccountsAndTheAdministratorInAndOut ()
		{
			// An active account (State 1) with a known password, used for both the failing and the
			// succeeding sign-in.
			Account account = site.Helpers.GetHelper<AccountHelper> ().AddAccount (new Account { LoginName = "advice-sign", Password = "secret", FirstName = "三", LastName = "张", State = 1 });
			Reply wrong = Submit (site.Get ("/"), Sign + "LoginNameTextBox", "advice-sign", Sign + "PasswordTextBox", "bad", Sign + "LoginButton", "登录");
			Assert.Contains ("密码不正确。", wrong.Body);
			// Posted from the wrong-password reply, so its hidden fields are the ones sent.
			// Ticking the mail box makes the reply carry the webmail form, with the name and
			// password as hidden fields.
			Reply signed = Submit (wrong, Sign + "LoginNameTextBox", "advice-sign", Sign + "PasswordTextBox", "secret", Sign + "LoginMailCheckBox", "on", Sign + "LoginButton", "登录");
			Assert.Contains ("AccountLabel\">张 三(advice-sign)</span>", signed.Body);
			Assert.Contains ("<a href='/administration.aspx' target=_blank>管理</a>", signed.Body);
			Assert.Contains ("<input type=\"hidden\" name=\"user\" value=\"advice-sign\" /><input type=\"hidden\" name=\"password\" value=\"secret\" />", signed.Body);
			Assert.Contains ("&quot;/webmail/&quot;", signed.Body);
			// Sign-out is a postback event: only __EVENTTARGET names the button, and no button
			// value is sent.
			Reply signedOut = Submit (signed, "__EVENTTARGET", Sign + "SignoutButton");
			Assert.Contains ("CDSignWithMailControl_SigninPanel", signedOut.Body);

			// Stores the administrator password as the lowercase hex SHA-256 of EmptyGUID joined
			// with ":adminpw". The posts below show that Administrator then signs in with adminpw
			// and is refused with anything else.
			SetConfig ("AdminPassword", Hash (VelleRix.Helper.EmptyGUID + ":adminpw"));
			Assert.Contains ("密码错误。", Submit (signedOut, Sign + "LoginNameTextBox", "Administrator", Sign + "PasswordTextBox", "bad", Sign + "LoginButton", "登录").Body);
			Reply admin = Submit (signedOut, Sign + "LoginNameTextBox", "Administrator", Sign + "PasswordTextBox", "adminpw", Sign + "LoginButton", "登录");
			Assert.Contains ("管理员（内置帐号）", admin.Body);
			SignOut ();
		}

		[Fact]
		public void LoginPageSignsInTheAccountThatTheOtherSignInBoxPosts ()
		{
			site.Helpers.GetHelper<AccountHelper> ().AddAccount (new Account { LoginName = "login-page", Password = "secret", FirstName = "四", LastName = "李", State = 1 });
			// Root channel at /loginpage/. Its page supplies the form fields reused by the posts
			// to /login.aspx.
			site.Assistant.Insert (new Channel { ID = VelleRix.Helper.CreateNewID (), ParentID = VelleRix.Helper.EmptyGUID, Name = "登录页", ChannelName = "loginpage", State = 1, FullUrl = "/loginpage/" });
			Reply list = site.Get ("/loginpage/");
			// Every post reuses the same loginpage reply's hidden fields. username and password
			// are plain field names, not control names.
			Func<string, Reply> post = password => site.Post ("/login.aspx", list, "username", "login-page", "password", password, "$CDLoginOutSiteControl$SubmitButton", "登录");
			Assert.Contains ("密码不正确。", post ("bad").Body);
			Assert.Contains ("AccountLabel\">李 四(login-page)</span>", post ("secret").Body);
			SignOut ();
		}

		[Fact]
		public void ButtonsPostInABrowserCheckingTheirOwnFormsFieldsAlone ()
		{
			string channel = VelleRix.Helper.CreateNewID ();
			site.Assistant.Insert (new Channel { ID = channel, ParentID = VelleRix.Helper.EmptyGUID, Name = "浏览器", ChannelName = "browser", State = 1, FullUrl = "/browser/" });
			site.Helpers.GetHelper<ArticleHelper> ().AddArticles (new Article { Title = "浏览器搜到的文", OwnerID = channel, State = 1 });
			Assert.Contains ("<td>浏览器搜到的文</td>", site.Press ("/browser/", "CDSearchControl_Button1", "CDSearchControl_Header=浏览器搜"));
			// The login button posts to /login.aspx and gets a 200, even though other forms on the
			// same page have empty required fields.
			Assert.StartsWith ("POSTED http://127.0.0.1:" + site.Port + "/login.aspx 200", site.Press ("/browser/", "CDLoginOutSiteControl_SubmitButton"));
			// The article form's button still checks its own required text.
			Assert.Equal ("STOPPED\n", site.Press ("/browser/", "CDArticleAddControl_SubmitBtn"));
			// ValidateTextBox=0 gets past the browser, and the server then refuses the code as
			// wrong.
			Assert.Contains ("您输入的验证码不正确", site.Press ("/advice/", "CDAddAdviceControl_SaveButton", "AdviceTitle=标题", "AdviceContent=内容", "ValidateTextBox=0"));
			// A login name that does not exist gets past the browser and is refused by the server.
			Assert.Contains ("指定的用户不存在", site.Press ("/advice/", "CDSignWithMailControl_LoginButton", "LoginNameTextBox=无此人"));
		}

		/// <summary>Posts the page's form back to its own URL (/advice/ or /) with its hidden fields and these name/value pairs.</summary>
		Reply Submit (Reply page, params string [] nameValues)
		{
			// Only hidden inputs whose names start with two underscores are carried over, and only
			// when their attributes come in the order type, name, id, value. Every other field has
			// to be passed in nameValues.
			Dictionary<string, string> fields = new Dictionary<string, string> ();
			foreach (Match m in Regex.Matches (page.Body, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				fields [m.Groups [1].Value] = WebUtility.HtmlDecode (m.Groups [2].Value);
			// Pairs come as name, value, name, value. A later pair overrides a carried hidden
			// field, which is how __EVENTTARGET gets set. An odd count throws when it reads the
			// last value.
			for (int i = 0; i < nameValues.Length; i += 2)
				fields [nameValues [i]] = nameValues [i + 1];
			// Posts to the first action attribute found in the page, HTML-encoded as it appears
			// there.
			return site.Post (Regex.Match (page.Body, "action=\"([^\"]*)\"").Groups [1].Value, fields);
		}

		string Captcha ()
		{
			return Captcha (site);
		}

		/// <summary>
		/// The captcha code of the site's session, which no cookie carries: a page added to the site's copy reads it,
		/// and the session's captcha image must draw it where the handler draws text (dark blue over white and grey lines).
		/// </summary>
		internal static string Captcha (SiteFixture site)
		{
			Uri root = new Uri ("http://127.0.0.1:" + site.Port + "/");
			// Fails the test if the site ever puts the code in a cookie, since the code is taken
			// only from the session below.
			Assert.Null (site.Cookies.GetCookies (root) ["AreYouHuman"]);
			string reader = Path.Combine (site.Root, "captcha-code.aspx");
			// The reader page is written once into the site's copy and reused by later calls.
			if (!File.Exists (reader))
				File.WriteAllText (reader, "<%@ Page Language=\"C#\" %><%= Session [\"AreYouHuman\"] %>");
			// Read before the image is requested. Both requests use the same cookie container and
			// therefore the same session and code.
			string code = site.Get ("/captcha-code.aspx").Body.Trim ();
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create (new Uri (root, "Admin/CaptchaImage.ashx"));
			request.CookieContainer = site.Cookies;
			MemoryStream png = new MemoryStream ();
			using (WebResponse response = request.GetResponse ())
				response.GetResponseStream ().CopyTo (png);
			// The expected picture is drawn at the same 80×30 size: white background, 16-pixel
			// bold sans-serif in dark blue at (8,5). If the handler draws at another size or
			// place, the comparison below fails.
			using (Bitmap shown = new Bitmap (png), drawn = new Bitmap (80, 30))
			using (Graphics g = Graphics.FromImage (drawn))
			using (Font font = new Font (FontFamily.GenericSansSerif, 16, FontStyle.Bold, GraphicsUnit.Pixel)) {
				g.Clear (Color.White);
				g.DrawString (code, font, Brushes.DarkBlue, 8, 5);
				// text counts the blue pixels of the expected drawing. differ counts pixels where
				// the expected and the shown image disagree on being blue.
				int text = 0, differ = 0;
				for (int x = 0; x < 80; x++)
					for (int y = 0; y < 30; y++) {
						bool expected = Blue (drawn.GetPixel (x, y));
						text += expected ? 1 : 0;
						differ += expected != Blue (shown.GetPixel (x, y)) ? 1 : 0;
					}
				// Passes only for a four-character code with fewer than a tenth as many differing
				// pixels as text pixels. For example, 400 text pixels allow at most 39
				// differences.
				Assert.True (code.Length == 4 && differ * 10 < text, code + ": " + differ + " of " + text + " pixels differ");
			}
			return code;
		}

		static bool Blue (Color c)
		{
			// A pixel is blue when blue exceeds red by more than 60. Dark blue (0,0,139)
			// qualifies, while white and greys, whose channels are equal, give 0 and never do.
			return c.B - c.R > 60;
		}

		/// <summary>Runs SQL on the site's database.</summary>
		void Sql (string sql)
		{
			// Opens a connection to the database registered as "VelleRix.CD" and runs the text as
			// an update statement. The connection is closed right after.
			using (IConnection c = site.Assistant.GetDatabases () ["VelleRix.CD"].CreateConnection ())
				c.Update (new SqlStatement (sql));
		}

		Advice AdviceBySN (int sn)
		{
			// Takes the first row with that serial number. If the save stored nothing, the index
			// throws and the test fails here.
			return site.Assistant.List<Advice> (new Criteria (CriteriaType.Equal, "SN", sn), null) [0];
		}

		Account SignIn (string loginName)
		{
			// Each call adds a new account, so every test passes its own login name. The sign-in
			// post starts from a fresh GET of /.
			Account account = site.Helpers.GetHelper<AccountHelper> ().AddAccount (new Account { LoginName = loginName, Password = "secret", State = 1 });
			Submit (site.Get ("/"), Sign + "LoginNameTextBox", loginName, Sign + "PasswordTextBox", "secret", Sign + "LoginButton", "登录");
			return account;
		}

		void SignOut ()
		{
			// Starts from a fresh GET of / so the sign-out post carries that page's current hidden
			// fields.
			Submit (site.Get ("/"), "__EVENTTARGET", Sign + "SignoutButton");
		}

		/// <summary>Sets an element of the copy's Config/site.config (the site reads it again when it changes).</summary>
		void SetConfig (string name, string value)
		{
			string file = Path.Combine (site.Root, "Config/site.config");
			// Rewrites the whole file. Only an element already present with plain text content
			// changes, and a missing element leaves the file unchanged.
			File.WriteAllText (file, Regex.Replace (File.ReadAllText (file), "<" + name + ">[^<]*</" + name + ">", "<" + name + ">" + value + "</" + name + ">"));
		}

		static string Hash (string text)
		{
			// Lowercase hexadecimal of the SHA-256 of the UTF-8 text, 64 characters with the
			// dashes removed.
			using (var sha = System.Security.Cryptography.SHA256.Create ())
				return BitConverter.ToString (sha.ComputeHash (Encoding.UTF8.GetBytes (text))).Replace ("-", "").ToLowerInvariant ();
		}

		/// <summary>An SMTP server on a free loopback port that takes one mail; Mail is its text.</summary>
		sealed class MailSink : IDisposable
		{
			/// <summary>
			/// Port 0 lets the operating system pick a free loopback port. Port reads the chosen
			/// one once Start has run.
			/// </summary>
			readonly TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
			public readonly Task<string> Mail;

			public MailSink ()
			{
				listener.Start ();
				// Receive starts on the thread pool during construction, so the sink is listening
				// before the site is told its port.
				Mail = Task.Run (() => Receive ());
			}

			public int Port {
				get { return ((IPEndPoint) listener.LocalEndpoint).Port; }
			}

			string Receive ()
			{
				// Accepts a single connection. A second mail would find nobody reading it.
				using (TcpClient client = listener.AcceptTcpClient ())
				using (StreamReader reader = new StreamReader (client.GetStream ()))
				using (StreamWriter writer = new StreamWriter (client.GetStream ()) { AutoFlush = true, NewLine = "\r\n" }) {
					StringBuilder data = new StringBuilder ();
					// Sends the greeting first, since an SMTP client waits for the 220 line before
					// its first command.
					writer.WriteLine ("220 sink");
					for (string line; (line = reader.ReadLine ()) != null;) {
						string command = line.ToUpperInvariant ();
						// Commands are matched by prefix, case-insensitively. Any other command,
						// such as HELO, MAIL or RCPT, is answered with 250.
						if (command.StartsWith ("DATA")) {
							writer.WriteLine ("354 go on");
							// Collects message lines until the lone dot that ends SMTP data, or
							// until the stream ends. Dot-stuffed lines are kept as sent.
							while ((line = reader.ReadLine ()) != "." && line != null)
								data.AppendLine (line);
							writer.WriteLine ("250 ok");
						} else if (command.StartsWith ("QUIT")) {
							writer.WriteLine ("221 bye");
							break;
						} else
							writer.WriteLine ("250 ok");
					}
					// Returns the collected message, or an empty string if the client quit or
					// closed without sending data.
					return data.ToString ();
				}
			}

			public void Dispose ()
			{
				// Stops listening. Any accepted client and its reader and writer are disposed
				// inside Receive.
				listener.Stop ();
			}
		}
	}
}
