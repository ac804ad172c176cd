<%@ Control Language="C#" Inherits="VelleRix.CD.Web.cgi_bin.templates.controls.CDRsstControl" %>
<asp:HyperLink ID="RssHyperLink" runat="server"><asp:Image ID="RssImage" runat="server" /></asp:HyperLink>
