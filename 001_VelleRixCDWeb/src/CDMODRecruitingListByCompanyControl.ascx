<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODRecruitingListByCompanyControl" %>
<asp:DataList ID="RecruitingDataList" runat="server"><ItemTemplate><a href='<%# Eval("LinkCompany") %>'><%# Eval("CompanyName") %></a></ItemTemplate></asp:DataList>
