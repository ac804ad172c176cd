using System;

namespace VelleRix.CD
{
	/// <summary>
	/// An article (news, product, resource, dealer …) of a channel; table Article.
	/// EnumState holds the two-digit state slots of StateManagement (its Article slot is the
	/// article's type code); Tags holds the article's tags as 'tag1''tag2'.
	/// </summary>
	[Serializable]
	public class Article
	{
		public Article()
		{
			Created = DateTime.Now;
			Updated = DateTime.Now;
			Overdue = DateTime.MaxValue;
		}

		public string ID { get; set; }
		public string Title { get; set; }
		public string SubTitle { get; set; }
		public string Description { get; set; }
		public string Content { get; set; }
		public string Author { get; set; }
		public string Source { get; set; }
		public string Thumbnail { get; set; }
		public string VideoCode { get; set; }
		/// <summary>The submitting account (empty GUID: the administrator).</summary>
		public string AccountID { get; set; }
		/// <summary>The channel the article belongs to.</summary>
		public string OwnerID { get; set; }
		public string ChannelFullUrl { get; set; }
		public string ChannelName { get; set; }
		public string IndustryID { get; set; }
		public string ModelXml { get; set; }
		public string EnumState { get; set; }
		public string ContentType { get; set; }
		public string Tags { get; set; }
		/// <summary>1 = approved and shown.</summary>
		public int State { get; set; }
		/// <summary>1 = shown on the home page.</summary>
		public int IsShow { get; set; }
		public int IsImage { get; set; }
		public int IsDeleted { get; set; }
		public int AllowComments { get; set; }
		public int Index { get; set; }
		public int Clicks { get; set; }
		public DateTime Created { get; set; }
		public DateTime Updated { get; set; }
		public DateTime Overdue { get; set; }

		/// <summary>The article's file name under its channel: the formatted ID plus ".html".</summary>
		public string FullUrl
		{
			get { return Helper.GUIDToFormatString(ID) + ".html"; }
		}

		// Display values the controls fill in; they are not stored.
		public string LinkUrl { get; set; }
		public string TimeNote { get; set; }
		public string Icon { get; set; }
		public string FullChannelPath { get; set; }

		/// <summary>The article's URL under the given channel URL.</summary>
		public string GetFullUrlWithChannel(string channelUrl)
		{
			return channelUrl + FullUrl;
		}
	}
}
