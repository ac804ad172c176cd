using System;
using System.IO;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Ad zones: the scripts that show a page's ads, kept under _data/Ads in the web root.</summary>
	[Serializable]
	[Helper("VelleRix.AdHelper")]
	public class AdHelper : BaseHelper
	{
		/// <summary>
		/// The URL of the script of the zone tagged tag on the page (the request path with '/'
		/// replaced by '_'): _data/Ads/{siteID}/{pageName}_{tag}.js under appPath, or "" when the
		/// zone has no script.
		/// </summary>
		public string GetADZoneJSPath(string siteID, string pageName, string appPath, string tag)
		{
			string relative = "_data/Ads/" + siteID + "/" + pageName + "_" + tag + ".js";
			if (!File.Exists(Path.Combine(SiteRoot, relative)))
				return "";
			return (appPath ?? "").TrimEnd('/') + "/" + relative;
		}
	}
}
