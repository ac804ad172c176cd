<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODUserSearchControl" %>
<div class="<%= CssClass %>">
<asp:TextBox ID="InfoTextBox" runat="server" />
<asp:DropDownList ID="InfoDropDownList" runat="server" />
<asp:Button ID="SearchButton" runat="server" Text="搜索信息" OnClick="SearchButton_Click" />
</div>
