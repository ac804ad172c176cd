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
			Assistant.LoadDataSource (Repository.DataSources (folder.Path, Sources));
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
	}
}
