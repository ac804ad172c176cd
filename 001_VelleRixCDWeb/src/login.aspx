<%@ Page Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDSignWithMailControl" Src="~/CDSignWithMailControl.ascx" %>
<%-- The sign-in page that the company registration sends a new member to. --%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登录</title></head>
<body>
<form runat="server">
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" UserTitle="帐号" PasswordTitle="密码" SubmitTitle="登录" LogoutTitle="退出" AdminTitle="管理" PostBackUrl="/webmail/" MailFormUser="user" MailFormPassword="password" />
</form>
</body>
</html>
