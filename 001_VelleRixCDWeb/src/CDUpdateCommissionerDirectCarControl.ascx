<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDUpdateCommissionerDirectCarControl" %>
<div id="EditTable" runat="server"></div>
<asp:TextBox ID="TextBox1" runat="server" />
<asp:TextBox ID="TextBox2" runat="server" />
<asp:TextBox ID="TextBox3" runat="server" />
<asp:TextBox ID="TextBox4" runat="server" />
<asp:TextBox ID="TitleTextBox" runat="server" />
<asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ControlToValidate="TitleTextBox" ErrorMessage="*" />
<asp:TextBox ID="DescriptionTextBox" runat="server" />
<asp:TextBox ID="CirclesLeave" runat="server" />
<asp:TextBox ID="Parties" runat="server" />
<asp:TextBox ID="Address" runat="server" />
<asp:TextBox ID="PosCode" runat="server" />
<asp:TextBox ID="Phone" runat="server" />
<FCKeditorV2:FCKeditor ID="TxtContent" runat="server" />
<asp:RequiredFieldValidator ID="ContentValidator" runat="server" ControlToValidate="TxtContent" ErrorMessage="*" />
<asp:HyperLink ID="StartHyperLink" runat="server" />
<div id="LookTable" runat="server"></div>
<asp:Label ID="Label5" runat="server" />
<asp:Label ID="Label6" runat="server" />
<asp:Label ID="Label7" runat="server" />
<asp:Label ID="Label8" runat="server" />
<asp:Label ID="AreaClient" runat="server" />
<asp:Label ID="ShowTitle" runat="server" />
<asp:Label ID="ShowDes" runat="server" />
<asp:Label ID="ShowUrl" runat="server" />
<asp:Label ID="ShowNumber" runat="server" />
<asp:Label ID="ShowCreate" runat="server" />
<asp:Label ID="ShowUpdate" runat="server" />
<asp:Label ID="ShowOver" runat="server" />
<FCKeditorV2:FCKeditor ID="ShowEditor" runat="server" />
<asp:Panel ID="MessagePanel" runat="server"></asp:Panel>
<asp:Image ID="WarningImage" runat="server" />
<asp:Label ID="MessageLabel" runat="server" />
<asp:Button ID="SaveButton" runat="server" Text="SaveButton" OnClick="SaveButton_Click" />
