<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODRecruitingListControl" %>
<asp:DataList ID="RecruitingDataList" runat="server"><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("JobName") %></a></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="RecruitingPager" runat="server" OnFired="RecruitingPager_Fired" />
<%= BuildRecruitingMarqueeString() %>
