<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDArticleViewControl" Src="~/CDArticleViewControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文章</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDArticleViewControl ID="CDArticleViewControl" runat="server" MainCssClass="plain" ShowDate="-1" DateFormat="yyyy-MM-dd" ShowAuthor="-1" ShowSource="-1" ShowSubmiter="-1" AttachmentNum="10" AttachmentViewStyle="{0} ({1} 字节)" AutoNextTitle="-1" />
</form>
</body>
</html>
