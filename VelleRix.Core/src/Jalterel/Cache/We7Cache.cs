using System;
using System.Runtime.Caching;
using System.Web;

namespace Jalterel.Cache
{
	/// <summary>
	/// The site's cache of computed views and query results. A value lives for Duration; a null
	/// result can be remembered through the flag entry key+"flag", so it is not fetched again
	/// while that flag lives. In a request, entries are kept per request URL, so each page keeps its own; a
	/// postback reads none of them, so the controls fetch their data afresh and store it again.
	/// </summary>
	public class We7Cache
	{
		/// <summary>
		/// The flag stored under key+"flag". The controls name "nothing stored yet, fetch" in
		/// several ways; all of them are 0, the value read when no flag is stored.
		/// </summary>
		public enum CacheFlag
		{
			None = 0,
			NullFlag = 0,
			ToDo = 0,
			Null = 0,
			NoNull = 0,
			Normal = 0,
			CacheState = 0,
			NormalObject = 0,
			Successful = 0,
			NoCache = 0,
			/// <summary>The fetch gave null, and that null is cached.</summary>
			NullStored = 1
		}

		/// <summary>A stored value with the time it was stored.</summary>
		internal class Entry
		{
			public object Value;
			public DateTime Stored;
		}

		static readonly We7Cache service = new We7Cache();

		readonly MemoryCache store = new MemoryCache("Jalterel.Cache");

		/// <summary>How long a stored value lives.</summary>
		internal TimeSpan Duration = TimeSpan.FromMinutes(10);

		/// <summary>The site's one cache service.</summary>
		public static We7Cache GetCacheService()
		{
			return service;
		}

		/// <summary>The value stored under the key, or null.</summary>
		public object RetrieveObject(string key)
		{
			HttpContext context = HttpContext.Current;
			if (context != null && context.Request.HttpMethod == "POST")
				return null;
			Entry e = GetEntry(key);
			return e != null ? e.Value : null;
		}

		/// <summary>The raw object stored under the key (for flag entries, the CacheFlag), or null.</summary>
		public object RetrieveOriginObject(string key)
		{
			return RetrieveObject(key);
		}

		/// <summary>
		/// Stores the value under the key. A null value is not stored; with
		/// <paramref name="flagNull"/> the flag key+"flag" is set to NullStored instead.
		/// </summary>
		public void AddObject(string key, object value, bool flagNull)
		{
			if (value != null)
				Put(key, value);
			else if (flagNull)
				Put(key + "flag", CacheFlag.NullStored);
		}

		/// <summary>Removes the value and its flag.</summary>
		internal void RemoveObject(string key)
		{
			store.Remove(UrlKey(key));
			store.Remove(UrlKey(key + "flag"));
		}

		internal Entry GetEntry(string key)
		{
			return store.Get(UrlKey(key)) as Entry;
		}

		/// <summary>The key under the current request's URL.</summary>
		static string UrlKey(string key)
		{
			HttpContext context = HttpContext.Current;
			return context == null ? key : context.Request.RawUrl + "|" + key;
		}

		void Put(string key, object value)
		{
			Entry e = new Entry { Value = value, Stored = DateTime.UtcNow };
			store.Set(UrlKey(key), e, DateTimeOffset.UtcNow.Add(Duration));
		}
	}
}
