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
			return FindTemplatePath(alias, false);
		}

		/// <summary>
		/// The virtual path of a channel's list template, or of its detail template (for an article's page):
		/// the channel's own item (alias = its ID) in the groups, else the "[channel]" item; "" when neither names one.
		/// </summary>
		public static string GetChannelTemplatePath(string channelID, bool detail)
		{
			string path = FindTemplatePath(channelID, detail);
			return path != "" ? path : FindTemplatePath("[channel]", detail);
		}

		static string FindTemplatePath(string alias, bool detail)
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
				{
					string template = detail ? item.DetailTemplate : item.Template;
					if (item.Alias == alias && template != "")
						return "/cgi-bin/templates/" + template;
				}
			}
			return "";
		}
	}
}
