<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDSpecialTopicControl" %>
<%= BuildSpecialPhotoString() %>
