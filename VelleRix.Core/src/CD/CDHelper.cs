using System;
using System.IO;
using VelleRix.CD.Config;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>The site's settings: read by the controls, written by the site components.</summary>
	[Helper("VelleRix.CDHelper")]
	public class CDHelper : BaseHelper
	{
		static readonly CDHelper instance = new CDHelper();
		static readonly object writing = new object();

		/// <summary>A CDHelper for code that has no HelperFactory at hand.</summary>
		public static CDHelper Instance
		{
			get { return instance; }
		}

		/// <summary>The running site's settings.</summary>
		public SiteConfigInfo SiteConfig
		{
			get { return SiteConfigInfo.Current; }
		}

		/// <summary>The running site's settings, as the controls call them.</summary>
		public SiteConfigInfo Config
		{
			get { return SiteConfigInfo.Current; }
		}

		public string GetSiteID()
		{
			return SiteConfig.SiteID;
		}

		/// <summary>True when the password is the built-in Administrator's (the site setting AdminPassword).</summary>
		public bool AdminPasswordIsValid(string password)
		{
			return !string.IsNullOrEmpty(SiteConfig.AdminPassword) && SiteConfig.AdminPassword == AccountHelper.HashPassword(Helper.EmptyGUID, password);
		}

		/// <summary>True when the file's extension is one of the site's AttachmentTypes.</summary>
		public bool CanUploadAttachment(string fileName)
		{
			string ext = Path.GetExtension(fileName);
			if (ext == "")
				return false;
			foreach (string allowed in SiteConfig.AttachmentTypes.Split(','))
			{
				if (string.Equals(allowed.Trim(), ext, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>Sets a system parameter in the settings of the site at <paramref name="webPath"/>.</summary>
		public void UpdateSystemParameter(string name, string value, string webPath)
		{
			lock (writing)
			{
				SiteConfigInfo config = SiteConfigInfo.Read(webPath);
				config.SetParameter(name, value);
				config.Write(webPath);
			}
		}
	}
}
