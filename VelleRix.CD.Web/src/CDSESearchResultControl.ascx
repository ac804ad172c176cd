<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSESearchResultControl" %>
<div class="<%= CssClass %>">
<asp:Repeater ID="rpResult" runat="server"><ItemTemplate><div><a href='<%# Eval("ArticleUrl") %>'><%# Eval("ArticleTitle") %></a> <%# Eval("ArticleContent") %></div></ItemTemplate></asp:Repeater>
<div id="PagerDiv" runat="server"><vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" /></div>
</div>
