<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODResourceValuesControl" %>
<asp:Label ID="UpdateTimeLabel" runat="server" />
<asp:Label ID="ChannelNameLabel" runat="server" />
<asp:Label ID="CountLabel" runat="server" />
<asp:HyperLink ID="ResourceHyperLink" runat="server" />
<asp:Label ID="NumberLabel" runat="server" />
