<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODVideoControl" %>
<div class="<%= CssClass %>"><%= VideoCode %></div>
