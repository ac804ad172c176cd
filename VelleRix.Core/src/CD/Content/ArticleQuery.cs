using System;

namespace VelleRix.CD
{
	/// <summary>Filters of an article list query.</summary>
	[Serializable]
	public class ArticleQuery
	{
		/// <summary>The channel; empty for all channels.</summary>
		public string ChannelID { get; set; }
		/// <summary>The article type code (the Article slot of EnumState); empty for all types.</summary>
		public string EnumState { get; set; }
		public string OrderKey { get; set; }
		public bool OrderDesc { get; set; }
		public ArticleStates State { get; set; }
	}

	/// <summary>Which article states a query takes.</summary>
	public enum ArticleStates
	{
		/// <summary>Articles in any state.</summary>
		All
	}
}
