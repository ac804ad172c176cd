<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODSwatchListControl" %>
<div class="<%= CssClass %>">
<asp:DataList ID="SwatchListDataList" runat="server"><ItemTemplate><%# Eval("Title") %> <%# Eval("CompanyName") %> <%# Eval("SelectLevel") %> <%# Eval("TimeNotes") %> <asp:LinkButton ID="LinkButton1" runat="server" Text="在线样本" OnClick="LinkButton1_Click" CommandArgument='<%# Eval("ID") %>' /> <asp:LinkButton ID="LinkButton2" runat="server" Text="下载" OnClick="LinkButton2_Click" CommandArgument='<%# Eval("ID") %>' /></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="ArticlesPager" runat="server" OnFired="ArticlesPager_Fired" /></div>
</div>
