<%@ WebService Language="C#" Class="VelleRix.CD.Web.IDClientWebService" %>
