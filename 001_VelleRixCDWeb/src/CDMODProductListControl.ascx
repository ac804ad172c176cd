<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODProductListControl" %>
<asp:DataList ID="ProductListDataList" runat="server"><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" />
