<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDPhotoMarqueeControl" %>
<%= string.Format(LayerFormatString, BuildPhotoMarqueeString()) %>
