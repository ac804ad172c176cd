<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODCompanyListControl" %>
<asp:DataList ID="DataGridView" runat="server"><ItemTemplate><%# Eval("CompanyName") %></ItemTemplate></asp:DataList>
<vr:Pager ID="CompanyPager" runat="server" OnFired="Pager_Fired" />
