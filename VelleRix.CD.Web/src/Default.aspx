<%@ Page Language="C#" Inherits="VelleRix.CD.TemplatePage" %>
