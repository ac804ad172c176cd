<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDLoginOutSiteControl" %>
<asp:Label ID="UserLabel" runat="server" /> <input type="text" name="<%= UserName %>" />
<asp:Label ID="PasswordLabel" runat="server" /> <input type="password" name="<%= PasswordName %>" />
<asp:Button ID="SubmitButton" runat="server" Text="SubmitButton" />
