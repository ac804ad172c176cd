<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODCompanyListControl" %>
<asp:DataList ID="DataGridView" runat="server" EnableViewState="false" CssClass='<%# CssClass %>'><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("CompanyName") %></a> <%# Eval("Address") %> <%# Eval("Remark") %></ItemTemplate></asp:DataList>
<vr:Pager ID="CompanyPager" runat="server" OnFired="Pager_Fired" />
