<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODProductListByCompanyControl" %>
<asp:DataList ID="ProductListDataList" runat="server" CssClass='<%# CssClass %>'><ItemTemplate><a href='<%# Eval("LinkUrl") %><%# Eval("FullUrl") %>'><%# Eval("Title") %></a> <%# Eval("Description") %></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" /></div>
