<%@ Page Language="C#" %>
<%@ Import Namespace="VelleRix.UploadFile" %>
<script runat="server">
	// Each form posts its file with a new UploadID; HttpUploadModule keeps that upload's progress
	// and the script below polls Ajax/UploadFile.aspx for it.
	protected string UploadID = Guid.NewGuid ().ToString ();

	protected override void OnLoad (EventArgs e)
	{
		UploadForm.Action = "Upload.aspx?UploadID=" + UploadID;
		if (IsPostBack && UploadedFile.PostedFile != null) {
			Result.Text = Server.HtmlEncode (System.IO.Path.GetFileName (UploadedFile.PostedFile.FileName)) + ": " + UploadedFile.PostedFile.ContentLength + " bytes";
			HttpUploadModule.RegisterComplete (this);
		}
	}
</script>
<html>
<head><meta charset="utf-8" /><title>上传</title></head>
<body>
<script type="text/javascript" src="js/XmlHttpPool.js"></script>
<script type="text/javascript"><%= HttpUploadModule.RegisterUploadScript (UploadID, this) %></script>
<form id="UploadForm" runat="server" enctype="multipart/form-data" onsubmit="LoadProgressInfo()">
	<input type="file" id="UploadedFile" runat="server" />
	<asp:Button id="Send" runat="server" Text="上传" />
	<div style="width:300px;border:1px solid #999"><div id="progress" style="width:0;height:12px;background:#69c"></div></div>
	<div id="progressInfo"></div>
	<asp:Literal id="Result" runat="server" />
</form>
</body>
</html>
