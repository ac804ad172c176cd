using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Publication state of a visitor's contribution.</summary>
	public enum ResObjectState
	{
		/// <summary>Waiting for review.</summary>
		Init = 0,
		/// <summary>Shown.</summary>
		Ready = 1
	}

	/// <summary>A comment on an article.</summary>
	[Serializable]
	public class Comments
	{
		public string ID { get; set; }
		public string ArticleID { get; set; }
		public string ArticleName { get; set; }
		public string AccountID { get; set; }
		public string Author { get; set; }
		public string Content { get; set; }
		public DateTime Created { get; set; }
		public ResObjectState State { get; set; }
	}

	/// <summary>Article comments.</summary>
	[Serializable]
	[Helper("VelleRix.CommentsHelper")]
	public class CommentsHelper : BaseHelper
	{
		public void AddComments(Comments comments)
		{
			if (Helper.IsEmptyID(comments.ID))
				comments.ID = Helper.CreateNewID();
			Assistant.Insert(comments);
		}

		static Criteria ArticleCriteria(string articleID, bool readyOnly)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
			if (readyOnly)
				c.Add(CriteriaType.Equal, "State", (int)ResObjectState.Ready);
			return c;
		}

		/// <summary>How many shown (Ready) comments the article has.</summary>
		public int ArticleIDQueryCommentsCount(string articleID)
		{
			return Assistant.Count<Comments>(ArticleCriteria(articleID, true));
		}

		/// <summary>
		/// A page of the article's comments, oldest first, with the listed fields (all when null);
		/// readyOnly leaves out those still waiting for review. Never null.
		/// </summary>
		public List<Comments> ArticleIDQueryComments(string articleID, int from, int count, string[] fields, bool readyOnly)
		{
			return Assistant.List<Comments>(ArticleCriteria(articleID, readyOnly), new Order[] { new Order("Created") }, from, count, fields);
		}
	}
}
