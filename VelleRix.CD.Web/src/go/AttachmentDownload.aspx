<%@ Page Language="C#" %>
<%-- The download of an article's attachment that CDArticleViewControl links to: ?id=<article ID>&fileName=<name>
     sends the file stored under the attachment's FilePath. --%>
<script runat="server">
	protected override void OnLoad(EventArgs e)
	{
		VelleRix.Utils.HelperFactory factory = (VelleRix.Utils.HelperFactory)Application[VelleRix.Utils.HelperFactory.ApplicationID];
		foreach (VelleRix.CD.Attachment a in factory.GetHelper<VelleRix.CD.AttachmentHelper>().GetAttachments(Request["id"] ?? ""))
		{
			if (a.FileName != Request["fileName"])
				continue;
			Response.ContentType = "application/octet-stream";
			Response.AddHeader("Content-Disposition", "attachment; filename=" + Server.UrlPathEncode(a.FileName));
			Response.TransmitFile(Server.MapPath(a.FilePath + "/" + a.FileName));
			Response.End();
		}
		Response.StatusCode = 404;
		Response.End();
	}
</script>
