/*
 * Exercises the site's article controls over HTTP. Each test creates its own root channel and
 * articles through the helpers, fetches the channel's pages, and posts back with control names
 * given from their $ onward. It then checks the rendered HTML, redirect locations or stored rows.
 * ChannelWith puts a single control on a channel's list template so its postbacks can be driven
 * alone. WithSearchServer starts an external search process, points the site's Search.Url at it
 * and kills it afterwards. CachedArticleTests borrows Channel and Add to run similar checks on a
 * fixture of the CachedSite collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using VelleRix.CD;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>
	/// The article controls on the running site, each with a channel and articles of its own: on the plain
	/// templates, or (for postbacks) on a channel template of the copy that holds just the control under test.
	/// </summary>
	[Collection ("Site")]
	public class ArticleTests
	{
		/// <summary>
		/// Fixture shared by the "Site" collection. Channels and articles added by one test stay
		/// for the others, so every test uses its own channel names.
		/// </summary>
		readonly SiteFixture site;

		public ArticleTests (SiteFixture site)
		{
			this.site = site;
		}

		ArticleHelper Articles {
			// Fetched from the fixture on each use rather than stored.
			get { return site.Helpers.GetHelper<ArticleHelper> (); }
		}

		/// <summary>A new channel at the root with the URL /name/ (and the given ID, else a new one).</summary>
		internal string Channel (string name, string id = null)
		{
			// Tests pass a fixed ID for channels whose pages depend on that ID; all other channels
			// get a fresh one.
			id = id ?? VelleRix.Helper.CreateNewID ();
			// The name serves as display name, channel name, URL segment and folder, so it must
			// differ from every other test's channel name.
			site.Assistant.Insert (new Channel { ID = id, ParentID = VelleRix.Helper.EmptyGUID, Name = name, ChannelName = name, State = 1, FullUrl = "/" + name + "/", ChannelFolder = name });
			return id;
		}

		/// <summary>A new channel /name/ whose list pages are a template of the copy holding just the control (~/control.ascx).</summary>
		string ChannelWith (string name, string control, string attributes = "")
		{
			string id = Channel (name);
			// The fixture puts the named control on this channel's list template, with the given
			// attribute text.
			site.ControlTemplate (id, name, control, attributes);
			return id;
		}

		internal Article Add (string channel, string title, Action<Article> set = null)
		{
			// State 1 by default. set runs before the insert, so it can change any field, State
			// included, as the search-box test does to hide an article.
			Article a = new Article { Title = title, OwnerID = channel, State = 1 };
			if (set != null)
				set (a);
			return Articles.AddArticles (a);
		}

		/// <summary>A content-model document: one item with a selected entry per field, label and value.</summary>
		static string Model (params string[] fieldLabelValue)
		{
			StringBuilder s = new StringBuilder ("<Document><Items>");
			// Every field takes three entries: name, label and value. For example, Model("Kind",
			// "软件类别：", "工具") gives one Item with FieldName Kind whose selected text and value are
			// 工具. A trailing partial group throws.
			for (int i = 0; i < fieldLabelValue.Length; i += 3)
				s.AppendFormat ("<Item><Label>{1}</Label><FieldItem FieldName='{0}'/><Control Visible='false'/><Content><SelectedItem Text='{2}' Value='{2}'/></Content></Item>", fieldLabelValue [i], fieldLabelValue [i + 1], fieldLabelValue [i + 2]);
			return s.Append ("</Items></Document>").ToString ();
		}

		[Fact]
		public void ArticleViewShowsTheArticleItsBodyPagesAttachmentsAndVideo ()
		{
			string ch = Channel ("avnews");
			// The content holds the page-break marker, so the first view shows only the part
			// before it.
			Article a = Add (ch, "详细文章", x => { x.Author = "张三"; x.Source = "本站"; x.Content = "第一页正文【分页符】第二页正文"; x.VideoCode = "<i>av-video</i>"; });
			site.Helpers.GetHelper<AttachmentHelper> ().AddAttachment (new Attachment { ArticleID = a.ID, FileName = "说明.txt", FileType = ".txt", FileSize = 12 });
			// The second file name holds markup, to check that it is encoded in the link text.
			site.Helpers.GetHelper<AttachmentHelper> ().AddAttachment (new Attachment { ArticleID = a.ID, FileName = "<b>报告</b>.txt", FileType = ".txt", FileSize = 3 });

			Reply page = site.Get ("/avnews/" + a.FullUrl);
			Assert.Contains ("<h1>详细文章</h1>", page.Body);
			Assert.Contains ("作者：张三 来源：本站 编辑：管理员", page.Body);
			Assert.Contains (">第一页正文</span>", page.Body);
			// The download link carries the file name URL-encoded as UTF-8 bytes in lowercase hex,
			// with the size in the link text.
			Assert.Contains ("fileName=%e8%af%b4%e6%98%8e.txt'>说明.txt (12 字节)</a>", page.Body);
			Assert.Contains (">&lt;b&gt;报告&lt;/b&gt;.txt (3 字节)</a>", page.Body);
			Assert.Contains ("<i>av-video</i>", page.Body);

			// A pager postback with argument 1 selects the body's second part.
			page = site.Post ("/avnews/" + a.FullUrl, page, "__EVENTTARGET", "$CDArticleViewControl$Pager", "__EVENTARGUMENT", "1");
			Assert.Contains (">第二页正文</span>", page.Body);
		}

		[Fact]
		public void ArticleViewNextAndPreviousStepThroughTheChannel ()
		{
			// The article channel's page (article.ascx) shows its articles one at a time.
			string ch = Channel ("avsteps", "{00000000-0000-0000-0000-00000000C001}");
			Article old = Add (ch, "旧文章", x => x.Content = "旧的正文");
			// Back-dates Updated by a day and writes only that column. This makes it the older
			// article, so the channel page opens on the newer one.
			old.Updated = DateTime.Now.AddDays (-1);
			Articles.UpdateArticle (old, new [] { "Updated" });
			Add (ch, "新文章", x => x.Content = "新的正文");

			Reply page = site.Get ("/avsteps/");
			Assert.Contains ("<h1>新文章</h1>", page.Body);
			Assert.DoesNotContain ("上一篇</a>", page.Body);
			Assert.Contains ("下一篇</a>", page.Body);
			// $NextLinkButton moves to the older article, and $AheadLinkButton below moves back to
			// the newer one.
			page = site.Post ("/avsteps/", page, "__EVENTTARGET", "$NextLinkButton");
			Assert.Contains ("<h1>旧文章</h1>", page.Body);
			Assert.Contains (">旧的正文</span>", page.Body);
			Assert.DoesNotContain ("新的正文", page.Body);
			// The channel's last article: back, no next.
			Assert.Contains ("上一篇</a>", page.Body);
			Assert.DoesNotContain ("下一篇</a>", page.Body);
			page = site.Post ("/avsteps/", page, "__EVENTTARGET", "$AheadLinkButton");
			Assert.Contains (">新的正文</span>", page.Body);
		}

		[Fact]
		public void SearchArticlesListsTheMatchesOfTheKeyword ()
		{
			string ch = Channel ("sanews");
			Article a = Add (ch, "搜索目标甲文", x => x.Author = "李四");
			Add (ch, "无关文章");

			// The KeyWord query string drives the search list. It is escaped so the Chinese text
			// survives the URL.
			Reply page = site.Get ("/sanews/?KeyWord=" + Uri.EscapeDataString ("搜索目标"));
			Assert.Contains ("搜索关键字 <b>搜索目标</b> ，共得到 <b>1</b> 篇文章：", page.Body);
			Assert.Contains ("<a href='/sanews/" + a.FullUrl + "'>搜索目标甲文</a>", page.Body);
			Assert.Contains ("李四", page.Body);
			Assert.Contains ("共得到 <b>0</b> 篇文章", site.Get ("/sanews/?KeyWord=nothing-like-this").Body);
		}

		[Fact]
		public void SearchBoxListsTheApprovedArticlesMatchingItsText ()
		{
			string ch = Channel ("sbnews");
			Add (ch, "SB框甲文");
			// State 0 keeps this matching article out, since only approved articles are listed.
			Add (ch, "SB框乙文", x => x.State = 0);
			Add (ch, "SB无关文");
			Reply page = site.Post ("/sbnews/", site.Get ("/sbnews/"), "$Header", "SB框", "$Button1", "搜索");
			// Only the results grid is searched, so the search box's own text elsewhere on the
			// page cannot satisfy the assertions.
			string grid = Regex.Match (page.Body, "CDSearchControl_GridView1.*?</table>", RegexOptions.Singleline).Value;
			Assert.Contains ("<td>SB框甲文</td>", grid);
			Assert.DoesNotContain ("乙文", grid);
			Assert.DoesNotContain ("无关", grid);
		}

		[Fact]
		public void MarqueeBoardScrollsTheNoticeChannelsArticles ()
		{
			string notices = Channel ("notices", "{00000000-0000-0000-0000-00000000A001}");
			Article a = Add (notices, "公告一则");
			Reply page = site.Get ("/notices/");
			Assert.Contains ("<marquee", page.Body);
			Assert.Contains ("height=\"150\" width=\"300\"", page.Body);
			Assert.Contains ("<li><a href=\"/notices/" + a.FullUrl + "\">公告一则</a></li>", page.Body);
		}

		[Fact]
		public void PhotoMarqueeAndFlashImageShowTheChannelsPictures ()
		{
			string ch = Channel ("photos");
			Article a = Add (ch, "风景图", x => x.Thumbnail = "/img/view.jpg");
			// A picture from another channel. It must stay out of this channel's picture table but
			// still appears in the slideshow lists.
			Add (Channel ("otherphotos"), "别处的图", x => x.Thumbnail = "/img/other.jpg");
			Article q = Add (ch, "引号图", x => x.Thumbnail = "/img/it's.jpg");

			Reply page = site.Get ("/photos/");
			Assert.Contains ("<td><a href='/photos/" + a.FullUrl + "'><img src='/img/view.jpg'></a><div class='title'><a href='/photos/" + a.FullUrl + "' >风景图</a></div></td>", page.Body);
			Assert.DoesNotContain ("<img src='/img/other.jpg'>", page.Body);
			// The slideshow takes the site's newest pictures.
			Assert.Contains ("var pics='/img/its.jpg|/img/other.jpg|/img/view.jpg", page.Body);
			Assert.Contains ("var links='/photos/" + q.FullUrl + "|/otherphotos/", page.Body);
			Assert.Contains ("<img src='/img/it&#39;s.jpg'>", page.Body);
			Assert.Contains ("focusviewer.swf", page.Body);
			// The Flash file itself is served. FWS is the signature that starts an uncompressed
			// SWF file.
			Assert.StartsWith ("FWS", site.Get ("/cgi-bin/templates/controls/images/focusviewer.swf").Body);
		}

		[Fact]
		public void IxraFenListsDealersByTypeProvinceAndCity ()
		{
			// PageSize 1 puts one dealer per page, so the two type-0 dealers fill two pages.
			string ch = ChannelWith ("dealers", "CDIxraFenListControl", "InformationType=\"0\" AllowPager=\"-1\" PageSize=\"1\"");
			// Each dealer is an article with ContentType "00" whose model holds province, city and
			// company type. The company type decides which list shows it.
			Func<string, string, string, string, Article> dealer = (title, province, city, type) => Add (ch, title, x => { x.ContentType = "00"; x.ModelXml = Model ("Province", "省份", province, "City", "城市", city, "CompanyType", "类型", type); });
			dealer ("北京经销商", "北京", "北京", "0");
			Article sh = dealer ("上海经销商", "上海", "上海", "0");
			dealer ("北京维修站", "北京", "北京", "1");

			Reply page = site.Get ("/dealers/");
			// Newest first: the Shanghai dealer, added after the Beijing one, is on page 1, and
			// the Beijing one is on page 2.
			Assert.Contains ("<a href='/dealers/" + sh.FullUrl + "'>上海经销商</a> 上海 上海", page.Body);
			Assert.Contains ("共 2  页 ·   第 1  页 · <span>1</span> <a href=\"/dealers/?pg=2\">2</a>", page.Body);
			Assert.Contains (">北京经销商</a>", site.Get ("/dealers/?pg=2").Body);
			// The province is given in gb2312 (北京); type 1 is the service stations.
			Assert.Contains (">北京维修站</a>", site.Get ("/dealers/?type=1&province=%B1%B1%BE%A9").Body);
			Assert.DoesNotContain ("经销商</a>", site.Get ("/dealers/?type=1&province=%B1%B1%BE%A9").Body);

			// The typed province 上海市 still finds the dealer stored as 上海, so the match is not
			// exact equality.
			page = site.Post ("/dealers/", page, "$ProvinceTextBox", "上海市", "$DownButton", "查询");
			Assert.Contains (">上海经销商</a>", page.Body);
			Assert.DoesNotContain (">北京经销商</a>", page.Body);
		}

		[Fact]
		public void IxraFenOfEveryTypeListsTheChannelsArticles ()
		{
			string ch = ChannelWith ("alltypes", "CDIxraFenListControl", "InformationType=\"-1\"");
			Article a = Add (ch, "各类信息");
			Assert.Contains ("<a href='/alltypes/" + a.FullUrl + "'>各类信息</a>", site.Get ("/alltypes/").Body);
		}

		[Fact]
		public void IxraFenListsTheDealersOfTheProvincePickedInItsSelect ()
		{
			string ch = Channel ("pickdealers");
			Add (ch, "广东经销商", x => { x.ContentType = "00"; x.ModelXml = Model ("Province", "省份", "广东", "City", "城市", "广州", "CompanyType", "类型", "0"); });
			Add (ch, "江苏经销商", x => { x.ContentType = "00"; x.ModelXml = Model ("Province", "省份", "江苏", "City", "城市", "南京", "CompanyType", "类型", "0"); });
			Reply page = site.Get ("/pickdealers/");
			// Picking a province writes it, and its first city, into the text boxes that 查询 reads.
			Assert.Contains ("document.getElementById('ctl00_CDIxraFenListControl_ProvinceTextBox').value=o.value;document.getElementById('ctl00_CDIxraFenListControl_CityTextBox').value=c.value;", WebUtility.HtmlDecode (page.Body));
			// Sends the select's value and both text boxes as the page's script would have set
			// them. The 查询 button reads the text boxes.
			page = site.Post ("/pickdealers/", page, "$SelectProvinceCity$Province", "广东", "$ProvinceTextBox", "广东", "$CityTextBox", "广州", "$DownButton", "查询");
			Assert.Contains (">广东经销商</a> 广东 广州</div>", page.Body);
			Assert.DoesNotContain (">江苏经销商</a> 江苏 南京</div>", page.Body);
		}

		[Fact]
		public void ResourceListAndValuesShowTheDownloadsModelFields ()
		{
			// Three model fields with labels. The list below prints each label without its leading
			// 软件.
			Article a = Add (Channel ("downloads", "{00000000-0000-0000-0000-00000000B001}"), "工具软件", x => { x.Content = "软件介绍"; x.ModelXml = Model ("Kind", "软件类别：", "工具", "License", "软件授权：", "免费", "Size", "软件大小：", "2MB"); });

			Reply list = site.Get ("/downloads/");
			// The list links to the article's FullUrl alone, without the channel path.
			Assert.Contains ("<a href='" + a.FullUrl + "'>工具软件</a>", list.Body);
			Assert.Contains ("类别：工具 授权：免费 大小：2MB", list.Body);

			// Its page shows the values: a content-model channel's article pages are resource.ascx.
			Reply detail = site.Get ("/downloads/" + a.FullUrl);
			Assert.Contains ("<li>工具</li><li>免费</li><li>2MB</li>", detail.Body);
			Assert.Contains ("<div>软件介绍</div>", detail.Body);
		}

		[Fact]
		public void SwatchListCountsAVisitAndGoesToTheSample ()
		{
			string ch = ChannelWith ("swatches", "CDMODSwatchListControl", "PageSize=\"10\"");
			// The Online and Down fields give the two redirect targets, and Company is shown
			// beside the title.
			Article a = Add (ch, "样本册", x => { x.ContentType = "00"; x.ModelXml = Model ("Online", "在线样本地址：", "http://samples.example/online", "Company", "企业名称：", "样本公司", "Down", "下载地址：", "http://samples.example/file.pdf"); });

			Reply page = site.Get ("/swatches/");
			Assert.Contains ("样本册 样本公司", page.Body);
			Reply go = site.Post ("/swatches/", page, "__EVENTTARGET", "$LinkButton1");
			Assert.Equal ("http://samples.example/online", go.Location);
			go = site.Post ("/swatches/", page, "__EVENTTARGET", "$LinkButton2");
			Assert.Equal ("http://samples.example/file.pdf", go.Location);
			// Each of the two link postbacks adds one click before it redirects.
			Assert.Equal (2, Articles.GetArticle (a.ID).Clicks);
		}

		[Fact]
		public void SearchFormsRedirectToTheirChannelsSearchPages ()
		{
			// The fixed ID is the one the user-search control's Provide attribute names, so that
			// control's search redirects into /supply/.
			Channel ("supply", "{00000000-0000-0000-0000-00000000A002}");
			ChannelWith ("exhibits", "CDMODSearchExhibitionControl");
			ChannelWith ("onetype", "CDMODSearchOneTypeControl");
			ChannelWith ("usersearch", "CDMODUserSearchControl", "Provide=\"{00000000-0000-0000-0000-00000000A002}\"");

			Reply page = site.Get ("/exhibits/");
			Reply go = site.Post ("/exhibits/", page, "$SearcheraddressTextBox", "shanghai", "$SaveButton", "搜索展会");
			// Only the address is filled in. The expected file name places it among the fixed
			// pieces the control writes for the criteria left empty.
			Assert.Equal ("/exhibits/AllHelperExhibitHelpershanghaiExhibitHelperAllHelperExhibitHelperAllHelper.html", go.Location);

			page = site.Get ("/onetype/");
			// A title becomes the redirect's file name, and an empty title gives
			// seacherkeynull.html instead.
			Assert.Equal ("/onetype/lathe.html", site.Post ("/onetype/", page, "$SearcherTitleTextBox", "lathe", "$SaveButton", "搜索").Location);
			Assert.Equal ("/onetype/seacherkeynull.html", site.Post ("/onetype/", page, "$SaveButton", "搜索").Location);

			page = site.Get ("/usersearch/");
			go = site.Post ("/usersearch/", page, "$InfoTextBox", "steel", "$InfoDropDownList", "0", "$SearchButton", "搜索信息");
			// Dropdown value 0 sends the keyword to the channel named by Provide.
			Assert.Equal ("/supply/steel.html", go.Location);
		}

		[Fact]
		public void AdZoneScriptOfThePage ()
		{
			Channel ("adpage");
			// No ad script is linked while the ad file is absent.
			Assert.DoesNotContain ("/_data/Ads/", site.Get ("/adpage/").Body);
			string ads = Path.Combine (site.Root, "_data/Ads/{00000000-0000-0000-0000-000000000001}");
			Directory.CreateDirectory (ads);
			File.WriteAllText (Path.Combine (ads, "_adpage__.js"), "document.write('ad');");
			// Once the file exists under _data/Ads, the page links it with a script tag.
			Assert.Contains ("<script type=\"text/javascript\" src=\"/_data/Ads/{00000000-0000-0000-0000-000000000001}/_adpage__.js\"></script>", site.Get ("/adpage/").Body);
		}

		[Fact]
		public void ArticleAddStoresTheVisitorsArticleAndItsAttachments ()
		{
			string ch = ChannelWith ("submit", "CDArticleAddControl");
			Reply page = site.Get ("/submit/");
			// The channel picked in $DDLChannel receives the article, and title, author and body
			// are stored as posted.
			page = site.Post ("/submit/", page, "$DDLChannel", ch, "$TxtTitle", "投稿标题", "$TxtAuthor", "王五", "$TxtContent", "投稿正文", "$SubmitBtn", "提交文章");
			// This channel holds only the submitted article, so the first row returned is that
			// article.
			Article a = Articles.QueryArticles (ch, 0, 1, null, false) [0];
			Assert.Equal ("投稿标题/王五/投稿正文", a.Title + "/" + a.Author + "/" + a.Content);

			// The download below returns exactly the value posted here, so the stored file holds
			// that text.
			page = site.Post ("/submit/", page, "$AttachmentFileUpload", "file:附件.txt", "$AttachmentUpload", "上传附件");
			Attachment file = site.Helpers.GetHelper<AttachmentHelper> ().GetAttachments (a.ID) [0];
			Assert.Contains (file.ID + " 附件.txt", page.Body);
			// Saved under the channel's folder in _data/Channels, in its Attachment subfolder, by
			// its own name.
			Assert.True (File.Exists (Path.Combine (site.Root, "_data/Channels/submit/Attachment/附件.txt")));
			// The article view's attachment link downloads it.
			Assert.Equal ("file:附件.txt", site.Get ("/go/AttachmentDownload.aspx?id=" + a.ID + "&type=.txt&fileName=" + Uri.EscapeDataString ("附件.txt")).Body);

			// A name with angle brackets is listed encoded. The .exe upload after it is refused
			// with a message.
			page = site.Post ("/submit/", page, "$AttachmentFileUpload", "file:注<一>.txt", "$AttachmentUpload", "上传附件");
			Assert.Contains (" 注&lt;一&gt;.txt", page.Body);
			page = site.Post ("/submit/", page, "$AttachmentFileUpload", "file:tool.exe", "$AttachmentUpload", "上传附件");
			Assert.Contains ("不支持上传该类型的文件。", page.Body);

			// 删除附件 removes an attachment of the article just submitted, not another article's.
			Attachment other = new Attachment { ArticleID = Add (ch, "别的文章").ID, FileName = "别的.txt" };
			site.Helpers.GetHelper<AttachmentHelper> ().AddAttachment (other);
			site.Post ("/submit/", page, "$AttachmentIDTextBox", other.ID, "$DeleteAttachmentButton", "删除附件");
			Assert.Single (site.Helpers.GetHelper<AttachmentHelper> ().GetAttachments (other.ArticleID));
			site.Post ("/submit/", page, "$AttachmentIDTextBox", file.ID, "$DeleteAttachmentButton", "删除附件");
			Assert.DoesNotContain (site.Helpers.GetHelper<AttachmentHelper> ().GetAttachments (a.ID), x => x.ID == file.ID);
		}

		[Fact]
		public void CommentsListShowsAndAddsTheArticlesComments ()
		{
			Article a = Add (Channel ("talk"), "评论的文章");
			Reply page = site.Get ("/talk/" + a.FullUrl);
			Assert.Contains ("没有相关评论", page.Body);
			// Posting with no content is refused with a prompt.
			Assert.Contains ("请输入评论内容", site.Post ("/talk/" + a.FullUrl, page, "$SaveCommentBtn", "发表评论").Body);

			page = site.Post ("/talk/" + a.FullUrl, page, "$Name_txt", "访客", "$ContentTxt", "写得好", "$SaveCommentBtn", "发表评论");
			Assert.Contains ("评论成功", page.Body);
			Assert.Contains ("访客：写得好", page.Body);
			// A fresh GET counts the saved comment.
			Assert.Contains ("共有评论1条", site.Get ("/talk/" + a.FullUrl).Body);
		}

		/// <summary>Runs the steps while the search-server stand-in serves the site's database at the site's Search.Url.</summary>
		void WithSearchServer (Action steps)
		{
			// The process gets the site root and a free port. Its first output line is awaited
			// before the site is pointed at it, and it is killed in finally so a failing step
			// cannot leave it running.
			int port = SiteFixture.FreePort ();
			// Path relative to the test output folder. The executable is run through mono.
			string server = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SearchServer/bin/Debug/net48/SearchServer.exe");
			using (Process p = Process.Start (new ProcessStartInfo ("mono", "\"" + server + "\" \"" + site.Root + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true })) {
				try {
					p.StandardOutput.ReadLine ();
					// Search.Url is set to the IndexService at the chosen port and is not reset
					// afterwards.
					site.Helpers.GetHelper<CDHelper> ().UpdateSystemParameter ("Search.Url", "tcp://127.0.0.1:" + port + "/IndexService", site.Root);
					steps ();
				} finally {
					p.Kill ();
				}
			}
		}

		[Fact]
		public void SearchResultsComeFromTheSearchServer ()
		{
			Article a = Add (Channel ("sesearch"), "全文检索文章", x => x.Description = "检索摘要");
			WithSearchServer (() => {
				Reply page = site.Get ("/search.aspx?sekeyword=" + Uri.EscapeDataString ("全文检索"));
				Assert.Contains ("<a href='/sesearch/" + a.FullUrl + "'>全文检索文章</a> 检索摘要", page.Body);
				// An empty keyword gives a page with no result links.
				Assert.DoesNotContain ("<a href=", site.Get ("/search.aspx?sekeyword=").Body);
			});
		}

		[Fact]
		public void SearchResultsArePagedByThePageSize ()
		{
			string ch = Channel ("sepages");
			for (int i = 1; i <= 13; i++)
				Add (ch, "分页检索" + i);
			WithSearchServer (() => {
				string url = "/search.aspx?sekeyword=" + Uri.EscapeDataString ("分页检索");
				Reply page = site.Get (url);
				// Page 2 comes from a pager postback with argument 1 on the first reply.
				Reply next = site.Post (url, page, "__EVENTTARGET", "$PhotosPager", "__EVENTARGUMENT", "1");
				// 13 matches, PageSize 10: ten on page 1, the other three on page 2.
				Assert.Equal (10, Regex.Matches (page.Body, ">分页检索\\d+</a>").Count);
				Assert.Equal (3, Regex.Matches (next.Body, ">分页检索\\d+</a>").Count);
				// No title listed on page 2 may also appear on page 1.
				foreach (Match m in Regex.Matches (next.Body, ">分页检索\\d+</a>"))
					Assert.DoesNotContain (m.Value, page.Body);
			});
		}
	}

	/// <summary>The article controls with the shipped cache setting (on).</summary>
	[Collection ("CachedSite")]
	public class CachedArticleTests
	{
		/// <summary>
		/// Fixture of the "CachedSite" collection, running with the site's cache setting on.
		/// </summary>
		readonly SiteFixture site;
		/// <summary>
		/// An ArticleTests over the same fixture, used only for its Channel and Add helpers.
		/// </summary>
		readonly ArticleTests data;

		public CachedArticleTests (CachedSiteFixture site)
		{
			this.site = site;
			// The cached fixture is passed where ArticleTests takes a SiteFixture, so its channels
			// and articles go to this cached site.
			data = new ArticleTests (site);
		}

		[Fact]
		public void EachPageKeepsItsOwnViewsAndAPostbackShowsWhatItSaved ()
		{
			data.Add (data.Channel ("kanews"), "甲图", x => x.Thumbnail = "/img/ka.jpg");
			Article b = data.Add (data.Channel ("kbnews"), "乙图", x => x.Thumbnail = "/img/kb.jpg");
			// Two channels with one picture each check that cached output of one page never
			// answers for the other.
			Assert.Contains ("<img src='/img/ka.jpg'>", site.Get ("/kanews/").Body);
			string other = site.Get ("/kbnews/").Body;
			Assert.Contains ("<img src='/img/kb.jpg'>", other);
			Assert.DoesNotContain ("<img src='/img/ka.jpg'>", other);
			// A view has cached the article's empty comment list: a posted comment shows at once, and on the next view.
			string url = "/kbnews/" + b.FullUrl;
			Assert.Contains ("没有相关评论", site.Get (url).Body);
			// A second view in a row may be served from the cache, before the comment is posted.
			Assert.Contains ("没有相关评论", site.Get (url).Body);
			Assert.Contains ("访客：写得好", site.Post (url, site.Get (url), "$Name_txt", "访客", "$ContentTxt", "写得好", "$SaveCommentBtn", "发表评论").Body);
			// The view after the post shows the comment and its count, so the post replaced the
			// cached list.
			string cached = site.Get (url).Body;
			Assert.Contains ("访客：写得好", cached);
			Assert.Contains ("共有评论1条", cached);
		}

		[Fact]
		public void ListsServedFromTheCacheKeepTheirCountsAndPageLinks ()
		{
			string ch = data.Channel ("kclist");
			// Eleven titles: the keyword 缓存列表1 matches numbers 1, 10 and 11, while 缓存列表2 matches
			// only number 2.
			for (int i = 1; i <= 11; i++)
				data.Add (ch, "缓存列表" + i);
			string search = "/kclist/?KeyWord=" + Uri.EscapeDataString ("缓存列表1");
			// Every check runs twice, so the second round reads pages the cache may now hold.
			// Those pages must show the same counts and links.
			for (int i = 0; i < 2; i++) {
				// The channel's resource list: 11 articles on two pages; the search: 缓存列表1, 10 and 11 on one.
				Assert.Contains ("CDMODResourceListControl$ArticlesPager','1')\">2</a>", site.Get ("/kclist/").Body);
				string body = site.Get (search).Body;
				Assert.Contains ("共得到 <b>3</b> 篇文章", body);
				// Three results fit on one page, so no pager block is rendered.
				Assert.DoesNotContain ("CDSearchArticlesControl_PagerDiv", body);
				// A different keyword on the same page must not get the first keyword's cached
				// result.
				Assert.Contains ("共得到 <b>1</b> 篇文章", site.Get ("/kclist/?KeyWord=" + Uri.EscapeDataString ("缓存列表2")).Body);
			}
		}
	}
}
