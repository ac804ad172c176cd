<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSpecialTopicControl" %>
<table class="special_topic_<%= CssClass %>"><%= BuildSpecialPhotoString() %></table>
