<%@ Page Language="C#" %>
<%@ Register TagPrefix="site" TagName="CDSESearchResultControl" Src="~/CDSESearchResultControl.ascx" %>
<%-- The site search: results of the search server (site system parameter Search.Url) for ?sekeyword=… --%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>站内搜索</title></head>
<body>
<form runat="server">
  <site:CDSESearchResultControl ID="CDSESearchResultControl" runat="server" MainCssClass="plain" PageSize="10" />
</form>
</body>
</html>
