<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODRecruitingListControl" %>
<asp:DataList ID="RecruitingDataList" runat="server" CssClass='<%# CssClass %>'><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("JobName") %></a> <%# Eval("JobAddress") %> <%# Eval("TimeNote") %></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="RecruitingPager" runat="server" OnFired="RecruitingPager_Fired" /></div>
<%= BuildRecruitingMarqueeString() %>
