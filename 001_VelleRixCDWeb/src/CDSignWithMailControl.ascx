<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSignWithMailControl" %>
<asp:Panel ID="SigninPanel" runat="server"></asp:Panel>
<asp:Label ID="UserLabel" runat="server" />
<asp:TextBox ID="LoginNameTextBox" runat="server" />
<asp:Label ID="PasswordLabel" runat="server" />
<asp:TextBox ID="PasswordTextBox" runat="server" />
<asp:CheckBox ID="LoginMailCheckBox" runat="server" />
<asp:Button ID="LoginButton" runat="server" Text="LoginButton" OnClick="LoginButton_Click" />
<asp:Label ID="MessageLabel" runat="server" />
<asp:Panel ID="SignoutPanel" runat="server"></asp:Panel>
<asp:Label ID="AccountLabel" runat="server" />
<asp:Label ID="ActionLabel" runat="server" />
<asp:Button ID="LoginMailButton" runat="server" Text="LoginMailButton" />
<asp:LinkButton ID="SignoutButton" runat="server" Text="SignoutButton" OnClick="SignoutButton_Click" />
