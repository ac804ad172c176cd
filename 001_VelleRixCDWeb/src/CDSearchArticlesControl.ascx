<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSearchArticlesControl" %>
<asp:Label ID="MessageLabel" runat="server" />
<asp:GridView ID="ArticleListGridView" runat="server" AutoGenerateColumns="false" OnRowDataBound="ArticleListGridView_RowDataBound"><Columns><asp:TemplateField><ItemTemplate><%# Eval("Icon") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("TimeNote") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("Author") %></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("Source") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="ArticlesPager" runat="server" OnFired="ArticlesPager_Fired" />
