<%@ Control Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDAddAdviceControl" Src="~/CDAddAdviceControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDAdviceListControl" Src="~/CDAdviceListControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDCommissionerDirectCarControl" Src="~/CDCommissionerDirectCarControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDUpdateCommissionerDirectCarControl" Src="~/CDUpdateCommissionerDirectCarControl.ascx" %>
<%@ Register TagPrefix="site" TagName="CDSignWithMailControl" Src="~/CDSignWithMailControl.ascx" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>留言反馈</title></head>
<body>
<form runat="server">
  <web:CDNavigationControl ID="CDNavigationControl" runat="server" MainCssClass="plain" ParentID="{00000000-0000-0000-0000-000000000000}" />
  <site:CDSignWithMailControl ID="CDSignWithMailControl" runat="server" MainCssClass="plain" UserTitle="帐号" PasswordTitle="密码" SubmitTitle="登录" LogoutTitle="退出" AdminTitle="管理" PostBackUrl="/webmail/" MailFormUser="user" MailFormPassword="password" />
  <site:CDAddAdviceControl ID="CDAddAdviceControl" runat="server" MainCssClass="plain" BindTypeID="{ad71ce00-0000-0000-0000-000000000001}" ISValidate="-1" />
  <site:CDAdviceListControl ID="CDAdviceListControl" runat="server" MainCssClass="plain" PageSize="10" BindColumnID="{ad71ce00-0000-0000-0000-000000000001}" />
  <site:CDCommissionerDirectCarControl ID="CDCommissionerDirectCarControl" runat="server" MainCssClass="plain" PublishColumnID="{ad71ce00-0000-0000-0000-000000000001}" />
  <site:CDUpdateCommissionerDirectCarControl ID="CDUpdateCommissionerDirectCarControl" runat="server" MainCssClass="plain" />
</form>
</body>
</html>
