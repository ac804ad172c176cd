<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODUserSearchControl" %>
<asp:TextBox ID="InfoTextBox" runat="server" />
<asp:DropDownList ID="InfoDropDownList" runat="server" />
<asp:Button ID="SearchButton" runat="server" Text="SearchButton" OnClick="SearchButton_Click" />
