<%@ Page Language="C#" %>
<%@ Import Namespace="VelleRix.UploadFile" %>
<script runat="server">
	// Answers the upload page's poll (RegisterUploadScript's LoadProgressInfo) with the script that
	// moves its progress bar: the sizes while the upload runs, then complete or failed.
	protected override void OnLoad (EventArgs e)
	{
		Response.ContentType = "text/javascript";
		Response.Cache.SetCacheability (HttpCacheability.NoCache);
		Progress progress = HttpUploadModule.GetProgress (Application, Request.QueryString["UploadID"]);
		if (progress == null)
			return;
		if (progress.State == UploadState.Complete)
			Response.Write ("pb.UploadComplete();ClearTimer();");
		else if (progress.State == UploadState.Error)
			Response.Write ("pb.UploadError();ClearTimer();");
		else
			Response.Write ("pb.setSize(" + progress.ContentLength + "," + progress.ReadBytes + ");");
	}
</script>
