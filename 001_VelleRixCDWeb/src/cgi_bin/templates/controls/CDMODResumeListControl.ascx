<%@ Control Language="C#" Inherits="VelleRix.CD.Web.cgi_bin.templates.controls.CDMODResumeListControl" %>
<asp:DataList ID="ResumeDataList" runat="server"><ItemTemplate><a href='<%# Eval("FullUrl") %>'>简历</a></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="HRPersonLeaguerPager" runat="server" OnFired="ArticlesPager_Fired" />
