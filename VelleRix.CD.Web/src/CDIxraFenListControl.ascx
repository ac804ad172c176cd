<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDIxraFenListControl" %>
<div class="<%= CssClass %>">
<cd:ProvinceCityCascade ID="SelectProvinceCity" runat="server" ProvinceTextBoxID="ProvinceTextBox" CityTextBoxID="CityTextBox" />
省：<asp:TextBox ID="ProvinceTextBox" runat="server" /> 市：<asp:TextBox ID="CityTextBox" runat="server" />
<asp:Button ID="DownButton" runat="server" Text="查询" OnClick="SelectProvinceCity_TextChanged" />
<asp:Repeater ID="RepeaterList" runat="server"><ItemTemplate><div><a href='<%# Eval("ID") %>'><%# Eval("Title") %></a> <%# ((System.Data.DataRowView)Container.DataItem).Row.Table.Columns.Contains("Province") ? Eval("Province") + " " + Eval("City") : "" %></div></ItemTemplate></asp:Repeater>
<cd:URLPager ID="ArticleUPager" runat="server" />
</div>
