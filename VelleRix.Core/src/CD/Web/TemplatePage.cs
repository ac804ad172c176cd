using System;
using System.IO;
using System.Web.UI;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>
	/// The page of every channel URL and the home page: it shows the template that the template groups name for
	/// the URL. A channel's URL ("/news/", "/news/&lt;search term&gt;.html") gets the channel's list template,
	/// an article's ("/news/&lt;GUIDToFormatString(id)&gt;.html") its detail template, the site's root the "[home]"
	/// template. An unknown URL goes to the error page.
	/// </summary>
	public class TemplatePage : BasePage
	{
		protected override bool NeedAnAccount
		{
			get { return false; }
		}

		protected override void OnPageCreate()
		{
			HelperFactory factory = (HelperFactory)Application[HelperFactory.ApplicationID];
			string channelID = factory.GetHelper<ChannelHelper>().GetChannelIDByUrl(Request.Path);
			string template;
			if (channelID != "")
				template = TemplateHelper.GetChannelTemplatePath(channelID, CDWebControl.ArticleIDOf(Request.Path) != "");
			else if (Request.Path.LastIndexOf('/') == 0)
				template = TemplateHelper.GetDefaultTemplatePath("[home]");
			else
			{
				Response.Redirect(ErrorPageUrl + "?t=no");
				return;
			}
			if (template == "" || !File.Exists(Server.MapPath(template)))
				throw new InvalidOperationException("No template is given for " + Request.Path + ".");
			Controls.Add(LoadControl(template));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Postbacks go back to the page's own URL, not to Default.aspx.
			if (Form != null)
				Form.Action = Request.RawUrl;
		}
	}
}
