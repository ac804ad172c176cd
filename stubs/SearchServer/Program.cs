// Stands in for the full-text search server that CDSESearchResultControl reaches by .NET Remoting: it
// serves RemotingInterface.ISearchService (stubs/SearchService) as "IndexService" on a loopback TCP port and
// answers from the approved articles in a site's database.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.CD.Config;
using VelleRix.Utils;

namespace SearchServer
{
	/// <summary>The remote object: a page of the approved articles whose title holds the keywords, newest first.</summary>
	public class IndexService : MarshalByRefObject, RemotingInterface.ISearchService
	{
		readonly ArticleHelper articles;

		public IndexService(ArticleHelper articles)
		{
			this.articles = articles;
		}

		/// <summary>No keywords find nothing. PageCount is the page size, PageIndex the page from 1.</summary>
		public Entities.SearchResult SimpleSearch(Entities.Query query)
		{
			Entities.SearchResult result = new Entities.SearchResult();
			if (string.IsNullOrEmpty(query.Keywords))
				return result;
			result.RecordCount = articles.QueryArticleCountByAll("", query.Keywords, null, DateTime.MinValue, DateTime.MaxValue, -1, 1, false);
			int from = (Math.Max(query.PageIndex, 1) - 1) * query.PageCount;
			foreach (Article a in articles.QueryArticlesByAll("", query.Keywords, null, DateTime.MinValue, DateTime.MaxValue, -1, 1, false, from, query.PageCount, null, "Updated", false))
				result.ArticleList.Add(new Entities.Article { ArticleTitle = a.Title, ArticleContent = a.Description, ArticleUrl = a.ChannelFullUrl + a.ID + ".html" });
			return result;
		}

		/// <summary>The object lives as long as the server.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	public static class Program
	{
		/// <summary>Usage: SearchServer.exe SITE_ROOT [PORT] (default 11001); serves tcp://127.0.0.1:PORT/IndexService until killed.</summary>
		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: SearchServer.exe SITE_ROOT [PORT]");
				return 1;
			}
			string root = Path.GetFullPath(args[0]);
			int port = args.Length > 1 ? int.Parse(args[1]) : 11001;
			// The site's database, found as the site finds it (Config/db.config, App_Data/Xml).
			BaseConfigInfo config = BaseConfigs.Deserialize(Path.Combine(root, "Config/db.config"));
			ObjectAssistant assistant = new ObjectAssistant();
			assistant.LoadDBConnectionString(config.DBConnectionString.Replace("{$App}", root), config.DBDriver);
			assistant.LoadDataSource(Path.Combine(root, "App_Data/Xml"), "VelleRix.CD");

			Hashtable properties = new Hashtable();
			properties["port"] = port;
			properties["bindTo"] = "127.0.0.1";
			ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
			RemotingServices.Marshal(new IndexService(new HelperFactory(assistant).GetHelper<ArticleHelper>()), "IndexService");
			Console.WriteLine("The search server is at tcp://127.0.0.1:{0}/IndexService", port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
