<%-- Stands in for the ID centre's SOAP endpoint: the service class is IDCentre.IDService (bin/IDCentre.dll). --%>
<%@ WebService Language="C#" Class="IDCentre.IDService, IDCentre" %>
