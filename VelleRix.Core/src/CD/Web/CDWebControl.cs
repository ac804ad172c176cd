using System;
using System.Diagnostics;
using System.IO;
using System.Web.UI;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>
	/// The base of the site's controls: the site's helpers, the channel, article and search term that the
	/// page's URL names, and the signed-in account.
	/// URLs: a channel's pages lie under its FullUrl ("/news/"); "/news/&lt;GUIDToFormatString(id)&gt;.html" is
	/// an article (or another object by ID), "/news/&lt;term&gt;.html" a search.
	/// </summary>
	public class CDWebControl : UserControl
	{
		/// <summary>The file name that stands for "no search term".</summary>
		const string NoSearcher = "seacherkeynull";

		/// <summary>The site's helper factory (Application[HelperFactory.ApplicationID]).</summary>
		protected HelperFactory HelperFactory
		{
			get { return (HelperFactory)Application[HelperFactory.ApplicationID]; }
		}

		protected CDHelper CDHelper
		{
			get { return HelperFactory.GetHelper<CDHelper>(); }
		}

		protected ChannelHelper ChannelHelper
		{
			get { return HelperFactory.GetHelper<ChannelHelper>(); }
		}

		protected ArticleHelper ArticleHelper
		{
			get { return HelperFactory.GetHelper<ArticleHelper>(); }
		}

		protected AccountHelper AccountHelper
		{
			get { return HelperFactory.GetHelper<AccountHelper>(); }
		}

		protected AttachmentHelper AttachmentHelper
		{
			get { return HelperFactory.GetHelper<AttachmentHelper>(); }
		}

		protected CommentsHelper CommentsHelper
		{
			get { return HelperFactory.GetHelper<CommentsHelper>(); }
		}

		protected AdviceHelper AdviceHelper
		{
			get { return HelperFactory.GetHelper<AdviceHelper>(); }
		}

		protected AdviceTypeHelper AdviceTypeHelper
		{
			get { return HelperFactory.GetHelper<AdviceTypeHelper>(); }
		}

		protected ArticleProcessHistoryHelper ArticleProcessHistoryHelper
		{
			get { return HelperFactory.GetHelper<ArticleProcessHistoryHelper>(); }
		}

		protected PageVisitorHelper PageVisitorHelper
		{
			get { return HelperFactory.GetHelper<PageVisitorHelper>(); }
		}

		protected StatisticsHelper StatisticsHelper
		{
			get { return HelperFactory.GetHelper<StatisticsHelper>(); }
		}

		/// <summary>A channel ID as set in markup, in the stored form "{…}"; "" for none.</summary>
		public string FormatChannelGUID(string id)
		{
			if (id == null || id.Trim() == "")
				return "";
			id = id.Trim().Replace('_', '-');
			return id.StartsWith("{") ? id : "{" + id + "}";
		}

		/// <summary>The ID of the channel whose FullUrl is the URL's folder; "" when none.</summary>
		public string GetChannelIDFromURL()
		{
			return ChannelHelper.GetChannelIDByUrl(Request.Path);
		}

		/// <summary>The name of the URL's folder ("/shop/news/x.html" gives "news").</summary>
		public string GetChannelNameFromURL()
		{
			string folder = Request.Path.Substring(0, Request.Path.LastIndexOf('/'));
			return folder.Substring(folder.LastIndexOf('/') + 1);
		}

		/// <summary>The ID that the URL's file name gives in GUIDToFormatString form ("{…}"); "" when the name is no such ID.</summary>
		public string GetArticleIDFromURL()
		{
			return ArticleIDOf(Request.Path);
		}

		/// <summary>The search term that an ".html" file name other than an ID gives; "seacherkeynull" when none.</summary>
		public string GetSearcherFromURL()
		{
			string name = FileName(Request.Path);
			if (name == "" || ArticleIDOf(Request.Path) != "" || !Request.Path.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
				return NoSearcher;
			return name;
		}

		internal static string ArticleIDOf(string path)
		{
			string id = FileName(path).Replace('_', '-');
			Guid g;
			return Guid.TryParseExact(id, "D", out g) ? "{" + id + "}" : "";
		}

		static string FileName(string path)
		{
			return Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOf('/') + 1));
		}

		/// <summary>True when an account (or the built-in administrator) is signed in.</summary>
		public bool IsSignin
		{
			get { return CurrentAccount != null; }
		}

		/// <summary>The signed-in account's ID (EmptyGUID for the built-in administrator), or null.</summary>
		public string CurrentAccount
		{
			get { return Session[AccountHelper.AccountSessionKey] as string; }
		}

		/// <summary>The same as CurrentAccount.</summary>
		public string AccountID
		{
			get { return CurrentAccount; }
		}

		/// <summary>Signs the current account out.</summary>
		public void SignOut()
		{
			Session.Remove(AccountHelper.AccountSessionKey);
		}

		/// <summary>Writes what the signed-in account did to the site's log.</summary>
		public void AddLog(string action, string message)
		{
			EventLogHelper.WriteToLog(action, string.Format("{0} (account {1})", message, CurrentAccount), EventLogEntryType.Information);
		}
	}
}
