using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Thinkment.Data;
using VelleRix.CD.Config;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>
	/// The web site's application (Global.asax). On start it loads the data sources in App_Data/Xml, with
	/// the "VelleRix.CD" database taken from Config/db.config, and keeps the HelperFactory in
	/// Application[HelperFactory.ApplicationID]. Requests for channel folders ("/news/") and ".html" pages
	/// that are no files are served by the template page Default.aspx, under their own URL.
	/// </summary>
	public class SiteApplication : HttpApplication
	{
		/// <summary>The template page (TemplatePage).</summary>
		const string TemplatePageUrl = "~/Default.aspx";

		protected void Application_Start(object sender, EventArgs e)
		{
			string root = HttpRuntime.AppDomainAppPath.TrimEnd('/', '\\');
			BaseConfigInfo config = BaseConfigs.Deserialize(Path.Combine(root, "Config/db.config"));
			ObjectAssistant assistant = new ObjectAssistant();
			assistant.LoadDBConnectionString(config.DBConnectionString.Replace("{$App}", root), config.DBDriver);
			assistant.LoadDataSource(Path.Combine(root, "App_Data/Xml"), "VelleRix.CD");
			Application[HelperFactory.ApplicationID] = new HelperFactory(assistant);
		}

		public override void Init()
		{
			base.Init();
			PostResolveRequestCache += MapTemplatePage;
		}

		void MapTemplatePage(object sender, EventArgs e)
		{
			string path = Request.Path;
			if ((path.EndsWith("/") || path.EndsWith(".html", StringComparison.OrdinalIgnoreCase)) && !File.Exists(Request.PhysicalPath))
				Context.RemapHandler(PageParser.GetCompiledPageInstance(TemplatePageUrl, Server.MapPath(TemplatePageUrl), Context));
		}
	}
}
