/*
 * Exercises the content helpers (channels, articles, attachments, visits, template files and
 * channel XML) against SQLite databases that Repository.DataSources sets up for the
 * VelleRix.CD.Content data source under a temporary folder. xUnit makes a new instance per test,
 * so each test has its own folder and ObjectAssistant. Helper<T> gives every helper that same
 * assistant, so rows inserted through oa are exactly what the helpers query. AddTree seeds a fixed
 * channel tree. AddArticle seeds articles whose timestamps are minutes apart, so orderings by
 * Updated are predictable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Thinkment.Data;
using VelleRix.CD;
using Xunit;
using EnumLibrary = VelleRix.CD.UserEnumLibrary;

namespace VelleRix.Tests.Content
{
	/// <summary>The content helpers on a temporary SQLite database built from the site's schema and data-source files.</summary>
	public class ContentTests : IDisposable
	{
		readonly TempFolder folder = new TempFolder ();
		readonly ObjectAssistant oa = new ObjectAssistant ();
		/// <summary>
		/// Distinct braced GUIDs so failing lists show which channel is which. Result orders come
		/// from Index, not from these values.
		/// </summary>
		const string A = "{A0000000-0000-0000-0000-000000000000}", B = "{B0000000-0000-0000-0000-000000000000}",
			C = "{C0000000-0000-0000-0000-000000000000}", D = "{D0000000-0000-0000-0000-000000000000}";

		public ContentTests ()
		{
			// Loads the content data source aimed at folder.Path, which Dispose deletes with
			// everything in it.
			oa.LoadDataSource (Repository.DataSources (folder.Path, "VelleRix.CD.Content"));
		}

		public void Dispose ()
		{
			folder.Dispose ();
		}

		T Helper<T> () where T : BaseHelper, new ()
		{
			// The new() constraint allows the initializer, which points the helper at the shared
			// assistant before any call.
			return new T { Assistant = oa };
		}

		void AddChannel (string id, string parent, int index, int state, string url)
		{
			// Name is "n" plus the index and ChannelName is "c" plus the index, so B (index 2) is
			// found by "n2" and "c2".
			oa.Insert (new Channel { ID = id, ParentID = parent, Name = "n" + index, ChannelName = "c" + index, Index = index, State = state, FullUrl = url });
		}

		/// <summary>A (/a/) holds B (/a/b/, index 2, holding C) and the stopped D (index 1).</summary>
		void AddTree ()
		{
			// A's parent is the empty GUID, making it the only top-level channel. D has State 0.
			AddChannel (A, VelleRix.Helper.EmptyGUID, 1, 1, "/a/");
			AddChannel (B, A, 2, 1, "/a/b/");
			AddChannel (C, B, 1, 1, "/a/b/c/");
			AddChannel (D, A, 1, 0, "/a/d/");
		}

		static string IDs<T> (List<T> list, Func<T, string> id)
		{
			return string.Join (",", list.ConvertAll (x => id (x)).ToArray ());
		}

		[Fact]
		public void ChannelTreeTagsAndUrlLookup ()
		{
			AddTree ();
			oa.Insert (new ChannelTag { ID = "t", ChannelID = C, Identifier = "top" });
			ChannelHelper h = Helper<ChannelHelper> ();
			// Direct children come in Index order: D (1), then B (2). With true, only B is left,
			// because D has State 0.
			Assert.Equal (D + "," + B, IDs (h.GetChannels (A), c => c.ID));
			Assert.Equal (B, IDs (h.GetChannels (A, true), c => c.ID));
			// C, a grandchild, follows the direct children D and B.
			Assert.Equal (D + "," + B + "," + C, IDs (h.GetSubChannelList (A, true), c => c.ID));
			Assert.Equal (B, h.GetFirstChannel (A).ID);
			Assert.Equal ("/a/b/", h.GetFullUrl (B));
			// An unknown channel ID gives an empty string, not null.
			Assert.Equal ("", h.GetFullUrl ("nothing"));
			// The lookup ignores case and the trailing file name: "/A/B/x.html" resolves to B's
			// "/a/b/".
			Assert.Equal (B, h.GetChannelIDByUrl ("/A/B/x.html"));
			Assert.Equal (B, h.GetChannelIDByOnlyName ("c2"));
			Assert.Equal (B, h.GetChannelIDByTitle ("n2"));
			Assert.Equal (C, IDs (h.QueryChannelByTag ("top"), c => c.ID));
			Assert.Equal ("top", h.GetTags (C) [0].Identifier);

			// Starting at the root, A is the first node and C is reached through B, two levels
			// down.
			RemoteChannel[] tree = h.GetRemoteSubChannelList (VelleRix.Helper.EmptyGUID);
			Assert.Equal (A, tree [0].ID);
			Assert.Equal (C, tree [0].RemoteChannels [0].RemoteChannels [0].ID);
			// Levels count from the top: A is 1, B is 2, C is 3.
			Assert.Equal (3, tree [0].RemoteChannels [0].RemoteChannels [0].NodeLevel);
			// Below A the tree has levels 2 (B and D) and 3 (C).
			Assert.Equal (new [] { "2", "3" }, h.GetNodeLevels (A).ToArray ());
		}

		Article AddArticle (string id, string owner, int state, string productType, string industry, string tags, int minutes)
		{
			Article a = new Article { ID = id, OwnerID = owner, State = state, IndustryID = industry, Tags = tags, Title = "title " + id };
			// A null state gives a full new state with only the CompanyProduct slot set, to the
			// ProductInfoType value parsed from its name.
			a.EnumState = StateManagement.StateProcess (null, VelleRix.UserEnumLibrary.Business.CompanyProduct, (int)Enum.Parse (typeof (EnumLibrary.ProductInfoType), productType));
			// Created and Updated are offset by the minutes argument, so a larger value is newer.
			a.Updated = a.Created = new DateTime (2020, 1, 1).AddMinutes (minutes);
			oa.Insert (a);
			return a;
		}

		[Fact]
		public void ArticleQueriesByChannelTagAndIndustryWithPagingAndCounts ()
		{
			AddTree ();
			AddArticle ("1", B, 1, "Supply", "i1", "'hot'", 1);
			AddArticle ("2", B, 1, "Supply", "i2", "'hot''new'", 2);
			AddArticle ("3", C, 1, "Buy", "i1", null, 3);
			AddArticle ("4", B, 1, "Supply", "i1", null, 4);
			AddArticle ("5", B, 0, "Supply", "i1", "'hot'", 5);
			ArticleHelper h = Helper<ArticleHelper> ();
			// The string form of Supply that the product queries filter on.
			string supply = StateManagement.ConvertEnumToStr (EnumLibrary.ProductInfoType.Supply);

			// Approved only, newest first, paged.
			Assert.Equal (3, h.QueryArticleCount (B, true));
			// Newest first, B's approved articles are 4, 2, 1. Page 1 of size 1 is "2", so pages
			// count from zero.
			Assert.Equal ("2", IDs (h.QueryArticles (B, 1, 1, null, true), a => a.ID));
			// With true the count is 4: B's three approved articles plus article 3 from its child
			// C. With false it is B's three.
			Assert.Equal (4, h.QueryArticleCountByAll (B, "title", null, DateTime.MinValue, DateTime.MaxValue, -1, 1, true, null));
			Assert.Equal (3, h.QueryArticleCountByAll (B, "title", null, DateTime.MinValue, DateTime.MaxValue, -1, 1, false, null));
			// Product type, search key, industry and tag.
			Assert.Equal (3, h.ProductCount (supply));
			// Only article 2's title contains "title 2".
			Assert.Equal (1, h.ProductCount (supply, "title 2"));
			// Newest first the Supply items are 4, 2, 1. Skipping one row and taking two leaves
			// 2,1.
			Assert.Equal ("2,1", IDs (h.GetProductArticle (1, 2, "Updated", supply), a => a.ID));
			// Approved Supply items in industry i1 are 1 and 4. The count comes back as a string.
			Assert.Equal ("2", h.GetArticleCountByIndustryID ("i1", supply));
			// Approved Supply items in industry i1, newest first.
			Assert.Equal ("4,1", IDs (h.GetArticleByIndustryID ("i1", 0, 10, "Updated", supply), a => a.ID));
			// Tags match inside the quoted tag lists, so "'hot''new'" counts. Article 5 is tagged
			// hot but unapproved, so it is dropped.
			Assert.Equal ("2,1", IDs (h.GetProductArticleByTag (0, 10, "hot", supply), a => a.ID));
			// The extra industry argument narrows the hot items to i1, leaving article 1.
			Assert.Equal ("1", IDs (h.GetProductArticleByTag (0, 10, "hot", supply, "i1"), a => a.ID));
		}

		[Fact]
		public void ContentModelQueryFiltersBySelectedValues ()
		{
			// {0} is replaced by the city, filling both the selected item's text and its value.
			string model = "<Document xmlns='urn:m'><Items><Item><Label>City</Label><Content><SelectedItem Text='{0}' Value='{0}'/></Content><FieldItem FieldName='City'/></Item></Items></Document>";
			foreach (string city in new [] { "X", "Y", "X" }) {
				// The city prefix plus a GUID keeps the three IDs distinct while showing each
				// article's city.
				Article a = AddArticle (city + Guid.NewGuid ().ToString ("N"), B, 1, "Products", null, null, 0);
				a.ModelXml = string.Format (model, city);
				// Writes only the ModelXml column, leaving the rest of the inserted row unchanged.
				oa.Update (a, "ModelXml");
			}
			// list.xml names City as an extra field to include in the returned table.
			File.WriteAllText (folder.File ("list.xml"), "<Document><Items><Item><FieldItem FieldName='City'/></Item></Items></Document>");
			ArticleQuery q = new ArticleQuery { ChannelID = B, OrderKey = "Updated", OrderDesc = true, State = ArticleStates.All };
			ArticleHelper h = Helper<ArticleHelper> ();

			// State All counts all three articles regardless of approval.
			Assert.Equal (3, h.QueryArticleCountByAll (q));
			// Two of the three articles hold X in their model, and the City column is filled from
			// each model.
			DataTable t = h.QueryArticlesByChannel (q, 0, 10, new [] { "ID", "Title" }, string.Format (model, "X"), folder.File ("list.xml"));
			Assert.Equal (2, t.Rows.Count);
			Assert.Equal ("X", t.Rows [0] ["City"]);
			// Starting at row 1 of the two X matches leaves one row.
			Assert.Equal (1, h.QueryArticlesByChannel (q, 1, 10, new [] { "ID" }, string.Format (model, "X"), folder.Path).Rows.Count);

			// Child 1 of the first item is its Label and child 2 is its Content, read from the
			// stored model of the first result.
			XmlNodeList detail = Helper<ArticleModelHelper> ().GetExhibitionDetail ((string)t.Rows [0] ["ID"]);
			Assert.Equal ("City", detail [0].ChildNodes [1].InnerText);
			Assert.Equal ("X", detail [0].ChildNodes [2].ChildNodes [0].InnerText);
		}

		[Fact]
		public void AttachmentsOfAnArticle ()
		{
			AttachmentHelper h = Helper<AttachmentHelper> ();
			// Only the first attachment sets FileSize. IDs are not set here, so the helper assigns
			// them.
			h.AddAttachment (new Attachment { ArticleID = "1", FileName = "a.txt", FileSize = 3 });
			h.AddAttachment (new Attachment { ArticleID = "1", FileName = "b.txt" });
			h.AddAttachment (new Attachment { ArticleID = "2", FileName = "c.txt" });
			List<Attachment> list = h.GetAttachments ("1");
			Assert.Equal (2, list.Count);
			// Deletes by the ID assigned when the attachment was added.
			h.DeleteAttachment (list [0].ID);
			Assert.Single (h.GetAttachments ("1"));
			// An article with no attachments gives an empty list, not null.
			Assert.Empty (h.GetAttachments ("none"));
		}

		[Fact]
		public void VisitIsRecordedAndCounted ()
		{
			AddArticle ("1", B, 1, "Products", null, null, 0);
			PageVisitorHelper visitors = Helper<PageVisitorHelper> ();
			// Stores a visitor for account "acc" and returns it with its ID set, which the
			// statistics rows refer to.
			PageVisitor pv = visitors.AddPageVisitor ("acc");
			pv.OnlineTime = new DateTime (2030, 1, 1);
			// Only the OnlineTime column is written back.
			visitors.UpdatePageVisitor (pv, "OnlineTime");

			Helper<StatisticsHelper> ().AddStatistics (pv, "1", B);
			// Each call adds one Statistics row for the visitor and one click to article 1, so two
			// calls give two of each.
			Helper<StatisticsHelper> ().AddStatistics (pv, "1", B);
			Assert.Equal (2, Helper<ArticleHelper> ().GetArticle ("1").Clicks);
			Assert.Equal (2, oa.Count<Statistics> (new Criteria (CriteriaType.Equal, "VisitorID", pv.ID)));
			Assert.Equal (2030, oa.List<PageVisitor> (null) [0].OnlineTime.Year);
		}

		[Fact]
		public void TemplateGroupIsReadFromFiles ()
		{
			Directory.CreateDirectory (folder.File ("groups"));
			File.WriteAllText (folder.File ("groups/news.xml"), "<TemplateGroup name='News' description='d'>"
				+ "<Item alias='[error]' template='error.ascx'/><Item alias='x' template='list.ascx' detailTemplate='view.ascx'/></TemplateGroup>");
			File.WriteAllText (folder.File ("list.ascx.xml"), "<Template><Control file='CDNavigationControl.ascx'/><File name='list.css'/></Template>");
			File.WriteAllText (folder.File ("menu.ascx.xml"), "<DataControl><File name='js/ImageMenu.js'/></DataControl>");

			TemplateGroup g = new TemplateGroup ();
			g.FromFile (folder.File ("groups"), "news.xml");
			Assert.Equal ("News", g.Name);
			Assert.Equal ("", g.Items [0].DetailTemplate);
			Assert.Equal ("view.ascx", g.Items [1].DetailTemplate);
			Template t = new Template ();
			t.FromFile (folder.Path, "list.ascx.xml");
			// Controls are plain file names. Files are objects carrying a FileName.
			Assert.Equal ("CDNavigationControl.ascx", t.Controls [0]);
			Assert.Equal ("list.css", t.Files [0].FileName);
			DataControl c = new DataControl ();
			c.FromFile (folder.Path, "menu.ascx.xml");
			Assert.Equal ("js/ImageMenu.js", c.Files [0].FileName);
		}

		[Fact]
		public void ChannelsXmlIsWrittenAndReadBack ()
		{
			Channel a = new Channel { ID = A, ParentID = VelleRix.Helper.EmptyGUID, Name = "新闻", Index = 2, State = 0, FullUrl = "/a/", RealUrl = "http://x/" };
			// B nested in A's Channels is written as an element inside A's element and restored
			// into back.Channels.
			a.Channels.Add (new Channel { ID = B, ParentID = A, Name = "b" });
			XmlDocument doc = new XmlDocument ();
			XmlElement root = doc.CreateElement ("CDChannels");
			root.AppendChild (a.ToXml (doc));
			// The tag element is a sibling of the Channel element under the CDChannels root.
			root.AppendChild (new ChannelTag { ID = "t", ChannelID = A, Identifier = "top" }.ToXml (doc));
			doc.AppendChild (root);
			doc.Save (folder.File ("channels.xml"));

			doc = new XmlDocument ();
			doc.Load (folder.File ("channels.xml"));
			// The XPath picks the top-level Channel element only, not the nested B.
			Channel back = new Channel ().FromXml ((XmlElement)doc.SelectSingleNode ("/CDChannels/Channel"));
			Assert.Equal ("新闻", back.Name);
			Assert.Equal (2, back.Index);
			Assert.Equal (0, back.State);
			Assert.Equal ("http://x/", back.RealUrl);
			Assert.Equal (B, back.Channels [0].ID);
			// With no RealUrl set, RealUrl falls back to FullUrl.
			Assert.Equal ("/b/", new Channel { FullUrl = "/b/" }.RealUrl);
			Assert.Equal ("top", new ChannelTag ().FromXml ((XmlElement)doc.SelectSingleNode ("/CDChannels/ChannelTag")).Identifier);
		}
	}
}
