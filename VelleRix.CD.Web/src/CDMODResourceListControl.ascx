<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODResourceListControl" %>
<div class="<%= CssClass %>">
<asp:DataList ID="ResourceListDataList" runat="server"><ItemTemplate><a href='<%# Eval("LinkresourceUrl") %>'><%# Eval("Title") %></a> <%# Eval("TimeNotes") %> 类别：<%# Eval("SoftType") %> 授权：<%# Eval("AuthorizationType") %> 大小：<%# Eval("SizeSoft") %> 等级：<%# Eval("SelectLevel") %></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="ArticlesPager" runat="server" OnFired="ArticlesPager_Fired" /></div>
</div>
