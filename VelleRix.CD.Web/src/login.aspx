<%@ Page Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDSignWithMailControl" Src="~/CDSignWithMailControl.ascx" %>
<%-- The sign-in page that the company registration sends a new member to, and that the sign-in box
     CDLoginOutSiteControl posts its account to as "username" and "password". --%>
<script runat="server">
	// A posted account is signed in as the sign-in box's button does it, with its checks and messages.
	protected void Page_Load(object sender, EventArgs e)
	{
		if (Request.Form["username"] != null)
		{
			((TextBox)CDSignWithMailControl.FindControl("LoginNameTextBox")).Text = Request.Form["username"];
			((TextBox)CDSignWithMailControl.FindControl("PasswordTextBox")).Text = Request.Form["password"];
			CDSignWithMailControl.LoginButton_Click(this, EventArgs.Empty);
		}
	}
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登录</title></head>
<body>
<form runat="server">
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" UserTitle="帐号" PasswordTitle="密码" SubmitTitle="登录" LogoutTitle="退出" AdminTitle="管理" PostBackUrl="/webmail/" MailFormUser="user" MailFormPassword="password" />
</form>
</body>
</html>
