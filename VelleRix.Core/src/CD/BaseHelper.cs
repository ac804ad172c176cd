using System;
using System.Web;
using System.Web.Caching;
using Thinkment.Data;
using VelleRix.CD.Config;

namespace VelleRix.CD
{
	/// <summary>How long CacherCache keeps a value, in seconds.</summary>
	public enum CacheTime
	{
		Min = 60
	}

	/// <summary>
	/// The base of the site's helpers: the ORM they work through and the site's system parameters.
	/// </summary>
	public class BaseHelper
	{
		static string siteRoot;

		/// <summary>The ORM the helper reads and writes through; HelperFactory sets it.</summary>
		public ObjectAssistant Assistant { get; set; }

		/// <summary>
		/// The folder of the running site (the web root). Unless set, the application's base
		/// folder, which is the web root under ASP.NET on any thread.
		/// </summary>
		public static string SiteRoot
		{
			get { return siteRoot ?? AppDomain.CurrentDomain.BaseDirectory; }
			set { siteRoot = value; }
		}

		/// <summary>The named system parameter of the running site (Config/site.config), or null.</summary>
		public string GetSystemParameter(string key)
		{
			return SiteConfigInfo.Current.GetParameter(key);
		}

		/// <summary>Puts a value into the request's cache for the given time.</summary>
		protected void CacherCache(string key, HttpContext context, object value, CacheTime time)
		{
			context.Cache.Insert(key, value, null, DateTime.Now.AddSeconds((int)time), Cache.NoSlidingExpiration);
		}
	}
}
