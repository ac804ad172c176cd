using System;
using System.IO;
using System.Web;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.Utils;

namespace VelleRix.Tests.Modules
{
	/// <summary>
	/// A request of a site whose databases (CD.db and CompanyInfo.db in a temporary folder) are built
	/// from the site's data-source and schema files, with its HelperFactory in Application state.
	/// </summary>
	public sealed class ModuleSite : IDisposable
	{
		static readonly string[] Sources = { "VelleRix.CD.Content", "VelleRix.CD.People", "VelleRix.CD.Module.HR", "VelleRix.CD.Module.Product", "VelleRix.CD.Module.CompanyInfo" };

		readonly TempFolder folder = new TempFolder ();
		public readonly ObjectAssistant Assistant = new ObjectAssistant ();
		public readonly HelperFactory Factory;

		public ModuleSite ()
		{
			string appData = AppData ();
			foreach (string name in Sources)
				File.WriteAllText (folder.File (name + ".xml"), File.ReadAllText (Path.Combine (appData, "Xml/" + name + ".xml"))
					.Replace ("{$App}/App_Data", folder.Path));
			Assistant.LoadDataSource (folder.Path);
			foreach (string name in Sources)
				using (IConnection c = Assistant.GetDatabases () [name.EndsWith ("CompanyInfo") ? name : "VelleRix.CD"].CreateConnection ())
					c.Update (new SqlStatement (File.ReadAllText (Path.Combine (appData, "Xml/" + name + ".sql"))));
			Factory = new HelperFactory (Assistant);
			// What the web host gives the application's domain, which Page and the request's Cache read.
			AppDomain.CurrentDomain.SetData (".appPath", folder.Path + "/");
			AppDomain.CurrentDomain.SetData (".appVPath", "/");
			AppDomain.CurrentDomain.SetData (".hostingVirtualPath", "/");
			AppDomain.CurrentDomain.SetData (".hostingInstallDir", "/usr/lib/mono/4.5");
			HttpContext.Current = new HttpContext (new HttpRequest ("", "http://localhost/", ""), new HttpResponse (TextWriter.Null));
			HttpContext.Current.Application [HelperFactory.ApplicationID] = Factory;
		}

		public T Get<T> () where T : BaseHelper, new ()
		{
			return Factory.GetHelper<T> ();
		}

		public void Dispose ()
		{
			HttpContext.Current = null;
			folder.Dispose ();
		}

		static string AppData ()
		{
			DirectoryInfo d = new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists (Path.Combine (d.FullName, "001_VelleRixCDWeb")))
				d = d.Parent;
			return Path.Combine (d.FullName, "001_VelleRixCDWeb/src/App_Data");
		}
	}
}
