<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODADControl" %>
<% string js = JSPath; if (js != "") { %><script type="text/javascript" src="<%= js %>"></script><% } %>
