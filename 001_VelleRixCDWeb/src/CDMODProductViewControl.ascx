<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODProductViewControl" %>
<img id="ProductImage" runat="server" alt="" />
<div id="ProductNameDiv" runat="server"></div>
<asp:Label ID="ProductName" runat="server" />
<table id="ProductDateTable" runat="server"><tr><td></td></tr></table>
<asp:Label ID="ProductDateLabel" runat="server" />
<table id="ProductTypeAndName" runat="server"><tr><td></td></tr></table>
<asp:Label ID="ProductTypes" runat="server" />
<asp:Label ID="ProductNames" runat="server" />
<div id="Div1" runat="server"></div>
<table id="ProductDateAndCompany" runat="server"><tr><td></td></tr></table>
<asp:Label ID="CompanyAdress" runat="server" />
<asp:Label ID="ProductDate" runat="server" />
<asp:Label ID="ProductCompany" runat="server" />
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="PagerDiv" runat="server"></div>
<vr:Pager ID="Pager" runat="server" OnFired="Pager_Fired" />
<div id="Company1" runat="server"></div>
<asp:Label ID="CompanyNameLabel" runat="server" />
<asp:Label ID="CompanyAddressLabel" runat="server" />
<asp:Label ID="RelationLabel" runat="server" />
<asp:Label ID="TelLabel" runat="server" />
<asp:Label ID="FaxLabel" runat="server" />
<asp:HyperLink ID="HyperLink1" runat="server" />
<img id="CompanyImg" runat="server" alt="" />
<div id="Company2" runat="server"></div>
<asp:Label ID="CompanyName" runat="server" />
<asp:Label ID="CompanyAddress" runat="server" />
<asp:Label ID="Tel" runat="server" />
<asp:Label ID="Fax" runat="server" />
<asp:Label ID="Modle" runat="server" />
<asp:Label ID="Relation" runat="server" />
<asp:Label ID="PostCode" runat="server" />
<asp:HyperLink ID="HyperLink3" runat="server" />
<asp:Label ID="Email" runat="server" />
<asp:HyperLink ID="Adress" runat="server" />
