<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDAddAdviceControl" %>
<asp:Label ID="InvalidMsgLabel" runat="server" />
<div id="FormTable" runat="server"></div>
<cm:ContentModelControl ID="AdviceContentModelControl" runat="server" AppMode="Add" />
<asp:TextBox ID="ValidateTextBox" runat="server" />
<img id="Img" runat="server" alt="" />
<asp:Button ID="SaveButton" runat="server" Text="SaveButton" OnClick="SaveButton_Click" />
<asp:CheckBox ID="IsShowCheckBox" runat="server" />
<asp:Label ID="SNLabel" runat="server" />
<asp:TextBox ID="PassWordTextBox" runat="server" />
<asp:Button ID="PassWordButton" runat="server" Text="PassWordButton" OnClick="PassWordButton_Click" />
