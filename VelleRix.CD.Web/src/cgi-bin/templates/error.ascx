<%@ Control Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站访问报告</title></head>
<body>
  <web:CDErrorReportControl ID="ErrorReport" runat="server" MainClass="plain" />
</body>
</html>
