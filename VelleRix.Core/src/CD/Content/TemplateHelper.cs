using System;
using System.IO;
using System.Web.Hosting;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Finds templates in the site's template groups (cgi-bin/templates/groups).</summary>
	[Helper("VelleRix.TemplateHelper")]
	public class TemplateHelper : BaseHelper
	{
		/// <summary>
		/// The virtual path of the template that the first group (by file name) holding the alias
		/// (e.g. "[error]") names for it; "" when no group does.
		/// </summary>
		public static string GetDefaultTemplatePath(string alias)
		{
			string templates = HostingEnvironment.MapPath("~/cgi-bin/templates")
				?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cgi-bin/templates");
			string groups = Path.Combine(templates, "groups");
			if (!Directory.Exists(groups))
				return "";
			string[] files = Directory.GetFiles(groups, "*.xml");
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
			{
				TemplateGroup group = new TemplateGroup();
				group.FromFile(groups, Path.GetFileName(file));
				foreach (TemplateGroup.Item item in group.Items)
					if (item.Alias == alias && item.Template != "")
						return "/cgi-bin/templates/" + item.Template;
			}
			return "";
		}
	}
}
