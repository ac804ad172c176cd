<%@ Page Language="C#" Inherits="VelleRix.CD.Web.ErrorReportor" %>
