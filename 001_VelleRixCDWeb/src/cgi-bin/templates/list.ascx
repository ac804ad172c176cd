<%@ Control Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>栏目</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="Navigation" runat="server" ParentID="{00000000-0000-0000-0000-000000000000}" MainCssClass="top" />
</form>
</body>
</html>
