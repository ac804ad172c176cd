<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDCommissionerDirectCarControl" %>
<asp:Panel ID="ListOnePanel" runat="server"></asp:Panel>
<asp:HyperLink ID="DeleteHyperLink" runat="server" />
<asp:Image ID="DeleteImage" runat="server" />
<asp:HyperLink ID="StartHyperLink" runat="server" />
<asp:Image ID="StartImage" runat="server" />
<asp:Panel ID="ListTwoPanel" runat="server"></asp:Panel>
<asp:GridView ID="DataGridView" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkItem" runat="server" /><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' Visible="false" /></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><%# Eval("Title") %></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" />
<asp:Panel ID="MessagePanel" runat="server"></asp:Panel>
<asp:Image ID="WarningImage" runat="server" />
<asp:Label ID="MessageLabel" runat="server" />
<asp:Button ID="DeleteBtn" runat="server" Text="DeleteBtn" OnClick="DeleteBtn_Click" />
<asp:Button ID="StartButton" runat="server" Text="StartButton" OnClick="StartButton_Click" />
<asp:Button ID="BrowseButton" runat="server" Text="BrowseButton" OnClick="BrowseButton_Click" />
<asp:Button ID="EditButton" runat="server" Text="EditButton" OnClick="EditButton_Click" />
<input type="text" id="TypeText" runat="server" />
