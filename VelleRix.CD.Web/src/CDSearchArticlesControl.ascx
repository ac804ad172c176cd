<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSearchArticlesControl" %>
<div class="<%= CssClass %>">
<asp:Label ID="MessageLabel" runat="server" />
<asp:GridView ID="ArticleListGridView" runat="server" AutoGenerateColumns="false" ShowHeader="false" OnRowDataBound="ArticleListGridView_RowDataBound"><Columns><asp:TemplateField><ItemTemplate><img src='<%# Eval("Icon") %>' alt="" /></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a> <%# Eval("FullChannelPath") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("TimeNote") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("Author") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("Source") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="PagerDiv" runat="server"><vr:Pager ID="ArticlesPager" runat="server" OnFired="ArticlesPager_Fired" /></div>
</div>
