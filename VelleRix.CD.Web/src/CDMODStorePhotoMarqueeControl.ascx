<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStorePhotoMarqueeControl" %>
<div class="<%= CssClass %>"><%= string.Format(LayerFormatString, BuildPhotoMarqueeString()) %></div>
