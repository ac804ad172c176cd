<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODProductViewControl" %>
<div class="<%= CssClass %>">
<img id="ProductImage" runat="server" alt="" />
<div id="ProductNameDiv" runat="server"><asp:Label ID="ProductName" runat="server" /></div>
<table id="ProductDateTable" runat="server"><tr><td>发布时间：<asp:Label ID="ProductDateLabel" runat="server" /></td></tr></table>
<table id="ProductTypeAndName" runat="server"><tr><td><asp:Label ID="ProductTypes" runat="server" />：<asp:Label ID="ProductNames" runat="server" /></td></tr></table>
<div id="Div1" runat="server"></div>
<table id="ProductDateAndCompany" runat="server"><tr><td><asp:Label ID="CompanyAdress" runat="server" /> <asp:Label ID="ProductDate" runat="server" /> <asp:Label ID="ProductCompany" runat="server" /></td></tr></table>
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="PagerDiv" runat="server"><vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" /></div>
<div id="Company1" runat="server">公司：<asp:Label ID="CompanyNameLabel" runat="server" /> 地址：<asp:Label ID="CompanyAddressLabel" runat="server" /> 联系人：<asp:Label ID="RelationLabel" runat="server" /> 电话：<asp:Label ID="TelLabel" runat="server" /> 传真：<asp:Label ID="FaxLabel" runat="server" /> 网址：<asp:HyperLink ID="HyperLink1" runat="server" /> <img id="CompanyImg" runat="server" alt="" /></div>
<div id="Company2" runat="server">公司：<asp:Label ID="CompanyName" runat="server" /> 地区：<asp:Label ID="CompanyAddress" runat="server" /> 电话：<asp:Label ID="Tel" runat="server" /> 传真：<asp:Label ID="Fax" runat="server" /> 手机：<asp:Label ID="Modle" runat="server" /> 联系人：<asp:Label ID="Relation" runat="server" /> 邮编：<asp:Label ID="PostCode" runat="server" /> 网址：<asp:HyperLink ID="HyperLink3" runat="server" /> 电子邮件：<asp:Label ID="Email" runat="server" /> 地址：<asp:HyperLink ID="Adress" runat="server" /></div>
</div>
