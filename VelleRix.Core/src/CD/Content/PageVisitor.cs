using System;

namespace VelleRix.CD
{
	/// <summary>One visitor's session on the site; table PageVisitor.</summary>
	[Serializable]
	public class PageVisitor
	{
		public string ID { get; set; }
		public string AccountID { get; set; }
		public DateTime VisitDate { get; set; }
		/// <summary>The last time the visitor was seen online.</summary>
		public DateTime OnlineTime { get; set; }
	}

	/// <summary>One counted visit of an article; table Statistics.</summary>
	[Serializable]
	public class Statistics
	{
		public string ID { get; set; }
		public string VisitorID { get; set; }
		public string ArticleID { get; set; }
		public string OwnerID { get; set; }
		public DateTime VisitDate { get; set; }
	}
}
