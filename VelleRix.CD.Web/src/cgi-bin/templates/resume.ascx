<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDMODResumeDetailControl" Src="~/CDMODResumeDetailControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>简历</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDMODResumeDetailControl ID="CDMODResumeDetailControl" runat="server" MainCssClass="plain" />
</form>
</body>
</html>
