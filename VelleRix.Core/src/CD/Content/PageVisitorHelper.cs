using System;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Records the visitors of the site, one PageVisitor per session.</summary>
	[Helper("VelleRix.PageVisitorHelper")]
	public class PageVisitorHelper : BaseHelper
	{
		/// <summary>The session key under which a visitor's PageVisitor is kept.</summary>
		public const string PageVisitorSessionKey = "VelleRix.CD.PageVisitor";

		/// <summary>Stores a new visitor of the account (null or empty for an anonymous one) and returns it.</summary>
		public PageVisitor AddPageVisitor(string accountID)
		{
			PageVisitor pv = new PageVisitor();
			pv.ID = Helper.CreateNewID();
			pv.AccountID = accountID;
			pv.VisitDate = pv.OnlineTime = DateTime.Now;
			Assistant.Insert(pv);
			return pv;
		}

		public void UpdatePageVisitor(PageVisitor pv, params string[] fields)
		{
			Assistant.Update(pv, fields);
		}
	}

	/// <summary>Counts the visits of articles.</summary>
	[Helper("VelleRix.StatisticsHelper")]
	public class StatisticsHelper : BaseHelper
	{
		/// <summary>Records one visit of the article by the visitor and adds one to the article's Clicks.</summary>
		public void AddStatistics(PageVisitor pv, string articleID, string ownerID)
		{
			Statistics s = new Statistics();
			s.ID = Helper.CreateNewID();
			s.VisitorID = pv.ID;
			s.ArticleID = articleID;
			s.OwnerID = ownerID;
			s.VisitDate = DateTime.Now;
			Assistant.Insert(s);

			Article a = new Article();
			a.ID = articleID;
			Assistant.Select(a, new string[] { "ID", "Clicks" });
			a.Clicks++;
			Assistant.Update(a, new string[] { "Clicks" });
		}
	}
}
