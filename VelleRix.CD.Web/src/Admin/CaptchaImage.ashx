<%@ WebHandler Language="C#" Class="VelleRix.CD.Web.Admin.CaptchaImage" %>
