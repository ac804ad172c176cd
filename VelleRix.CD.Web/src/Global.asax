<%@ Application Inherits="VelleRix.CD.SiteApplication" %>
