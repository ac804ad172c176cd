<%@ Control Language="C#" Inherits="VelleRix.CD.Web.cgi_bin.templates.controls.CDMODResumeListControl" %>
<asp:DataList ID="ResumeDataList" runat="server" CssClass='<%# CssClass %>'><ItemTemplate><a href='<%# Eval("FullUrl") %>'><%# Eval("Name") %></a> <%# Eval("Sex") %> <%# Eval("Age") %> <%# Eval("JobAim") %> <%# Eval("CreateTime", "{0:yyyy-MM-dd}") %></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="HRPersonLeaguerPager" runat="server" OnFired="ArticlesPager_Fired" /></div>
