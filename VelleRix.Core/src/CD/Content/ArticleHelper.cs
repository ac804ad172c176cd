using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using Thinkment.Data;
using VelleRix.Utils;
using Business = VelleRix.UserEnumLibrary.Business;

namespace VelleRix.CD
{
	/// <summary>
	/// Reads and writes articles. Front-end lists take approved articles (State 1). A product or
	/// shop "type" is the two-digit code in the CompanyProduct slot of EnumState, an ArticleType
	/// code sits in its Article slot, and a content-model type ("information type") is kept in
	/// ContentType as a two-digit code. Orders: "Index" ascends, other keys descend.
	/// </summary>
	[Helper("VelleRix.ArticleHelper")]
	public class ArticleHelper : BaseHelper
	{
		#region single articles

		public Article GetArticle(string id)
		{
			List<Article> list = Assistant.List<Article>(new Criteria(CriteriaType.Equal, "ID", id));
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>The article's title, "" when there is no such article.</summary>
		public string GetArticleName(string id)
		{
			Article a = GetArticle(id);
			return a == null ? "" : a.Title;
		}

		/// <summary>Stores a new article under its channel (OwnerID) and returns it with its ID.</summary>
		public Article AddArticles(Article article)
		{
			if (string.IsNullOrEmpty(article.ID))
				article.ID = Helper.CreateNewID();
			if (article.EnumState == null)
				article.EnumState = StateManagement.StateInitialize();
			article.Created = article.Updated = DateTime.Now;
			Channel ch = Channels.GetChannel(article.OwnerID, "FullUrl", "ChannelName");
			if (ch != null)
			{
				article.ChannelFullUrl = ch.FullUrl;
				article.ChannelName = ch.ChannelName;
			}
			Assistant.Insert(article);
			return article;
		}

		public void UpdateArticle(Article article, string[] fields)
		{
			Assistant.Update(article, fields);
		}

		#endregion

		#region channel lists

		public int QueryArticleCount(string channelID, bool onlyApproved)
		{
			return Assistant.Count<Article>(ChannelCriteria(channelID, false, onlyApproved));
		}

		/// <summary>Approved articles of the channel.</summary>
		public int GetArticleCountByOwnerID(string channelID)
		{
			return QueryArticleCount(channelID, true);
		}

		/// <summary>Articles of a channel, newest first.</summary>
		public List<Article> QueryArticles(string channelID, int from, int count, string[] fields, bool onlyApproved)
		{
			return Assistant.List<Article>(ChannelCriteria(channelID, false, onlyApproved), Orders("Updated"), from, count, fields);
		}

		/// <summary>Newest articles of a channel ("" for all), optionally only home-page ones, only ones with a picture, only ones with the tag.</summary>
		public List<Article> QueryArticlesAtHomepage(string channelID, bool atHome, bool withImage, string tag, int count, string[] fields, bool onlyApproved)
		{
			return QueryArticlesAtHomepages(channelID, atHome, withImage, tag, 0, count, fields, onlyApproved, false);
		}

		public List<Article> QueryArticlesAtHomepages(string channelID, bool atHome, bool withImage, string tag, int from, int count, string[] fields, bool onlyApproved, bool withSubChannels)
		{
			Criteria c = ChannelCriteria(channelID, withSubChannels, onlyApproved);
			if (atHome)
				c.Add(CriteriaType.Equal, "IsShow", 1);
			if (withImage)
				c.Criterias.Add(WithImage());
			AddTag(c, tag);
			return Assistant.List<Article>(c, Orders("Updated"), from, count, fields);
		}

		/// <summary>Approved articles with a picture; an articleSource over 100 takes home-page ones only.</summary>
		public List<Article> QueryPhotos(string channelID, int from, int count, string[] fields, bool withSubChannels, string orderKey, int articleSource)
		{
			Criteria c = ChannelCriteria(channelID, withSubChannels, true);
			c.Criterias.Add(WithImage());
			if (articleSource > 100)
				c.Add(CriteriaType.Equal, "IsShow", 1);
			return Assistant.List<Article>(c, Orders(orderKey), from, count, fields);
		}

		#endregion

		#region search

		public int QueryArticleCountByAll(string channelID, string keyword, string author, DateTime begin, DateTime end, int articleType, int state, bool withSubChannels)
		{
			return QueryArticleCountByAll(channelID, keyword, author, begin, end, articleType, state, withSubChannels, null);
		}

		/// <summary>
		/// Articles of the channel (and its sub-channels) whose title holds keyword and author holds
		/// author, updated between begin and end; articleType is an ArticleType (-1: any), state
		/// the State (-1: any), informationType a content-model type (null, "" or negative: any).
		/// </summary>
		public int QueryArticleCountByAll(string channelID, string keyword, string author, DateTime begin, DateTime end, int articleType, int state, bool withSubChannels, string informationType)
		{
			return Assistant.Count<Article>(SearchCriteria(channelID, keyword, author, begin, end, articleType, state, withSubChannels, informationType));
		}

		public List<Article> QueryArticlesByAll(string channelID, string keyword, string author, DateTime begin, DateTime end, int articleType, int state, bool withSubChannels, int from, int count, string[] fields, string orderKey, bool ascending)
		{
			return QueryArticlesByAll(channelID, keyword, author, begin, end, articleType, state, withSubChannels, from, count, fields, orderKey, ascending, null);
		}

		public List<Article> QueryArticlesByAll(string channelID, string keyword, string author, DateTime begin, DateTime end, int articleType, int state, bool withSubChannels, int from, int count, string[] fields, string orderKey, bool ascending, string informationType)
		{
			Criteria c = SearchCriteria(channelID, keyword, author, begin, end, articleType, state, withSubChannels, informationType);
			Order[] o = { new Order(orderKey, ascending ? OrderMode.Asc : OrderMode.Desc) };
			return Assistant.List<Article>(c, o, from, count, fields);
		}

		Criteria SearchCriteria(string channelID, string keyword, string author, DateTime begin, DateTime end, int articleType, int state, bool withSubChannels, string informationType)
		{
			Criteria c = ChannelCriteria(channelID, withSubChannels, false);
			if (!string.IsNullOrEmpty(keyword))
				c.Add(CriteriaType.Like, "Title", "%" + keyword + "%");
			if (!string.IsNullOrEmpty(author))
				c.Add(CriteriaType.Like, "Author", "%" + author + "%");
			if (begin > DateTime.MinValue)
				c.Add(CriteriaType.GreaterThan, "Updated", begin);
			if (end < DateTime.MaxValue)
				c.Add(CriteriaType.LessThan, "Updated", end);
			if (articleType >= 0)
				c.Criterias.Add(Slot(Business.Article, articleType.ToString("00")));
			if (state >= 0)
				c.Add(CriteriaType.Equal, "State", state);
			int model;
			if (int.TryParse(informationType, out model) && model >= 0)
				c.Add(CriteriaType.Equal, "ContentType", model.ToString("00"));
			return c;
		}

		#endregion

		#region content-model queries

		/// <summary>Articles of query.ChannelID of the type query.EnumState ("" for all).</summary>
		public int QueryArticleCountByAll(ArticleQuery query)
		{
			return Assistant.Count<Article>(QueryCriteria(query));
		}

		/// <summary>
		/// The articles of the query whose content model (ModelXml) holds every value selected in
		/// queryXml (a content-model document: Items/Item with FieldItem/@FieldName and
		/// Content/SelectedItem/@Value), rows from..from+count. The table has the given columns
		/// plus one per FieldItem/@FieldName of the list document at listXmlPath (when that file
		/// exists), holding the article's selected text of that field.
		/// </summary>
		public DataTable QueryArticlesByChannel(ArticleQuery query, int from, int count, string[] columns, string queryXml, string listXmlPath)
		{
			Dictionary<string, string> wanted = new Dictionary<string, string>();
			foreach (XmlElement item in ModelItems(queryXml))
			{
				string value = SelectedValues(item, "Value");
				if (value != "")
					wanted[FieldName(item)] = value;
			}
			List<string> listFields = new List<string>();
			if (File.Exists(listXmlPath))
				foreach (XmlElement item in ModelItems(File.ReadAllText(listXmlPath)))
					listFields.Add(FieldName(item));

			DataTable table = new DataTable();
			foreach (string col in columns)
				table.Columns.Add(col, typeof(object));
			foreach (string f in listFields)
				if (!table.Columns.Contains(f))
					table.Columns.Add(f, typeof(string));

			Order[] orders = { new Order(string.IsNullOrEmpty(query.OrderKey) ? "Updated" : query.OrderKey, query.OrderDesc ? OrderMode.Desc : OrderMode.Asc) };
			int skipped = 0;
			foreach (Article a in Assistant.List<Article>(QueryCriteria(query), orders))
			{
				Dictionary<string, XmlElement> model = new Dictionary<string, XmlElement>();
				foreach (XmlElement item in ModelItems(a.ModelXml))
					model[FieldName(item)] = item;
				bool match = true;
				foreach (KeyValuePair<string, string> w in wanted)
					if (!model.ContainsKey(w.Key) || Array.IndexOf(SelectedValues(model[w.Key], "Value").Split(';'), w.Value) < 0)
						match = false;
				if (!match || skipped++ < from)
					continue;
				if (count > 0 && table.Rows.Count >= count)
					break;
				DataRow row = table.NewRow();
				foreach (string col in columns)
				{
					PropertyInfo p = typeof(Article).GetProperty(col);
					row[col] = (p == null ? null : p.GetValue(a, null)) ?? DBNull.Value;
				}
				foreach (string f in listFields)
					row[f] = model.ContainsKey(f) ? SelectedValues(model[f], "Text") : "";
				table.Rows.Add(row);
			}
			return table;
		}

		Criteria QueryCriteria(ArticleQuery query)
		{
			Criteria c = ChannelCriteria(query.ChannelID, false, query.State != ArticleStates.All);
			if (!string.IsNullOrEmpty(query.EnumState))
				c.Add(CriteriaType.Equal, "ContentType", query.EnumState);
			return c;
		}

		/// <summary>The Item elements of a content-model document, whatever its namespace.</summary>
		static IEnumerable<XmlElement> ModelItems(string xml)
		{
			List<XmlElement> items = new List<XmlElement>();
			if (string.IsNullOrEmpty(xml))
				return items;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode n in doc.SelectNodes("/*[local-name()='Document']/*[local-name()='Items']/*[local-name()='Item']"))
				items.Add((XmlElement)n);
			return items;
		}

		static string FieldName(XmlElement item)
		{
			XmlElement f = Child(item, "FieldItem");
			return f == null ? "" : f.GetAttribute("FieldName");
		}

		/// <summary>The named attribute of the item's selected entries, joined with ";".</summary>
		static string SelectedValues(XmlElement item, string attribute)
		{
			List<string> values = new List<string>();
			XmlElement content = Child(item, "Content");
			if (content != null)
				foreach (XmlNode n in content.ChildNodes)
					if (n is XmlElement && n.LocalName == "SelectedItem")
						values.Add(((XmlElement)n).GetAttribute(attribute));
			return string.Join(";", values.ToArray());
		}

		internal static XmlElement Child(XmlElement parent, string localName)
		{
			foreach (XmlNode n in parent.ChildNodes)
				if (n is XmlElement && n.LocalName == localName)
					return (XmlElement)n;
			return null;
		}

		#endregion

		#region products

		public int ProductCount(string type)
		{
			return ProductCount(type, null);
		}

		/// <summary>Approved products of the type whose title holds searchKey.</summary>
		public int ProductCount(string type, string searchKey)
		{
			return Assistant.Count<Article>(ProductCriteria(type, searchKey, null, null, false));
		}

		public List<Article> GetProductArticle(int from, int count, string orderKey, string type)
		{
			return GetProductArticle(from, count, orderKey, type, (string)null);
		}

		public List<Article> GetProductArticle(int from, int count, string orderKey, string type, string searchKey)
		{
			return Assistant.List<Article>(ProductCriteria(type, searchKey, null, null, false), Orders(orderKey), from, count);
		}

		/// <summary>An addCount over 100 takes home-page products only.</summary>
		public List<Article> GetProductArticle(int from, int count, string orderKey, string type, int addCount)
		{
			return GetProductArticle(from, count, orderKey, type, addCount, null);
		}

		public List<Article> GetProductArticle(int from, int count, string orderKey, string type, int addCount, string industryID)
		{
			return Assistant.List<Article>(ProductCriteria(type, null, industryID, null, addCount > 100), Orders(orderKey), from, count);
		}

		/// <summary>The number of approved products of the industry and type, as text.</summary>
		public string GetArticleCountByIndustryID(string industryID, string type)
		{
			return Assistant.Count<Article>(ProductCriteria(type, null, industryID, null, false)).ToString();
		}

		public List<Article> GetArticleByIndustryID(string industryID, int from, int count, string orderKey, string type)
		{
			return Assistant.List<Article>(ProductCriteria(type, null, industryID, null, false), Orders(orderKey), from, count);
		}

		public List<Article> GetProductArticleByTag(int from, int count, string tag, string type)
		{
			return GetProductArticleByTag(from, count, tag, type, null);
		}

		public List<Article> GetProductArticleByTag(int from, int count, string tag, string type, string industryID)
		{
			return Assistant.List<Article>(ProductCriteria(type, null, industryID, tag, false), Orders("Created"), from, count);
		}

		/// <summary>A company's (account's) approved products of the type.</summary>
		public int GetProductCount(string accountID, string type)
		{
			return Assistant.Count<Article>(CompanyCriteria(accountID, type));
		}

		public List<Article> GetAllProductArticle(string accountID, int from, int count, string type)
		{
			return Assistant.List<Article>(CompanyCriteria(accountID, type), Orders("Updated"), from, count);
		}

		Criteria CompanyCriteria(string accountID, string type)
		{
			Criteria c = ProductCriteria(type, null, null, null, false);
			c.Add(CriteriaType.Equal, "AccountID", accountID);
			return c;
		}

		Criteria ProductCriteria(string type, string searchKey, string industryID, string tag, bool atHome)
		{
			Criteria c = new Criteria(CriteriaType.None);
			c.Add(CriteriaType.Equal, "State", 1);
			c.Criterias.Add(Slot(Business.CompanyProduct, type));
			if (!string.IsNullOrEmpty(searchKey))
				c.Add(CriteriaType.Like, "Title", "%" + searchKey + "%");
			if (!string.IsNullOrEmpty(industryID))
				c.Add(CriteriaType.Equal, "IndustryID", industryID);
			if (atHome)
				c.Add(CriteriaType.Equal, "IsShow", 1);
			AddTag(c, tag);
			return c;
		}

		#endregion

		#region shops

		/// <summary>
		/// A shop's (account's) approved articles of one kind: 0 products (infoType is a product
		/// type), 1 pictures and 2 news (infoType is an ArticleType code); in the channel parentID
		/// unless empty, titles holding searchKey unless empty.
		/// </summary>
		public int ShopPhotoCount(string accountID, string infoType, int kind, string parentID)
		{
			return ShopPhotoCount(accountID, infoType, kind, parentID, null);
		}

		public int ShopPhotoCount(string accountID, string infoType, int kind, string parentID, string searchKey)
		{
			return Assistant.Count<Article>(ShopCriteria(accountID, infoType, kind, parentID, searchKey, true));
		}

		public List<Article> ProductQueryPhotos(string accountID, string infoType, int from, int count, bool onlyApproved, int kind, string parentID)
		{
			return ProductQueryPhotos(accountID, infoType, from, count, onlyApproved, kind, parentID, null);
		}

		public List<Article> ProductQueryPhotos(string accountID, string infoType, int from, int count, bool onlyApproved, int kind, string parentID, string searchKey)
		{
			return Assistant.List<Article>(ShopCriteria(accountID, infoType, kind, parentID, searchKey, onlyApproved), Orders("Updated"), from, count);
		}

		public List<Article> ProductArticlesAtHomepage(string accountID, string infoType, string tag, int count, string orderKey, int kind, string parentID)
		{
			Criteria c = ShopCriteria(accountID, infoType, kind, parentID, null, true);
			AddTag(c, tag);
			return Assistant.List<Article>(c, Orders(orderKey), 0, count);
		}

		/// <summary>homeRecommend is a HomeRecommend code: "01" takes home-page articles only.</summary>
		public List<Article> GetProductArticle(string accountID, string homeRecommend, string infoType, int count, string orderKey, int kind, string parentID)
		{
			Criteria c = ShopCriteria(accountID, infoType, kind, parentID, null, true);
			AddHome(c, homeRecommend);
			return Assistant.List<Article>(c, Orders(orderKey), 0, count);
		}

		/// <summary>A shop's newest pictures of the product type with the tag.</summary>
		public List<Article> QueryTopShopPhotos(string accountID, string tag, int count, bool onlyApproved, string type)
		{
			Criteria c = ShopCriteria(accountID, type, 0, null, null, onlyApproved);
			c.Criterias.Add(WithImage());
			AddTag(c, tag);
			return Assistant.List<Article>(c, Orders("Updated"), 0, count);
		}

		public List<Article> QueryTopShopPhotos(string accountID, string homeRecommend, int count, string type)
		{
			Criteria c = ShopCriteria(accountID, type, 0, null, null, true);
			c.Criterias.Add(WithImage());
			AddHome(c, homeRecommend);
			return Assistant.List<Article>(c, Orders("Updated"), 0, count);
		}

		Criteria ShopCriteria(string accountID, string infoType, int kind, string parentID, string searchKey, bool onlyApproved)
		{
			Criteria c = ChannelCriteria(parentID, false, onlyApproved);
			c.Add(CriteriaType.Equal, "AccountID", accountID);
			c.Criterias.Add(Slot(kind == 0 ? Business.CompanyProduct : Business.Article, infoType));
			if (kind == 1)
				c.Criterias.Add(WithImage());
			if (!string.IsNullOrEmpty(searchKey))
				c.Add(CriteriaType.Like, "Title", "%" + searchKey + "%");
			return c;
		}

		static void AddHome(Criteria c, string homeRecommend)
		{
			if (homeRecommend == StateManagement.ConvertEnumToStr(UserEnumLibrary.HomeRecommend.ShowAtHome))
				c.Add(CriteriaType.Equal, "IsShow", 1);
		}

		#endregion

		#region criteria

		ChannelHelper Channels
		{
			get { return new ChannelHelper { Assistant = Assistant }; }
		}

		/// <summary>Articles of the channel ("" or null: all channels), with its sub-channels when asked.</summary>
		Criteria ChannelCriteria(string channelID, bool withSubChannels, bool onlyApproved)
		{
			Criteria c = new Criteria(CriteriaType.None);
			if (onlyApproved)
				c.Add(CriteriaType.Equal, "State", 1);
			if (!string.IsNullOrEmpty(channelID))
			{
				Criteria owners = new Criteria(CriteriaType.Equal, "OwnerID", channelID);
				owners.Mode = CriteriaMode.Or;
				if (withSubChannels)
					foreach (Channel ch in Channels.GetSubChannelList(channelID, true))
						owners.Add(CriteriaType.Equal, "OwnerID", ch.ID);
				c.Criterias.Add(owners);
			}
			return c;
		}

		/// <summary>The two-digit slot of EnumState that the Business value names equals code.</summary>
		static Criteria Slot(Business slot, string code)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "EnumState", code);
			c.Adorn = Adorns.SubString;
			c.Start = UserEnumLibrary.Position[(int)slot];
			c.Length = 2;
			return c;
		}

		static Criteria WithImage()
		{
			Criteria c = new Criteria(CriteriaType.NotEqual, "Thumbnail", null);
			c.Add(CriteriaType.NotEqual, "Thumbnail", "");
			return c;
		}

		/// <summary>Tags are stored as 'a''b'.</summary>
		static void AddTag(Criteria c, string tag)
		{
			if (!string.IsNullOrEmpty(tag))
				c.Add(CriteriaType.Like, "Tags", "%'" + tag + "'%");
		}

		static Order[] Orders(string key)
		{
			return new Order[] { new Order(key, key == "Index" ? OrderMode.Asc : OrderMode.Desc) };
		}

		#endregion
	}
}
