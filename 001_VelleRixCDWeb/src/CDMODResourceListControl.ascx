<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODResourceListControl" %>
<asp:DataList ID="ResourceListDataList" runat="server"><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="ArticlesPager" runat="server" OnFired="ArticlesPager_Fired" />
