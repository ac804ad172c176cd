<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODADControl" %>
<script type="text/javascript" src="<%= JSPath %>"></script>
