<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStoreIntroduceControl" %>
<img id="IntroduceImage" runat="server" alt="" />
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="IntroduceMore" runat="server"></div>
<asp:HyperLink ID="HyperLink1" runat="server" />
<div id="ProductTable" runat="server"></div>
<asp:Label ID="ProductLabel" runat="server" />
<asp:Label ID="IndustryLabel" runat="server" />
<asp:Label ID="CompanyTypeLabel" runat="server" />
<asp:Label ID="CompanyPattemLabel" runat="server" />
<asp:Label ID="RegisterBankrollLable" runat="server" />
<asp:Label ID="MostlySiteLabel" runat="server" />
<asp:Label ID="EmployeeNumberLabel" runat="server" />
<asp:Label ID="CompanyFoundLabel" runat="server" />
<asp:Label ID="CompanyCorporationLabel" runat="server" />
<asp:Label ID="CompanyLicenceCardLabel" runat="server" />
<asp:Label ID="AddressLabel" runat="server" />
<asp:HyperLink ID="InternetLabel" runat="server" />
