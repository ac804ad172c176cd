<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODChannelStatisticsControl" %>
<asp:Panel ID="AddControl" runat="server"></asp:Panel>
