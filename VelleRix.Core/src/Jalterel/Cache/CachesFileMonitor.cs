using System;
using System.IO;

namespace Jalterel.Cache
{
	/// <summary>
	/// Drops cached entries that are older than the site's settings file, so that a change of
	/// the settings (Config/site.config) is seen at once.
	/// </summary>
	public static class CachesFileMonitor
	{
		/// <summary>Removes the entry and its flag when the settings file changed after it was stored.</summary>
		public static void CheckAndRemoveCache(string key, We7Cache cache)
		{
			string file = VelleRix.CD.Config.SiteConfigInfo.FileIn(VelleRix.CD.BaseHelper.SiteRoot);
			if (!File.Exists(file))
				return;
			DateTime changed = File.GetLastWriteTimeUtc(file);
			foreach (string k in new string[] { key, key + "flag" })
			{
				We7Cache.Entry e = cache.GetEntry(k);
				if (e != null && e.Stored < changed)
				{
					cache.RemoveObject(key);
					return;
				}
			}
		}
	}
}
