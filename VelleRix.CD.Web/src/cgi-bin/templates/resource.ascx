<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDMODResourceValuesControl" Src="~/CDMODResourceValuesControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>资源</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDMODResourceValuesControl ID="CDMODResourceValuesControl" runat="server" MainCssClass="plain" />
</form>
</body>
</html>
