<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODCompanyTypeControl" %>
<asp:Panel ID="AddControl" runat="server"></asp:Panel>
