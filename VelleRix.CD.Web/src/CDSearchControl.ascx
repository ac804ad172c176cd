<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSearchControl" %>
<asp:TextBox ID="Header" runat="server" />
<asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><%# Eval("Title") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
