<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODSearchOneTypeControl" %>
<div class="<%= CssClass %>">
<asp:Label ID="SearcherNameLabel" runat="server" />
<asp:TextBox ID="SearcherTitleTextBox" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="搜索" OnClick="SaveButton_Click" />
</div>
