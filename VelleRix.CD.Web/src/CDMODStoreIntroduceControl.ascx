<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODStoreIntroduceControl" %>
<div class="<%= CssClass %>">
<img id="IntroduceImage" runat="server" alt="" />
<asp:Label ID="RemarkTextLable" runat="server" />
<div id="IntroduceMore" runat="server"><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl='<%# GetIntroduceUrl() %>' Text="更多" /></div>
<div id="ProductTable" runat="server"><table>
<tr><td>主营产品</td><td><asp:Label ID="ProductLabel" runat="server" /></td></tr>
<tr><td>所属行业</td><td><asp:Label ID="IndustryLabel" runat="server" /></td></tr>
<tr><td>企业类型</td><td><asp:Label ID="CompanyTypeLabel" runat="server" /></td></tr>
<tr><td>经营模式</td><td><asp:Label ID="CompanyPattemLabel" runat="server" /></td></tr>
<tr><td>注册资金</td><td><asp:Label ID="RegisterBankrollLable" runat="server" /></td></tr>
<tr><td>主要市场</td><td><asp:Label ID="MostlySiteLabel" runat="server" /></td></tr>
<tr><td>员工人数</td><td><asp:Label ID="EmployeeNumberLabel" runat="server" /></td></tr>
<tr><td>成立时间</td><td><asp:Label ID="CompanyFoundLabel" runat="server" /></td></tr>
<tr><td>法人代表</td><td><asp:Label ID="CompanyCorporationLabel" runat="server" /></td></tr>
<tr><td>营业执照</td><td><asp:Label ID="CompanyLicenceCardLabel" runat="server" /></td></tr>
<tr><td>地址</td><td><asp:Label ID="AddressLabel" runat="server" /></td></tr>
<tr><td>网址</td><td><asp:HyperLink ID="InternetLabel" runat="server" /></td></tr>
</table></div>
</div>
