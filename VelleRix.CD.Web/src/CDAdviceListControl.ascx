<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDAdviceListControl" %>
<div class="<%=CssClass%>">
<asp:Literal ID="StateLiteral" runat="server" />
<div>编号 <asp:TextBox ID="SearchSNTextBox" runat="server" /> 标题 <asp:TextBox ID="SearchTitleTextBox" runat="server" />
<input type="submit" id="QueryButton" runat="server" value="查询" OnServerClick="QueryButton_ServerClick" /></div>
<asp:GridView ID="AdviceListGridView" runat="server" AutoGenerateColumns="false"><Columns>
<asp:TemplateField HeaderText="编号"><ItemTemplate><%# Eval("SN") %></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="标题"><ItemTemplate><a href='<%# Eval("AdviceUrl") %>'><%# Server.HtmlEncode((string)Eval("Title")) %></a></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="处理历程"><ItemTemplate><%# Binding((string)Eval("ID")) %></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<div id="pwdDiv" runat="server" style="display:none"><asp:Label ID="SNLabel" runat="server" />查询密码 <asp:TextBox ID="PwdTextBox" runat="server" TextMode="Password" />
<asp:Label ID="ErrorLable" runat="server" />
<asp:Button ID="SubButton" runat="server" Text="确定" OnClick="SubButton_Click" /></div>
<div id="PagerDiv" runat="server"><vr:Pager ID="AdvicePager" runat="server" OnFired="AdvicePager_Fired" /></div>
</div>
