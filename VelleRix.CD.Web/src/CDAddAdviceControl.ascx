<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDAddAdviceControl" %>
<div class="<%=CssClass%>">
<asp:Label ID="InvalidMsgLabel" runat="server" />
<div id="FormTable" runat="server">
<cm:ContentModelControl ID="AdviceContentModelControl" runat="server" AppMode="Add" />
<div style="display:<%=SelectValidate%>">验证码 <asp:TextBox ID="ValidateTextBox" runat="server" /> <img id="Img" runat="server" src="~/Admin/CaptchaImage.ashx" alt="验证码" /></div>
<asp:Button ID="SaveButton" runat="server" Text="提交" OnClick="SaveButton_Click" />
</div>
<div>编号：<asp:Label ID="SNLabel" runat="server" /></div>
<asp:CheckBox ID="IsShowCheckBox" runat="server" Text="不公开" Visible="false" />
<div>查询密码 <asp:TextBox ID="PassWordTextBox" runat="server" /> <asp:Button ID="PassWordButton" runat="server" Text="设置查询密码" OnClick="PassWordButton_Click" /></div>
</div>
