<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDSignWithMailControl" Src="~/CDSignWithMailControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" UserTitle="帐号" PasswordTitle="密码" SubmitTitle="登录" LogoutTitle="退出" AdminTitle="管理" PostBackUrl="/webmail/" MailFormUser="user" MailFormPassword="password" />
</form>
</body>
</html>
