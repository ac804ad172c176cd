<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODIndustryTypeCountControl" %>
<asp:Panel ID="AddControl" runat="server"></asp:Panel>
