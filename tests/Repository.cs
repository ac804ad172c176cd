using System;
using System.IO;

namespace VelleRix.Tests
{
	/// <summary>The repository the tests run from, and the site's data sources set up in a test's own folder.</summary>
	public static class Repository
	{
		/// <summary>The repository's root, found upwards from the test program's folder.</summary>
		public static readonly string Root = Find ();

		static string Find ()
		{
			DirectoryInfo d = new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists (System.IO.Path.Combine (d.FullName, "VelleRix.CD.Web")))
				d = d.Parent;
			return d.FullName;
		}

		/// <summary>The repository's file or folder at the relative path.</summary>
		public static string Path (string relative)
		{
			return System.IO.Path.Combine (Root, relative);
		}

		/// <summary>
		/// Copies the site's data-source files of the names, each with its schema beside it, into site/App_Data/Xml,
		/// with "{$App}" standing for site; the ORM makes each database (site/App_Data/*.db) from the schemas when it
		/// is first opened. Returns the folder to load.
		/// </summary>
		public static string DataSources (string site, params string[] names)
		{
			string xml = System.IO.Path.Combine (site, "App_Data/Xml");
			Directory.CreateDirectory (xml);
			foreach (string name in names) {
				string from = Path ("VelleRix.CD.Web/src/App_Data/Xml/" + name);
				File.WriteAllText (System.IO.Path.Combine (xml, name + ".xml"), File.ReadAllText (from + ".xml").Replace ("{$App}", site));
				File.Copy (from + ".sql", System.IO.Path.Combine (xml, name + ".sql"));
			}
			return xml;
		}
	}
}
