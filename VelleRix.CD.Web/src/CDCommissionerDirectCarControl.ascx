<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDCommissionerDirectCarControl" %>
<asp:Panel ID="ListOnePanel" runat="server"><asp:HyperLink ID="DeleteHyperLink" runat="server" /><asp:Image ID="DeleteImage" runat="server" Visible="false" /><asp:HyperLink ID="StartHyperLink" runat="server" /><asp:Image ID="StartImage" runat="server" Visible="false" /></asp:Panel>
<asp:Panel ID="ListTwoPanel" runat="server">
<asp:GridView ID="DataGridView" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkItem" runat="server" /><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><input type="radio" name="AdvicePick" onclick="document.getElementById('<%# TypeText.ClientID %>').value='<%# Eval("ID") %>'" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="编号"><ItemTemplate><%# Eval("SN") %></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="标题"><ItemTemplate><%# Eval("Title") %></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<vr:Pager ID="Pager" runat="server" PageSize="10" OnFired="Pager_Fired" />
</asp:Panel>
<asp:Panel ID="MessagePanel" runat="server" Visible="false"><asp:Image ID="WarningImage" runat="server" Visible="false" /><asp:Label ID="MessageLabel" runat="server" /></asp:Panel>
<input type="text" id="TypeText" runat="server" />
<asp:Button ID="DeleteBtn" runat="server" Text="删除" OnClick="DeleteBtn_Click" />
<asp:Button ID="StartButton" runat="server" Text="撰写新建议" OnClick="StartButton_Click" />
<asp:Button ID="BrowseButton" runat="server" Text="浏览" OnClick="BrowseButton_Click" />
<asp:Button ID="EditButton" runat="server" Text="修改" OnClick="EditButton_Click" />
