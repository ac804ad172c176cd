<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODResourceValuesControl" %>
<div class="<%= CssClass %>">
<% if (ResourceImage != null && ResourceImage != "") { %><img src="<%= ResourceImage %>" alt="" /><% } %>
<div>栏目：<asp:Label ID="ChannelNameLabel" runat="server" /> 更新：<asp:Label ID="UpdateTimeLabel" runat="server" /> 点击：<asp:Label ID="CountLabel" runat="server" /> 下载次数：<asp:Label ID="NumberLabel" runat="server" /></div>
<ul><% foreach (string v in Values) if (v != null) { %><li><%= v %></li><% } %></ul>
<asp:HyperLink ID="ResourceHyperLink" runat="server" />
<div><%= Contents %></div>
</div>
