<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODProductListControl" %>
<asp:DataList ID="ProductListDataList" runat="server" CssClass='<%# CssClass %>'><ItemTemplate><a href='<%# Eval("LinkUrl") %>'><%# Eval("Title") %></a> <span style='display:<%# Eval("ContentProduct") %>'><%# Eval("Description") %></span> <%# Eval("TimeNote") %> <%# GetCompanyName((string)Eval("AccountID")) %><%# GetCompanyAddress((string)Eval("AccountID")) %></ItemTemplate></asp:DataList>
<div id="PagerDiv" runat="server"><vr:Pager ID="PhotosPager" runat="server" OnFired="PhotosPager_Fired" /></div>
