<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDMODProductListControl" Src="~/CDMODProductListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDMODCompanyListControl" Src="~/CDMODCompanyListControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>行业</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDMODProductListControl ID="CDMODProductListControl" runat="server" MainCssClass="plain" PageSize="10" AllowPager="-1" ShowCompanyName="-1" ShowCompanyAddress="-1" />
  <site:CDMODCompanyListControl ID="CDMODCompanyListControl" runat="server" MainCssClass="plain" PageSize="10" BindParentID="{11111111-0000-0000-0000-000000000002}" />
</form>
</body>
</html>
