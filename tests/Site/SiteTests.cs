/*
 * Checks that the running site serves its home, channel and article pages through their templates,
 * and that it sends unknown URLs and missing permission to the error page. Each test inserts its
 * own channel and article, then matches fragments of the HTML or of the redirect.
 */
using System;
using VelleRix.CD;
using Xunit;

namespace VelleRix.Tests.Site
{
	/// <summary>The site's start: the home page, a channel's and an article's pages through their templates, the error pages.</summary>
	[Collection ("Site")]
	public class SiteTests
	{
		readonly SiteFixture site;

		public SiteTests (SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void HomeChannelAndArticlePagesShowTheirTemplatesControls ()
		{
			string channel = VelleRix.Helper.CreateNewID ();
			site.Assistant.Insert (new Channel { ID = channel, ParentID = VelleRix.Helper.EmptyGUID, Name = "站点新闻", ChannelName = "sitenews", State = 1, FullUrl = "/sitenews/" });
			Article a = site.Helpers.GetHelper<ArticleHelper> ().AddArticles (new Article { Title = "站点文章", OwnerID = channel, State = 1, VideoCode = "<b>video-1</b>", Content = "站点正文" });

			Reply home = site.Get ("/");
			Assert.Equal (200, home.Status);
			Assert.Contains ("<a href=\"/sitenews/\" title=\"\"  >站点新闻</a>", home.Body);

			Reply list = site.Get ("/sitenews/");
			Assert.Contains (">站点文章</a>", list.Body);
			Assert.Contains ("action=\"/sitenews/\"", list.Body);

			// The article page sits at its channel's URL plus the article's FullUrl, and its form
			// posts back to that same address; the video code is written unescaped inside the
			// plain div.
			Reply detail = site.Get ("/sitenews/" + a.FullUrl);
			Assert.Contains ("<div class=\"plain\"><b>video-1</b></div>", detail.Body);
			Assert.Contains (">站点正文</span>", detail.Body);
			Assert.Contains ("action=\"/sitenews/" + a.FullUrl + "\"", detail.Body);
		}

		[Fact]
		public void UnknownUrlAndMissingPermissionGoToTheErrorTemplate ()
		{
			// An unknown channel path is answered with a 302 to the error page with t=no rather
			// than with a missing-page status.
			Reply unknown = site.Get ("/no-such-channel/x.html");
			Assert.Equal (302, unknown.Status);
			Assert.Equal ("/ErrorReportor.aspx?t=no", unknown.Location);
			Assert.Contains ("原因：没有访问权限", site.Get ("/ErrorReportor.aspx?t=permission").Body);
		}
	}
}
