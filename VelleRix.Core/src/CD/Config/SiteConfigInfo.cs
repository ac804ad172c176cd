using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VelleRix.CD.Config
{
	/// <summary>
	/// The site's settings (Config/site.config): who the site is, its single sign-on server, the
	/// switches the controls read, and the named system parameters.
	/// </summary>
	[Serializable]
	public class SiteConfigInfo
	{
		/// <summary>One named system parameter.</summary>
		public class Parameter
		{
			[XmlAttribute]
			public string Name { get; set; }

			[XmlAttribute]
			public string Value { get; set; }
		}

		public SiteConfigInfo()
		{
			EnableCache = "false";
			AttachmentTypes = "";
			MailPort = 25;
			Parameters = new List<Parameter>();
		}

		public string SiteID { get; set; }
		public string CompanyName { get; set; }
		/// <summary>The site's own URL, e.g. "http://localhost/".</summary>
		public string RootUrl { get; set; }

		public string SsoUrl { get; set; }
		public string SsoServername { get; set; }
		public string SsoUsername { get; set; }
		public string SsoPassword { get; set; }
		public string SsoDomain { get; set; }
		public string SsoWdID { get; set; }

		/// <summary>"true" turns the controls' cache on.</summary>
		public string EnableCache { get; set; }
		/// <summary>Whether new comments wait for review.</summary>
		public bool IsAuditComment { get; set; }
		/// <summary>The role a new company account gets.</summary>
		public string DefaultCompanyRole { get; set; }
		/// <summary>File extensions that may be uploaded as attachments, e.g. ".jpg,.doc,.zip".</summary>
		public string AttachmentTypes { get; set; }

		/// <summary>The built-in Administrator's password, hashed as AccountHelper hashes an account's (account ID EmptyGUID); empty refuses it.</summary>
		public string AdminPassword { get; set; }
		/// <summary>The SMTP server (host and port) that notices go through, their sender and the address they go to.</summary>
		public string MailServer { get; set; }
		public int MailPort { get; set; }
		public string MailFrom { get; set; }
		public string NotifyMail { get; set; }

		/// <summary>The system parameters by name (BaseHelper.GetSystemParameter).</summary>
		[XmlArrayItem("Parameter")]
		public List<Parameter> Parameters { get; set; }

		/// <summary>The value of the named system parameter, or null.</summary>
		internal string GetParameter(string name)
		{
			foreach (Parameter p in Parameters)
				if (p.Name == name)
					return p.Value;
			return null;
		}

		/// <summary>Sets the named system parameter, adding it when new.</summary>
		internal void SetParameter(string name, string value)
		{
			foreach (Parameter p in Parameters)
			{
				if (p.Name == name)
				{
					p.Value = value;
					return;
				}
			}
			Parameters.Add(new Parameter { Name = name, Value = value });
		}

		/// <summary>The settings file of the site at <paramref name="webPath"/>.</summary>
		internal static string FileIn(string webPath)
		{
			return Path.Combine(webPath, "Config", "site.config");
		}

		/// <summary>The settings of the site at <paramref name="webPath"/>; defaults when it has no settings file.</summary>
		internal static SiteConfigInfo Read(string webPath)
		{
			string file = FileIn(webPath);
			if (!File.Exists(file))
				return new SiteConfigInfo();
			using (Stream s = File.OpenRead(file))
				return (SiteConfigInfo)Serializer.Deserialize(s);
		}

		/// <summary>Writes these settings into the site at <paramref name="webPath"/>.</summary>
		internal void Write(string webPath)
		{
			string file = FileIn(webPath);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			using (Stream s = File.Create(file))
				Serializer.Serialize(s, this);
		}

		static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SiteConfigInfo));
		static readonly object sync = new object();
		static SiteConfigInfo current;
		static string currentFile;
		static DateTime currentTime;

		/// <summary>The running site's settings (BaseHelper.SiteRoot), read again when the file changes.</summary>
		internal static SiteConfigInfo Current
		{
			get
			{
				string file = FileIn(BaseHelper.SiteRoot);
				DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
				lock (sync)
				{
					if (current == null || file != currentFile || time != currentTime)
					{
						current = Read(BaseHelper.SiteRoot);
						currentFile = file;
						currentTime = time;
					}
					return current;
				}
			}
		}
	}
}
