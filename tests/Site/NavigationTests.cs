/*
 * Renders channel pages of the running site and checks the exact HTML of its navigation, banner,
 * menus, statistics, feed, login and error controls. Each test inserts its own channels through
 * AddChannel, each with its own URL folder, then fetches pages by URL and matches fragments of the
 * markup, so the spacing and attribute order in the expected strings matter. PickInFourPickers
 * goes further: it writes a page holding four picker controls into the site root, posts it, and
 * reads back the fields it echoes. CachedNavigationTests reuses AddChannel on the cached site to
 * check that each page still gets its own navigation.
 */
using System;
using System.IO;
using VelleRix.CD;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>The channel navigation controls on the channel pages of the plain templates (list.ascx, error.ascx).</summary>
	[Collection ("Site")]
	public class NavigationTests
	{
		readonly SiteFixture site;

		public NavigationTests (SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>A channel under the parent (the top level for null), its URL folder named as given; returns it.</summary>
		internal Channel AddChannel (Channel parent, string name, string folder)
		{
			// FullUrl is the parent's FullUrl plus the folder, so a child of /navtop/ named
			// navleaf gets /navtop/navleaf/; every channel gets the same Index, and State keeps
			// its default.
			Channel ch = new Channel { ID = VelleRix.Helper.CreateNewID (), ParentID = parent == null ? VelleRix.Helper.EmptyGUID : parent.ID,
				Name = name, ChannelName = folder, Index = 100, FullUrl = (parent == null ? "/" : parent.FullUrl) + folder + "/" };
			site.Assistant.Insert (ch);
			return ch;
		}

		[Fact]
		public void NavigationMarksTheCurrentBranchAndASubChannelMenuWithoutChildrenShowsItsSiblings ()
		{
			Channel top = AddChannel (null, "导航顶", "navtop");
			Channel leaf = AddChannel (top, "导航子", "navleaf");
			// On the child's page the top channel's link is marked active; the child has no
			// children, so the sub menu shows its parent's children, which here is only the child
			// itself.
			string body = site.Get (leaf.FullUrl).Body;
			Assert.Contains ("<li><a href=\"/navtop/\"  title=\"\"  ><span class=\"active\">导航顶</span></a></li>", body);
			Assert.Contains ("<div class=\"conmmon_menu_sub\"><ul><li><a href=\"/navtop/navleaf/\"  title=\"导航子\"  ><span class=\"active\">导航子</span></a></li></ul></div>", body);
		}

		[Fact]
		public void BannerShowsTheTopChannelsImageOrTheDefaultWhenItsFileIsAbsent ()
		{
			Channel top = AddChannel (null, "横幅", "bannertop");
			Channel leaf = AddChannel (top, "横幅子", "bannerleaf");
			Channel plain = AddChannel (null, "无横幅", "nobanner");
			// A file at banner_<top folder>.gif is all that is needed, since its content is never
			// checked. The leaf page shows its top channel's banner, while the other top channel
			// falls back to the default image.
			File.WriteAllText (Path.Combine (site.Root, "cgi-bin/templates/images/banner_bannertop.gif"), "GIF");
			Assert.Contains ("<img src=\"/cgi-bin/templates/images/banner_bannertop.gif\"  border=\"0\" >", site.Get (leaf.FullUrl).Body);
			Assert.Contains ("<img src=\"/cgi-bin/templates/images/banner_default.gif\"  border=\"0\" >", site.Get (plain.FullUrl).Body);
		}

		[Fact]
		public void ChannelImageShowsTheChannelsTitleImage ()
		{
			Channel ch = AddChannel (null, "标题图", "titleimage");
			// The image URL is built from ChannelFolder and TitleImage under
			// /_data/Channels/<folder>/img/, so both are set and saved before the page is fetched.
			ch.ChannelFolder = "titlefolder";
			ch.TitleImage = "title.gif";
			site.Assistant.Update (ch);
			Assert.Contains ("<img src=\"/_data/Channels/titlefolder/img/title.gif\"  border=\"0\" >", site.Get (ch.FullUrl).Body);
		}

		[Fact]
		public void PopupMenuListsEachChannelWithItsSubMenu ()
		{
			Channel top = AddChannel (null, "弹出", "popmenu");
			AddChannel (top, "弹出子", "popsub");
			string body = site.Get (top.FullUrl).Body;
			// The current channel is shown as an active span instead of a link, with its child
			// nested in a list inside the same item.
			Assert.Contains ("<li><span class=\"active\" >弹出</span><ul><li><a  href=\"/popmenu/popsub/\">弹出子</a></li></ul></li>", body);
			Assert.Contains ("<script src=\"/cgi-bin/templates/controls/js/ImageMenu.js\"", body);
		}

		[Fact]
		public void SlideMenuNestsEachSubMenuInsideItsItem ()
		{
			Channel top = AddChannel (null, "滑动", "slidemenu");
			Channel sub = AddChannel (top, "滑动子", "slidesub");
			AddChannel (sub, "滑动孙", "slidegrand");
			string body = site.Get (top.FullUrl).Body;
			// Items that have children get the haveSubMenu class, and the grandchild's list sits
			// inside its parent's item; the grandchild itself has no class.
			Assert.Contains ("<li  class='haveSubMenu'><span class=\"active\" >滑动</span><ul><li class='haveSubMenu'><a    href=\"/slidemenu/slidesub/\">滑动子</a>"
				+ "<ul><li ><a    href=\"/slidemenu/slidesub/slidegrand/\">滑动孙</a></li></ul></li></ul></li>", body);
		}

		[Fact]
		public void SlideMenuIncludesScriptsThatOpenItsSubListsOnHover ()
		{
			string body = site.Get (AddChannel (null, "滑动脚本", "slidescripts").FullUrl).Body, js = "";
			// Each script must be referenced by the page and also served with status 200; the
			// bodies are joined so that the marker checks below need not know which file holds
			// which text.
			foreach (string name in new [] { "jquery-1.1.2.js", "jquery.bgiframe.js", "jquery.dimensions.js", "jquery.jdMenu.js", "SlideMenuReady.js" }) {
				Assert.Contains ("<script src=\"/cgi-bin/templates/controls/js/" + name + "\"", body);
				Reply script = site.Get ("/cgi-bin/templates/controls/js/" + name);
				Assert.Equal (200, script.Status);
				js += script.Body;
			}
			Assert.Contains ("jQuery JavaScript Library", js);
			Assert.Contains ("$.fn.jdMenu = function", js);
			Assert.Contains ("$(menu).find('li').hover(", js);
			Assert.Contains ("$('ul.jd_menu, ul.jd_menu_vertical').jdMenu();", js);
		}

		[Fact]
		public void SpecialTopicShowsTheTitleImagesOfTheChannelsTaggedAsTopics ()
		{
			Channel ch = AddChannel (null, "专题频道", "topic");
			ch.ChannelFolder = "topicfolder";
			ch.TitleImage = "topic.gif";
			site.Assistant.Update (ch);
			// The tag's Identifier puts the channel into the topic table; the link uses the
			// channel's URL, and the image comes from its folder and title image.
			site.Helpers.GetHelper<ChannelHelper> ().AddTag (new ChannelTag { ID = VelleRix.Helper.CreateNewID (), ChannelID = ch.ID, Identifier = "专题" });
			Assert.Contains ("<td><a href='/topic/'><img src='/_data/Channels/topicfolder/img/topic.gif'></a></td>", site.Get (ch.FullUrl).Body);
		}

		[Fact]
		public void ChannelStatisticsShowsTheNamedChannelsWithTheirArticleCounts ()
		{
			Channel ch = AddChannel (null, "公司新闻", "companynews");
			ArticleHelper articles = site.Helpers.GetHelper<ArticleHelper> ();
			articles.AddArticles (new Article { Title = "统计一", OwnerID = ch.ID, State = 1 });
			articles.AddArticles (new Article { Title = "统计二", OwnerID = ch.ID, State = 1 });
			// The bracketed count is the number of articles added to the channel, here two, and
			// the link posts back with the channel's ID as its argument.
			Assert.Contains ("&#39;ctl00$CDMODChannelStatisticsControl$" + ch.ID + "&#39;,&#39;&#39;)\">公司新闻</a><span class=\"countLabelCss\">(2)&nbsp;&nbsp;&nbsp;</span>", site.Get (ch.FullUrl).Body);
		}

		[Fact]
		public void ShopMenuLinksTheShopsPagesFromItsConfiguration ()
		{
			Channel shop = AddChannel (null, "店铺", "navshop");
			Channel products = AddChannel (shop, "产品", "products");
			string account = VelleRix.Helper.CreateNewID ();
			// The shop links name a file built from the account ID; on the products channel's page
			// the products link is the one marked active.
			string file = VelleRix.Helper.GUIDToFormatString (account) + ".html";
			string body = site.Get (products.FullUrl + "?accountID=" + Uri.EscapeDataString (account)).Body;
			Assert.Contains ("<div class=\"store_menu_plain\"><ul><li><a href=\"/shop/introduce/" + file + "\" title=\"introduce\"  >introduce</a></li>"
				+ "<li><a href=\"/shop/products/" + file + "\"  title=\"products\"  ><span class=\"active\">products</span></a></li>", body);
		}

		[Fact]
		public void ErrorReportGivesTheReasonOnlyForMissingPermission ()
		{
			// Only t=permission adds the reason; any other value, such as no, shows the summary
			// alone.
			Assert.Contains ("<div class='Summary'>对不起！你不能访问该页面。原因：没有访问权限！</div>", site.Get ("/ErrorReportor.aspx?t=permission").Body);
			Assert.Contains ("<div class='Summary'>对不起！你不能访问该页面。</div>", site.Get ("/ErrorReportor.aspx?t=no").Body);
		}

		[Fact]
		public void LoginBoxPostsToItsUrlAndSearchBoxShows ()
		{
			Channel ch = AddChannel (null, "登录", "loginbox");
			string body = site.Get (ch.FullUrl).Body;
			Assert.Contains ("<span id=\"ctl00_CDLoginOutSiteControl_UserLabel\">用户名</span> <input type=\"text\" name=\"username\" />", body);
			Assert.Contains ("<input type=\"password\" name=\"password\" />", body);
			// The login button posts back to /login.aspx rather than to the channel page.
			Assert.Contains ("value=\"登录\" onclick=\"WebForm_DoPostback(&quot;ctl00$CDLoginOutSiteControl$SubmitButton&quot;,&quot;&quot;,&quot;/login.aspx&quot;", body);
			Assert.Contains ("<input type=\"text\" name=\"ctl00$CDSearchControl$Header\"", body);
		}

		[Fact]
		public void RssIconLinksTheFeedOfTheNewestArticles ()
		{
			Channel ch = AddChannel (null, "订阅", "rssfeed");
			Article a = site.Helpers.GetHelper<ArticleHelper> ().AddArticles (new Article { Title = "订阅文章", OwnerID = ch.ID, State = 1 });
			// The icon's link carries empty channel, tag and home parameters. The feed is then
			// fetched for this channel: its title is the channel name, and each item links under
			// the channel's folder.
			Assert.Contains ("<a id=\"ctl00_CDRsstControl_RssHyperLink\" href=\"../Go/Rss.aspx?ColoumnID=&amp;Tag=&amp;ShowAtHome=&amp;PageSize=10\"><img id=\"ctl00_CDRsstControl_RssImage\" src=\"/cgi-bin/templates/images/rss.gif\" /></a>", site.Get (ch.FullUrl).Body);
			Reply feed = site.Get ("/Go/Rss.aspx?ColoumnID=" + Uri.EscapeDataString (ch.ID) + "&Tag=&ShowAtHome=&PageSize=10");
			Assert.Contains ("<channel><title>订阅</title>", feed.Body);
			Assert.Contains ("<item><title>订阅文章</title><link>http://127.0.0.1:" + site.Port + "/rssfeed/" + a.FullUrl + "</link>", feed.Body);
		}

		[Fact]
		public void BackOfficeMenuShowsTheMenuItemsWithTheirSubMenus ()
		{
			// A top menu item has the empty GUID as its parent, and the child inserted next points
			// at it.
			MenuItem top = new MenuItem { ID = VelleRix.Helper.CreateNewID (), ParentID = VelleRix.Helper.EmptyGUID, Href = "/admin/nav.aspx", Name = "导航管理", Title = "管理导航" };
			site.Assistant.Insert (top);
			site.Assistant.Insert (new MenuItem { ID = VelleRix.Helper.CreateNewID (), ParentID = top.ID, Href = "/admin/navitems.aspx", Name = "导航项", Title = "导航项列表" });
			string body = site.Get (AddChannel (null, "菜单", "backmenu").FullUrl).Body;
			// The expected markup, including the conditional comment and the upper-case closing
			// tag, is matched exactly as the site renders it.
			Assert.Contains ("<a href=\"/admin/nav.aspx\" title=\"管理导航\">导航管理<!--[if IE 7]><!--></a>", body);
			Assert.Contains ("<a href=\"/admin/navitems.aspx\" title=\"导航项列表\">导航项</A>", body);
		}

		[Fact]
		public void ChannelPickersOfferTheChannelTreeLevelByLevel ()
		{
			Channel top = AddChannel (null, "级联", "cascade");
			Channel sub = AddChannel (top, "级联子", "cascadesub");
			string body = site.Get (top.FullUrl).Body;
			// Both picker kinds are on the channel page, and each must offer a second-level
			// select, a script entry for the sub channel under its first level, and the call that
			// fills the top list.
			foreach (string id in new[] { "LocalChannelCascade", "ChannelCascade" }) {
				Assert.Contains ("<select name=\"" + id + "Form2\"", body);
				Assert.Contains (id + "Arr2=new " + id + "ChCategory(" + id + "Arr1, \"" + sub.ID + "\",\"级联子\")", body);
				Assert.Contains (id + "initTopCategoryForm();</script>", body);
			}
		}

		/// <summary>
		/// In a desktop browser, picks the channel in the top list of each of the pickers A, B (ChannelCascade), C and D
		/// (LocalChannelCascade) on one page, their levels ending in pad, and gives the picker fields posted.
		/// </summary>
		string PickInFourPickers (string id, string pad)
		{
			// The page gives all four pickers the same root node levels, each with pad appended,
			// and the same channel list from the root. On postback it writes every posted field
			// whose name contains Form and does not start with an underscore, as name=value;. The
			// submit button fires change on every select that has a value before the form is sent,
			// so each picker can fill its fields from the choice.
			File.WriteAllText (Path.Combine (site.Root, "pickers.aspx"), "<%@ Page Language=\"C#\" %><script runat=\"server\">\n"
				+ "protected void Page_Load(object sender, EventArgs e) {\n"
				+ " VelleRix.CD.ChannelHelper h = ((VelleRix.Utils.HelperFactory)Application[VelleRix.Utils.HelperFactory.ApplicationID]).GetHelper<VelleRix.CD.ChannelHelper>();\n"
				+ " A.NodeLevelList = B.NodeLevelList = C.NodeLevelList = D.NodeLevelList = h.GetNodeLevels(VelleRix.Helper.EmptyGUID).ConvertAll(l => l + \"" + pad + "\").ToArray();\n"
				+ " A.ChannelList = B.ChannelList = C.ChannelList = D.ChannelList = h.GetRemoteSubChannelList(VelleRix.Helper.EmptyGUID);\n"
				+ " foreach (string k in Request.Form) if (k.Contains(\"Form\") && !k.StartsWith(\"_\")) Response.Write(k + \"=\" + Request.Form[k] + \";\"); }\n"
				+ "</script><form runat=\"server\"><cd:ChannelCascade ID=\"A\" runat=\"server\" /><cd:ChannelCascade ID=\"B\" runat=\"server\" />"
				+ "<cd:LocalChannelCascade ID=\"C\" runat=\"server\" /><cd:LocalChannelCascade ID=\"D\" runat=\"server\" />"
				+ "<input type=\"submit\" value=\"Go\" onclick=\"document.querySelectorAll('select').forEach(function (s) { if (s.value) s.dispatchEvent(new Event('change')); })\" /></form>");
			// Each picker's top list gets the channel ID, and Go is pressed; the result is the
			// text the caller searches for the echoed fields.
			return site.Press ("/pickers.aspx", "Go", "AForm1=" + id, "BForm1=" + id, "CForm1=" + id, "DForm1=" + id);
		}

		[Fact]
		public void EachOfTwoPickersOfAKindOnAPagePostsTheChosenChannel ()
		{
			// Runs once with plain levels and once with a trailing space on each level; pad.Length
			// keeps the name and folder different between the two rounds.
			foreach (string pad in new[] { "", " " }) {
				Channel ch = AddChannel (null, "选择" + pad.Length, "pickers" + pad.Length);
				string posted = PickInFourPickers (ch.ID, pad);
				// Every picker, two of each kind on one page, must post the chosen ID in its own
				// top field and value field and mark it as a leaf.
				foreach (string p in new[] { "A", "B", "C", "D" })
					Assert.Contains (p + "Form1=" + ch.ID + ";" + p + "SelFormValue=" + ch.ID + ";" + p + "SelFormLeaf=1;", posted);
			}
		}
	}

	/// <summary>The navigation bars with the shipped cache setting (on).</summary>
	[Collection ("CachedSite")]
	public class CachedNavigationTests
	{
		readonly SiteFixture site;

		/// <summary>
		/// The cached fixture is passed where the plain tests take SiteFixture, so AddChannel can
		/// be reused through a NavigationTests built on it.
		/// </summary>
		public CachedNavigationTests (CachedSiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void EachPageMarksItsOwnBranchAndListsItsOwnSubChannels ()
		{
			NavigationTests channels = new NavigationTests (site);
			Channel a = channels.AddChannel (null, "缓存甲", "cachea");
			Channel b = channels.AddChannel (a, "缓存乙", "cacheb");
			channels.AddChannel (b, "缓存子", "cachex");
			Channel c = channels.AddChannel (null, "缓存丙", "cachec");
			// The home page is fetched first; the two pages after it must each still show their
			// own branch and their own sub channels.
			site.Get ("/");
			string body = site.Get (b.FullUrl).Body;
			Assert.Contains ("<li><a href=\"/cachea/\"  title=\"\"  ><span class=\"active\">缓存甲</span></a></li>", body);
			Assert.Contains ("<div class=\"conmmon_menu_sub\"><ul><li><a href=\"/cachea/cacheb/cachex/\" title=\"缓存子\"  >缓存子</a></li></ul></div>", body);
			body = site.Get (c.FullUrl).Body;
			Assert.Contains ("<li><a href=\"/cachec/\"  title=\"\"  ><span class=\"active\">缓存丙</span></a></li>", body);
			// c has no children, so its sub menu is empty rather than showing b's list.
			Assert.Contains ("<div class=\"conmmon_menu_sub\"><ul></ul></div>", body);
		}
	}
}
