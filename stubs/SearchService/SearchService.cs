// Stands in for the contract of the full-text search server (its remoting interface and the objects it
// passes), which CDSESearchResultControl calls by .NET Remoting. Written from that caller.
using System;
using System.Collections.Generic;

namespace RemotingInterface
{
	/// <summary>The search server's remote object.</summary>
	public interface ISearchService
	{
		/// <summary>One page of the articles that match the query's keywords.</summary>
		Entities.SearchResult SimpleSearch(Entities.Query query);
	}
}

namespace Entities
{
	/// <summary>A search: the keywords, the page size (PageCount) and the page wanted (from 1).</summary>
	[Serializable]
	public class Query
	{
		public string Keywords { get; set; }
		public int PageCount { get; set; }
		public int PageIndex { get; set; }
	}

	/// <summary>One page of a search's results and the number of all matches.</summary>
	[Serializable]
	public class SearchResult
	{
		public SearchResult()
		{
			ArticleList = new List<Article>();
		}

		public int RecordCount { get; set; }
		public List<Article> ArticleList { get; set; }
	}

	/// <summary>A matching article: its title, text and URL (with its ID in braced form).</summary>
	[Serializable]
	public class Article
	{
		public string ArticleTitle { get; set; }
		public string ArticleContent { get; set; }
		public string ArticleUrl { get; set; }
	}
}
