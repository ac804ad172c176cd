<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStoreNavigationControl" %>
