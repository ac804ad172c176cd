<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODSearchOneTypeControl" %>
<asp:Label ID="SearcherNameLabel" runat="server" />
<asp:TextBox ID="SearcherTitleTextBox" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="SaveButton" OnClick="SaveButton_Click" />
