<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDArticleViewControl" %>
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" />
<div id="AttributesDiv" runat="server"></div>
<div id="BtnBac" runat="server"></div>
<div id="BtnForward" runat="server"></div>
<div id="ToolDiv" runat="server" style="display:none"></div>
<input type="text" id="CountLabel" runat="server" value="0" style="display:none" />
<asp:LinkButton ID="AheadLinkButton" runat="server" Text="AheadLinkButton" OnClick="AheadLinkButton_Click" />
<asp:LinkButton ID="NextLinkButton" runat="server" Text="NextLinkButton" OnClick="NextLinkButton_Click" />
