<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDCommentsListControl" %>
<asp:Label ID="titleLabel" runat="server" />
<asp:Label ID="CommentsList_lb" runat="server" />
<asp:Label ID="CommentsCount_lb" runat="server" />
<asp:GridView ID="CommentsList_Gv" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><%# Eval("Author") %>：<%# Eval("Content") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" />
<asp:TextBox ID="Name_txt" runat="server" />
<asp:CheckBox ID="name_check" runat="server" OnCheckedChanged="name_check_CheckedChanged" AutoPostBack="true" />
<asp:TextBox ID="ContentTxt" runat="server" />
<asp:Button ID="SaveCommentBtn" runat="server" Text="SaveCommentBtn" OnClick="SaveCommentBtn_Click" />
<asp:Label ID="Msglbl" runat="server" />
