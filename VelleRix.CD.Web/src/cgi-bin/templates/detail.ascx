<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDArticleViewControl" Src="~/CDArticleViewControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODProductViewControl" Src="~/CDMODProductViewControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODResourceValuesControl" Src="~/CDMODResourceValuesControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODVideoControl" Src="~/CDMODVideoControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODResumeDetailControl" Src="~/CDMODResumeDetailControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDCommentsListControl" Src="~/CDCommentsListControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>文章</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDArticleViewControl ID="CDArticleViewControl" runat="server" MainCssClass="plain" ShowDate="-1" DateFormat="yyyy-MM-dd" ShowAuthor="-1" ShowSource="-1" ShowSubmiter="-1" AttachmentNum="10" AttachmentViewStyle="{0} ({1} 字节)" />
  <site:CDMODProductViewControl ID="CDMODProductViewControl" runat="server" MainCssClass="plain" />
  <site:CDMODResourceValuesControl ID="CDMODResourceValuesControl" runat="server" MainCssClass="plain" />
  <site:CDMODVideoControl ID="CDMODVideoControl" runat="server" MainCssClass="plain" />
  <site:CDMODResumeDetailControl ID="CDMODResumeDetailControl" runat="server" MainCssClass="plain" />
  <site:CDCommentsListControl ID="CDCommentsListControl" runat="server" MainCssClass="plain" PageSize="10" />
</form>
</body>
</html>
