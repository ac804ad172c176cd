<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="VelleRix.VideoUtil" %>
<script runat="server">
	// Takes an uploaded video, converts it to FLV (mencoder), takes a still of the FLV (ffmpeg) and
	// shows the still and the Flash player code. Settings: Config/Video.xml.
	protected void Convert_Click (object sender, EventArgs e)
	{
		if (VideoFile.PostedFile == null || VideoFile.PostedFile.ContentLength == 0)
			return;
		string source = Server.MapPath (ConfigHelper.GetXmlFileValue ("playfile")) + Path.DirectorySeparatorChar + UploadHelper.GetFileName (VideoFile.PostedFile.FileName);
		VideoFile.PostedFile.SaveAs (source);
		string flv = VideoHelper.ConvertVideoByMencoder (source);
		if (flv == "") {
			Message.Text = "视频转换失败";
			return;
		}
		string still = VideoHelper.CatchImageByFfmpeg (flv, 1);
		if (still != "")
			Still.ImageUrl = ConfigHelper.GetXmlFileValue ("imgfile") + "/" + Path.GetFileName (still);
		Still.Visible = still != "";
		Player.Text = FlaPlayerHelper.GetPlayerCode (Path.GetFileName (flv), 300, 400);
	}
</script>
<html>
<head><meta charset="utf-8" /><title>视频</title></head>
<body>
<form id="VideoForm" runat="server" enctype="multipart/form-data">
	<input type="file" id="VideoFile" runat="server" />
	<asp:Button id="Convert" runat="server" Text="转换" OnClick="Convert_Click" />
	<asp:Literal id="Message" runat="server" />
	<div><asp:Image id="Still" runat="server" Visible="false" /></div>
	<div><asp:Literal id="Player" runat="server" /></div>
</form>
</body>
</html>
