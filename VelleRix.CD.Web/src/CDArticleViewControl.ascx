<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDArticleViewControl" %>
<div class="<%= CssClass %>">
<h1><%= Title %></h1>
<div><%= SubTitle %> <%= CreateDate %> <%= Author %> <%= Source %> <%= Submiter %></div>
<div><%= Summary %></div>
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="PagerDiv" runat="server"><vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" /></div>
<div><%= AttachmentHtml %></div>
<div id="AttributesDiv" runat="server"></div>
<div id="BtnBac" runat="server"><asp:LinkButton ID="AheadLinkButton" runat="server" Text="上一篇" OnClick="AheadLinkButton_Click" /></div>
<div id="BtnForward" runat="server"><asp:LinkButton ID="NextLinkButton" runat="server" Text="下一篇" OnClick="NextLinkButton_Click" /></div>
<div id="ToolDiv" runat="server" style="display:none"><%= Tool %></div>
<input type="text" id="CountLabel" runat="server" value="0" style="display:none" />
</div>
