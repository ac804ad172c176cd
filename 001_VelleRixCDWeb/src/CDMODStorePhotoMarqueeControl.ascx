<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStorePhotoMarqueeControl" %>
<%= string.Format(LayerFormatString, BuildPhotoMarqueeString()) %>
