<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSESearchResultControl" %>
<asp:Repeater ID="rpResult" runat="server"><ItemTemplate><a href='<%# Eval("ArticleUrl") %>'><%# Eval("ArticleTitle") %></a></ItemTemplate></asp:Repeater>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" />
