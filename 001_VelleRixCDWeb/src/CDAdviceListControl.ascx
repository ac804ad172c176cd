<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDAdviceListControl" %>
<asp:Literal ID="StateLiteral" runat="server" />
<asp:TextBox ID="SearchSNTextBox" runat="server" />
<asp:TextBox ID="SearchTitleTextBox" runat="server" />
<input type="button" id="QueryButton" runat="server" value="QueryButton" OnServerClick="QueryButton_ServerClick" />
<asp:GridView ID="AdviceListGridView" runat="server" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate><a href='<%# Eval("AdviceUrl") %>'><%# Eval("Title") %></a></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="pwdDiv" runat="server"></div>
<asp:Label ID="SNLabel" runat="server" />
<asp:TextBox ID="PwdTextBox" runat="server" />
<asp:Label ID="ErrorLable" runat="server" />
<asp:Button ID="SubButton" runat="server" Text="SubButton" OnClick="SubButton_Click" />
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="AdvicePager" runat="server" OnFired="AdvicePager_Fired" />
