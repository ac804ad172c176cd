<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="Video" Src="~/CDMODVideoControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文章</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="Navigation" runat="server" ParentID="{00000000-0000-0000-0000-000000000000}" MainCssClass="top" />
  <site:Video ID="Video" runat="server" MainCssClass="video" />
</form>
</body>
</html>
