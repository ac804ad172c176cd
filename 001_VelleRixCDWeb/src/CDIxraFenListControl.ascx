<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDIxraFenListControl" %>
<cd:ProvinceCityCascade ID="SelectProvinceCity" runat="server" />
<asp:Repeater ID="RepeaterList" runat="server"><ItemTemplate><a href='<%# Eval("ID") %>'><%# Eval("Title") %></a></ItemTemplate></asp:Repeater>
<cd:URLPager ID="ArticleUPager" runat="server" />
<asp:Button ID="DownButton" runat="server" Text="查询" OnClick="SelectProvinceCity_TextChanged" />
<asp:TextBox ID="ProvinceTextBox" runat="server" />
<asp:TextBox ID="CityTextBox" runat="server" />
