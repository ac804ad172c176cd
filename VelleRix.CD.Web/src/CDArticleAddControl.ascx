<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDArticleAddControl" %>
<div class="<%= CssClass %>">
<vr:MessagePanel ID="Messages" runat="server" />
栏目：<asp:DropDownList ID="DDLChannel" runat="server" />
标题：<asp:TextBox ID="TxtTitle" runat="server" />
作者：<asp:TextBox ID="TxtAuthor" runat="server" />
<FCKeditorV2:FCKeditor ID="TxtContent" runat="server" />
<asp:RequiredFieldValidator ID="ContentValidator" runat="server" ValidationGroup="CDArticleAddControl" ControlToValidate="TxtContent" ErrorMessage="*" />
<asp:Button ID="SubmitBtn" runat="server" ValidationGroup="CDArticleAddControl" Text="提交文章" OnClick="SubmitBtn_Click" />
<div id="conbox" runat="server">
<asp:GridView ID="DataGridView" runat="server" AutoGenerateColumns="false" ShowHeader="false"><Columns><asp:TemplateField><ItemTemplate><%# Eval("ID") %> <%# Server.HtmlEncode((string)Eval("FileName")) %> <%# Eval("FileSize") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
附件：<asp:FileUpload ID="AttachmentFileUpload" runat="server" />
<input type="submit" id="AttachmentUpload" runat="server" value="上传附件" onserverclick="AttachmentUpload_ServerClick" />
<asp:TextBox ID="AttachmentIDTextBox" runat="server" />
<asp:Button ID="DeleteAttachmentButton" runat="server" Text="删除附件" OnClick="DeleteAttachmentButton_Click" />
</div>
</div>
