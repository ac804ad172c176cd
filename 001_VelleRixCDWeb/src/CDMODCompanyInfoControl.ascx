<%@ Control Language="C#" Inherits="VelleRix.CD.Web.CDMODCompanyInfoControl" %>
<asp:Image ID="Image1" runat="server" />
<asp:Label ID="PageTitleLabel" runat="server" />
<div id="StepThreeLi" runat="server"></div>
<div id="StepTwoLi" runat="server"></div>
<div id="StepOneLi" runat="server"></div>
<div id="PanelOne" runat="server"></div>
<asp:HyperLink ID="ConfirmHyperLink" runat="server" />
<asp:Image ID="ConfirmImage" runat="server" />
<asp:HyperLink ID="DissentHyperLink" runat="server" />
<asp:Image ID="DissentImage" runat="server" />
<div id="PanelTwo" runat="server"></div>
<vr:MessagePanel ID="Messages" runat="server" />
<asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ControlToValidate="NameTextBox" ErrorMessage="*" />
<asp:TextBox ID="PassWordTextBox" runat="server" />
<asp:RequiredFieldValidator ID="PassWordRequiredFieldValidator" runat="server" ControlToValidate="PassWordTextBox" ErrorMessage="*" />
<asp:TextBox ID="RepeatPassTextBox" runat="server" />
<asp:RequiredFieldValidator ID="PassWordTooRequiredFieldValidator" runat="server" ControlToValidate="RepeatPassTextBox" ErrorMessage="*" />
<asp:CompareValidator ID="PassWordTooCompareValidator" runat="server" ControlToValidate="RepeatPassTextBox" ControlToCompare="PassWordTextBox" ErrorMessage="*" />
<asp:TextBox ID="CompanyNameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="CompanyNameTextBoxRequiredFieldValidator" runat="server" ControlToValidate="CompanyNameTextBox" ErrorMessage="*" />
<asp:DropDownList ID="TypeDropDownList" runat="server" />
<asp:RequiredFieldValidator ID="TypeRequiredFieldValidator" runat="server" ControlToValidate="TypeDropDownList" ErrorMessage="*" />
<asp:DropDownList ID="IndustryDropDownList" runat="server" />
<asp:DropDownList ID="DistinctionDropDownList" runat="server" />
<asp:ValidationSummary ID="ValidationSummaryTwo" runat="server" />
<asp:HyperLink ID="HyperLink3" runat="server" />
<asp:Image ID="Image3" runat="server" />
<asp:HyperLink ID="HyperLink4" runat="server" />
<asp:Image ID="Image4" runat="server" />
<div id="PanelThree" runat="server"></div>
<input type="text" id="StartTimeText" runat="server" />
<asp:TextBox ID="CompanyLicenceCardTextBox" runat="server" />
<asp:TextBox ID="CompanyRegisterBankrollTextBox" runat="server" />
<asp:RequiredFieldValidator ID="CompanyRegisterBankrollRequiredFieldValidator" runat="server" ControlToValidate="CompanyRegisterBankrollTextBox" ErrorMessage="*" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="CompanyRegisterBankrollTextBox" ErrorMessage="*" />
<asp:TextBox ID="CompanyCorporationTextBox" runat="server" />
<asp:TextBox ID="ISOTextBox" runat="server" />
<asp:ListBox ID="ISOListBox" runat="server" />
<asp:DropDownList ID="CompanyEmployeeNumberDropDownList" runat="server" />
<cd:CascadeControl ID="AddressCascadeControl" runat="server" />
<asp:TextBox ID="AddressTextBox" runat="server" />
<asp:RequiredFieldValidator ID="AddressRequiredFieldValidator" runat="server" ControlToValidate="AddressTextBox" ErrorMessage="*" />
<asp:TextBox ID="PostCordTextBox" runat="server" />
<asp:RegularExpressionValidator ID="PostcodeRegularExpressionValidator" runat="server" ControlToValidate="PostCordTextBox" ErrorMessage="*" />
<asp:TextBox ID="InternetTextBox" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="InternetTextBox" ErrorMessage="*" />
<asp:CheckBoxList ID="PattemCheckBoxList" runat="server" />
<asp:TextBox ID="MostlySiteTextBox" runat="server" />
<asp:RequiredFieldValidator ID="MostlySiteRequiredFieldValidator" runat="server" ControlToValidate="MostlySiteTextBox" ErrorMessage="*" />
<asp:TextBox ID="TextBox1" runat="server" />
<asp:TextBox ID="TextBox2" runat="server" />
<asp:TextBox ID="TextBox3" runat="server" />
<asp:TextBox ID="TextBox4" runat="server" />
<asp:TextBox ID="TextBox5" runat="server" />
<asp:TextBox ID="TextBox6" runat="server" />
<asp:TextBox ID="TextBox7" runat="server" />
<asp:TextBox ID="TextBox8" runat="server" />
<asp:TextBox ID="TextBox9" runat="server" />
<asp:TextBox ID="TextBox10" runat="server" />
<asp:TextBox ID="TextBox11" runat="server" />
<asp:TextBox ID="TextBox12" runat="server" />
<asp:TextBox ID="TextBox13" runat="server" />
<asp:TextBox ID="TextBox14" runat="server" />
<asp:TextBox ID="TextBox15" runat="server" />
<asp:FileUpload ID="CompanyIconFileUpload" runat="server" />
<asp:TextBox ID="RemarkTextBox" runat="server" />
<asp:ValidationSummary ID="ValidationSummaryThree" runat="server" />
<asp:HyperLink ID="HyperLink5" runat="server" />
<asp:Image ID="Image5" runat="server" />
<asp:HyperLink ID="HyperLink6" runat="server" />
<asp:Image ID="Image6" runat="server" />
<div id="PanelFour" runat="server"></div>
<asp:TextBox ID="TrueNameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="TrueNameRequiredFieldValidator" runat="server" ControlToValidate="TrueNameTextBox" ErrorMessage="*" />
<asp:RadioButtonList ID="SexRadioButtonList" runat="server" />
<asp:TextBox ID="DepartmentTextBox" runat="server" />
<asp:TextBox ID="PostTextBox" runat="server" />
<asp:RequiredFieldValidator ID="PostRequiredFieldValidator" runat="server" ControlToValidate="PostTextBox" ErrorMessage="*" />
<asp:TextBox ID="CompanyTelCountryTextBox" runat="server" />
<asp:TextBox ID="CompanyTelCityTextBox" runat="server" />
<asp:TextBox ID="CompanyTelTextBox" runat="server" />
<asp:RequiredFieldValidator ID="TelRequiredFieldValidator" runat="server" ControlToValidate="CompanyTelTextBox" ErrorMessage="*" />
<asp:TextBox ID="CompanyFaxCountryTextBox" runat="server" />
<asp:TextBox ID="CompanyFaxCityTextBox" runat="server" />
<asp:TextBox ID="CompanyFaxTextBox" runat="server" />
<asp:TextBox ID="PhoneTextBox" runat="server" />
<asp:TextBox ID="EmailTextBox" runat="server" />
<asp:RegularExpressionValidator ID="EmailRegularExpressionValidator" runat="server" ControlToValidate="EmailTextBox" ErrorMessage="*" />
<asp:TextBox ID="ValidateTextBox" runat="server" />
<img id="Img1" runat="server" alt="" />
<asp:RequiredFieldValidator ID="ValidateRequiredFieldValidator" runat="server" ControlToValidate="ValidateTextBox" ErrorMessage="*" />
<asp:ValidationSummary ID="ValidationSummaryFour" runat="server" />
<asp:HyperLink ID="HyperLink7" runat="server" />
<asp:Image ID="Image7" runat="server" />
<asp:HyperLink ID="RegisterHyperLink" runat="server" />
<asp:Image ID="Image2" runat="server" />
<div id="PanelFive" runat="server"></div>
<asp:Button ID="GroupStepTwoButton" runat="server" Text="GroupStepTwoButton" />
<asp:Button ID="GroupStepThreeButton" runat="server" Text="GroupStepThreeButton" />
<asp:Button ID="GroupStepFourButton" runat="server" Text="GroupStepFourButton" />
<asp:Button ID="RegisterButton" runat="server" Text="RegisterButton" OnClick="RegisterButton_Click" />
<asp:TextBox ID="ISOListValue" runat="server" />
<asp:TextBox ID="ISOListText" runat="server" />
