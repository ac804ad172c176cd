<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDUpdateCommissionerDirectCarControl" %>
<div id="EditTable" runat="server" style="display:none">
<div>标题 <asp:TextBox ID="TitleTextBox" runat="server" /><asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ValidationGroup="CDUpdateCommissionerDirectCarControl" ControlToValidate="TitleTextBox" ErrorMessage="*" /></div>
<div>描述 <asp:TextBox ID="DescriptionTextBox" runat="server" /></div>
<div>界别 <asp:TextBox ID="CirclesLeave" runat="server" /> 党派 <asp:TextBox ID="Parties" runat="server" /></div>
<div>地址 <asp:TextBox ID="Address" runat="server" /> 邮编 <asp:TextBox ID="PosCode" runat="server" /> 电话 <asp:TextBox ID="Phone" runat="server" /></div>
<div><asp:TextBox ID="TextBox1" runat="server" /> <asp:TextBox ID="TextBox2" runat="server" /> <asp:TextBox ID="TextBox3" runat="server" /> <asp:TextBox ID="TextBox4" runat="server" /></div>
<div>内容 <FCKeditorV2:FCKeditor ID="TxtContent" runat="server" /><asp:RequiredFieldValidator ID="ContentValidator" runat="server" ValidationGroup="CDUpdateCommissionerDirectCarControl" ControlToValidate="TxtContent" ErrorMessage="*" /></div>
<asp:Button ID="SaveButton" runat="server" ValidationGroup="CDUpdateCommissionerDirectCarControl" Text="保存" OnClick="SaveButton_Click" />
<asp:HyperLink ID="StartHyperLink" runat="server" Visible="false" />
</div>
<div id="LookTable" runat="server" style="display:none">
<asp:Label ID="Label5" runat="server" /><asp:Label ID="Label6" runat="server" /><asp:Label ID="Label7" runat="server" /><asp:Label ID="Label8" runat="server" /><asp:Label ID="AreaClient" runat="server" />
<div>标题 <asp:Label ID="ShowTitle" runat="server" /></div>
<div><asp:Label ID="ShowDes" runat="server" /><asp:Label ID="ShowUrl" runat="server" /><asp:Label ID="ShowNumber" runat="server" /><asp:Label ID="ShowCreate" runat="server" /><asp:Label ID="ShowUpdate" runat="server" /></div>
<div>时间 <asp:Label ID="ShowOver" runat="server" /></div>
<div>内容 <FCKeditorV2:FCKeditor ID="ShowEditor" runat="server" /></div>
</div>
<asp:Panel ID="MessagePanel" runat="server" Visible="false"><asp:Image ID="WarningImage" runat="server" Visible="false" /><asp:Label ID="MessageLabel" runat="server" /></asp:Panel>
