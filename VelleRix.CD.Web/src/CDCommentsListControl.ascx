<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDCommentsListControl" %>
<div class="<%= CssClass %>">
<h2><asp:Label ID="titleLabel" runat="server" /></h2>
<asp:Label ID="CommentsList_lb" runat="server" />
<asp:Label ID="CommentsCount_lb" runat="server" />
<asp:GridView ID="CommentsList_Gv" runat="server" AutoGenerateColumns="false" ShowHeader="false"><Columns><asp:TemplateField><ItemTemplate><%# Eval("Author") %>：<%# Eval("Content") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" />
姓名：<asp:TextBox ID="Name_txt" runat="server" />
<asp:CheckBox ID="name_check" runat="server" Text="匿名" OnCheckedChanged="name_check_CheckedChanged" AutoPostBack="true" />
<asp:TextBox ID="ContentTxt" runat="server" TextMode="MultiLine" />
<asp:Button ID="SaveCommentBtn" runat="server" Text="发表评论" OnClick="SaveCommentBtn_Click" />
<asp:Label ID="Msglbl" runat="server" />
</div>
