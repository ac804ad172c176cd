<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站访问报告</title></head>
<body>
  <h1>网站访问报告</h1>
  <p>对不起！你不能访问该页面。（<%= HttpUtility.HtmlEncode(Request["t"]) %> <%= HttpUtility.HtmlEncode(Request["id"]) %>）</p>
</body>
</html>
