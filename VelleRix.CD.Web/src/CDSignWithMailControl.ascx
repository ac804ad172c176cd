<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSignWithMailControl" %>
<div class="<%=CssClass%>">
<asp:Panel ID="SigninPanel" runat="server">
<asp:Label ID="UserLabel" runat="server" /> <asp:TextBox ID="LoginNameTextBox" runat="server" />
<asp:Label ID="PasswordLabel" runat="server" /> <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" />
<asp:CheckBox ID="LoginMailCheckBox" runat="server" Text="进入邮箱" />
<asp:Button ID="LoginButton" runat="server" OnClick="LoginButton_Click" />
</asp:Panel>
<asp:Label ID="MessageLabel" runat="server" EnableViewState="false" />
<asp:Panel ID="SignoutPanel" runat="server">
<asp:Label ID="AccountLabel" runat="server" /> <asp:Label ID="ActionLabel" runat="server" />
<% if (LoginMailButton.Visible) { %><input type="hidden" name="<%=MailFormUser%>" value="<%=HttpUtility.HtmlAttributeEncode(user())%>" /><input type="hidden" name="<%=MailFormPassword%>" value="<%=HttpUtility.HtmlAttributeEncode(password())%>" /><% } %>
<asp:Button ID="LoginMailButton" runat="server" Text="邮箱" />
<asp:LinkButton ID="SignoutButton" runat="server" OnClick="SignoutButton_Click"><%=LogoutTitle%></asp:LinkButton>
</asp:Panel>
</div>
