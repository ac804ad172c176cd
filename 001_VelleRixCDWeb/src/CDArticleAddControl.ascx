<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDArticleAddControl" %>
<vr:MessagePanel ID="Messages" runat="server" />
<asp:DropDownList ID="DDLChannel" runat="server" />
<asp:TextBox ID="TxtTitle" runat="server" />
<asp:TextBox ID="TxtAuthor" runat="server" />
<FCKeditorV2:FCKeditor ID="TxtContent" runat="server" />
<asp:RequiredFieldValidator ID="ContentValidator" runat="server" ControlToValidate="TxtContent" ErrorMessage="*" />
<div id="conbox" runat="server"></div>
<asp:GridView ID="DataGridView" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><%# Eval("FileName") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:FileUpload ID="AttachmentFileUpload" runat="server" />
<input type="submit" id="AttachmentUpload" runat="server" value="AttachmentUpload" OnServerClick="AttachmentUpload_ServerClick" />
<asp:Button ID="DeleteAttachmentButton" runat="server" Text="DeleteAttachmentButton" OnClick="DeleteAttachmentButton_Click" />
<asp:TextBox ID="AttachmentIDTextBox" runat="server" />
<asp:Button ID="SubmitBtn" runat="server" Text="SubmitBtn" OnClick="SubmitBtn_Click" />
