<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODCompanyInfoControl" %>
<div class="<%= CssClass %>">
<asp:Image ID="Image1" runat="server" Visible="false" />
<h3><asp:Label ID="PageTitleLabel" runat="server" Text="企业会员注册" /></h3>
<ol><li id="StepOneLi" runat="server">阅读协议</li><li id="StepTwoLi" runat="server">账户与公司</li><li id="StepThreeLi" runat="server">公司资料</li></ol>
<vr:MessagePanel ID="Messages" runat="server" />
<div id="PanelOne" runat="server">注册即表示同意本站会员协议。
<asp:HyperLink ID="ConfirmHyperLink" runat="server" NavigateUrl="#PanelTwo" Text="同意" /><asp:Image ID="ConfirmImage" runat="server" Visible="false" />
<asp:HyperLink ID="DissentHyperLink" runat="server" NavigateUrl="/" Text="不同意" /><asp:Image ID="DissentImage" runat="server" Visible="false" /></div>
<div id="PanelTwo" runat="server">
登录名 <asp:TextBox ID="NameTextBox" runat="server" /><asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="NameTextBox" ErrorMessage="*" /><br />
密码 <asp:TextBox ID="PassWordTextBox" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="PassWordRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="PassWordTextBox" ErrorMessage="*" /><br />
确认密码 <asp:TextBox ID="RepeatPassTextBox" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="PassWordTooRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="RepeatPassTextBox" ErrorMessage="*" /><asp:CompareValidator ID="PassWordTooCompareValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="RepeatPassTextBox" ControlToCompare="PassWordTextBox" ErrorMessage="两次密码不一致" /><br />
公司名称 <asp:TextBox ID="CompanyNameTextBox" runat="server" /><asp:RequiredFieldValidator ID="CompanyNameTextBoxRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="CompanyNameTextBox" ErrorMessage="*" /><br />
企业类型 <asp:DropDownList ID="TypeDropDownList" runat="server"><asp:ListItem>企业单位</asp:ListItem><asp:ListItem>个体经营</asp:ListItem><asp:ListItem>事业单位或社会团体</asp:ListItem></asp:DropDownList><asp:RequiredFieldValidator ID="TypeRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="TypeDropDownList" ErrorMessage="*" /><br />
所属行业 <asp:DropDownList ID="IndustryDropDownList" runat="server" /><br />
会员类别 <asp:DropDownList ID="DistinctionDropDownList" runat="server" />
<asp:ValidationSummary ID="ValidationSummaryTwo" runat="server" ValidationGroup="CDMODCompanyInfoControl" />
<asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="#PanelOne" Text="上一步" /><asp:Image ID="Image3" runat="server" Visible="false" />
<asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="#PanelThree" Text="下一步" /><asp:Image ID="Image4" runat="server" Visible="false" /></div>
<div id="PanelThree" runat="server">
成立时间 <input type="text" id="StartTimeText" runat="server" /><br />
营业执照 <asp:TextBox ID="CompanyLicenceCardTextBox" runat="server" /><br />
注册资金 <asp:TextBox ID="CompanyRegisterBankrollTextBox" runat="server" /><asp:RequiredFieldValidator ID="CompanyRegisterBankrollRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="CompanyRegisterBankrollTextBox" ErrorMessage="*" /><asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="CompanyRegisterBankrollTextBox" ValidationExpression="\d+(\.\d+)?" ErrorMessage="*" /><br />
法人代表 <asp:TextBox ID="CompanyCorporationTextBox" runat="server" /><br />
ISO认证 <asp:TextBox ID="ISOTextBox" runat="server" /><asp:ListBox ID="ISOListBox" runat="server" /><asp:TextBox ID="ISOListValue" runat="server" Visible="false" /><asp:TextBox ID="ISOListText" runat="server" Visible="false" /><br />
员工人数 <asp:DropDownList ID="CompanyEmployeeNumberDropDownList" runat="server"><asp:ListItem>1-50</asp:ListItem><asp:ListItem>51-200</asp:ListItem><asp:ListItem>201-1000</asp:ListItem><asp:ListItem>1000以上</asp:ListItem></asp:DropDownList><br />
地区 <cd:CascadeControl ID="AddressCascadeControl" runat="server" /><br />
地址 <asp:TextBox ID="AddressTextBox" runat="server" /><asp:RequiredFieldValidator ID="AddressRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="AddressTextBox" ErrorMessage="*" /><br />
邮编 <asp:TextBox ID="PostCordTextBox" runat="server" /><asp:RegularExpressionValidator ID="PostcodeRegularExpressionValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="PostCordTextBox" ValidationExpression="\d{6}" ErrorMessage="*" /><br />
网址 <asp:TextBox ID="InternetTextBox" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="InternetTextBox" ValidationExpression="https?://\S+" ErrorMessage="*" /><br />
经营模式 <asp:CheckBoxList ID="PattemCheckBoxList" runat="server" RepeatLayout="Flow"><asp:ListItem>生产型</asp:ListItem><asp:ListItem>贸易型</asp:ListItem><asp:ListItem>服务型</asp:ListItem></asp:CheckBoxList><br />
主要市场 <asp:TextBox ID="MostlySiteTextBox" runat="server" /><asp:RequiredFieldValidator ID="MostlySiteRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="MostlySiteTextBox" ErrorMessage="*" /><br />
主营产品 <asp:TextBox ID="TextBox1" runat="server" /><asp:TextBox ID="TextBox2" runat="server" /><asp:TextBox ID="TextBox3" runat="server" /><asp:TextBox ID="TextBox4" runat="server" /><asp:TextBox ID="TextBox5" runat="server" /><br />
<asp:TextBox ID="TextBox6" runat="server" /><asp:TextBox ID="TextBox7" runat="server" /><asp:TextBox ID="TextBox8" runat="server" /><asp:TextBox ID="TextBox9" runat="server" /><asp:TextBox ID="TextBox10" runat="server" /><br />
<asp:TextBox ID="TextBox11" runat="server" /><asp:TextBox ID="TextBox12" runat="server" /><asp:TextBox ID="TextBox13" runat="server" /><asp:TextBox ID="TextBox14" runat="server" /><asp:TextBox ID="TextBox15" runat="server" /><br />
公司标志 <asp:FileUpload ID="CompanyIconFileUpload" runat="server" /><br />
公司简介 <asp:TextBox ID="RemarkTextBox" runat="server" TextMode="MultiLine" />
<asp:ValidationSummary ID="ValidationSummaryThree" runat="server" ValidationGroup="CDMODCompanyInfoControl" />
<asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="#PanelTwo" Text="上一步" /><asp:Image ID="Image5" runat="server" Visible="false" />
<asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="#PanelFour" Text="下一步" /><asp:Image ID="Image6" runat="server" Visible="false" /></div>
<div id="PanelFour" runat="server">
联系人 <asp:TextBox ID="TrueNameTextBox" runat="server" /><asp:RequiredFieldValidator ID="TrueNameRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="TrueNameTextBox" ErrorMessage="*" />
<asp:RadioButtonList ID="SexRadioButtonList" runat="server" RepeatLayout="Flow"><asp:ListItem Selected="True">先生</asp:ListItem><asp:ListItem>女士</asp:ListItem></asp:RadioButtonList><br />
部门 <asp:TextBox ID="DepartmentTextBox" runat="server" /><br />
职位 <asp:TextBox ID="PostTextBox" runat="server" /><asp:RequiredFieldValidator ID="PostRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="PostTextBox" ErrorMessage="*" /><br />
电话 <asp:TextBox ID="CompanyTelCountryTextBox" runat="server" Text="86" />-<asp:TextBox ID="CompanyTelCityTextBox" runat="server" />-<asp:TextBox ID="CompanyTelTextBox" runat="server" /><asp:RequiredFieldValidator ID="TelRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="CompanyTelTextBox" ErrorMessage="*" /><br />
传真 <asp:TextBox ID="CompanyFaxCountryTextBox" runat="server" Text="86" />-<asp:TextBox ID="CompanyFaxCityTextBox" runat="server" />-<asp:TextBox ID="CompanyFaxTextBox" runat="server" /><br />
手机 <asp:TextBox ID="PhoneTextBox" runat="server" /><br />
电子邮件 <asp:TextBox ID="EmailTextBox" runat="server" /><asp:RegularExpressionValidator ID="EmailRegularExpressionValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="EmailTextBox" ValidationExpression="\S+@\S+\.\S+" ErrorMessage="*" /><br />
验证码 <asp:TextBox ID="ValidateTextBox" runat="server" /><img id="Img1" runat="server" src="/Admin/CaptchaImage.ashx" alt="验证码" /><asp:RequiredFieldValidator ID="ValidateRequiredFieldValidator" runat="server" ValidationGroup="CDMODCompanyInfoControl" ControlToValidate="ValidateTextBox" ErrorMessage="*" />
<asp:ValidationSummary ID="ValidationSummaryFour" runat="server" ValidationGroup="CDMODCompanyInfoControl" />
<asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="#PanelThree" Text="上一步" /><asp:Image ID="Image7" runat="server" Visible="false" />
<asp:Button ID="RegisterButton" runat="server" ValidationGroup="CDMODCompanyInfoControl" Text="注册" OnClick="RegisterButton_Click" /></div>
<div id="PanelFive" runat="server"><asp:HyperLink ID="RegisterHyperLink" runat="server" NavigateUrl="/login.aspx" Text="登录" /><asp:Image ID="Image2" runat="server" Visible="false" /></div>
<asp:Button ID="GroupStepTwoButton" runat="server" Text="GroupStepTwoButton" Visible="false" />
<asp:Button ID="GroupStepThreeButton" runat="server" Text="GroupStepThreeButton" Visible="false" />
<asp:Button ID="GroupStepFourButton" runat="server" Text="GroupStepFourButton" Visible="false" />
</div>
