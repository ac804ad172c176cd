/*
 * Fills a store introduction panel with the company's logo, its shortened introduction text and
 * its profile fields. StoreAccountID identifies the store: it takes the article ID from the URL
 * unless an accountID query value is present. On the first request BindingIntroduce reads the
 * company through the base-info, extended-info and industry helpers and writes each non-null field
 * into its label, HTML-encoding the text; DataBind runs after that. On every request BindColumnID
 * decides whether the product table or the "more" link is hidden.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.HtmlControls;



using System.Web.UI.WebControls;
using VelleRix.CD.Module.CompanyInfo;
using VelleRix.CD.Module.Product;




namespace VelleRix.CD.Web
{
    public class CDMODStoreIntroduceControl :CDWebControl
    {
        protected HtmlImage IntroduceImage;
        protected Label RemarkTextLable;
        protected HtmlGenericControl IntroduceMore;
        protected HyperLink HyperLink1;
        protected HtmlGenericControl ProductTable;
        protected Label ProductLabel;
        protected Label IndustryLabel;
        protected Label CompanyTypeLabel;
        protected Label CompanyPattemLabel;
        protected Label RegisterBankrollLable;
        protected Label MostlySiteLabel;
        protected Label EmployeeNumberLabel;
        protected Label CompanyFoundLabel;
        protected Label CompanyCorporationLabel;
        protected Label CompanyLicenceCardLabel;
        protected Label AddressLabel;
        protected HyperLink InternetLabel;

        private string bindColumnID;
        private int titleMaxLength = 0;

        #region 控件属性

		public string BindColumnID
		{
			get { return bindColumnID; }
			set { bindColumnID = value; }
		}
		public int TitleMaxLength
		{
			get { return titleMaxLength; }
			set { titleMaxLength = value; }
		}
		

		private string mainCssClass;
		public string MainCssClass
		{
			get { return mainCssClass; }
			set { mainCssClass = value; }
		}
		
        /// <summary>
        /// 自定义CSSClass
        /// </summary>
        private string customCssClass;
		public string CustomCssClass
		{
			get { return customCssClass; }
			set { customCssClass = value; }
		}

		public string CssClass
		{
			get { 
                if (MainCssClass == "Custom") return CustomCssClass; else return MainCssClass;
            }
		}

        protected CompanyIndustryHelper CompanyIndustryHelper
        {
            get { return HelperFactory.GetHelper<CompanyIndustryHelper>(); }
        }

        protected IndustryHelper IndustryHelper
        {
            get { return HelperFactory.GetHelper<IndustryHelper>(); }
        }


        protected VelleRix.CD.WebShopHelper WebShopHelper
        {
            get { return HelperFactory.GetHelper<VelleRix.CD.WebShopHelper>(); }
        }

        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }

        protected CompanyExtendInfoHelper CompanyExtendInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyExtendInfoHelper>(); }
        }


        /// <summary>
        /// Recomputed on every read; a non-null accountID from the request overrides the ID taken
        /// from the URL.
        /// </summary>
        private string StoreAccountID
        {
            get {

                string accountID = GetArticleIDFromURL();
                if (Request["accountID"] != null)
                {
                    accountID = Request["accountID"].ToString();
                }                              
                return accountID;
            }
        }
		#endregion

		#region 页面加载
		protected void Page_Load(object sender, EventArgs e)
        {
            // Labels are filled only on the first request; on postback their text comes back from
            // view state.
            if (!IsPostBack)
            {
                BindingIntroduce();
                this.DataBind();

            }
            // Any value other than the empty string hides ProductTable, including null when
            // BindColumnID was never set. Only an explicit empty string hides IntroduceMore
            // instead.
            if (BindColumnID!="")
            {
                ProductTable.Style["display"] = "none";
            }
            else
            {
                IntroduceMore.Style["display"] = "none";
            }
        }

        private void BindingIntroduce()
        {

            //得到企业的基本通用信息
            CompanyBaseInfo baseInfo = new CompanyBaseInfo();
            // May return null; the logo below is still shown, but every other field is skipped
            // when it does.
            baseInfo = CompanyBaseInfoHelper.GetCompany(StoreAccountID);
            
            //显示店铺logo
            string logo = this.WebShopHelper.GetValues(StoreAccountID, "Shop.ShopLogoPath");
            if (logo != null)
            {
                IntroduceImage.Src = logo;
            }

            //判断 店铺的介绍是否为空
            if (baseInfo != null)
            {
                //显示企业介绍
                if (baseInfo.Remark != null)
                {
                    string remark = "";

                  //显示企业简介 
                    remark =baseInfo.Remark.ToString();
                        // CRLF is replaced before bare LF so that "a\r\nb" becomes "a<br/>b" with
                        // one break, not a stray carriage return plus a break; spaces then become
                        // &nbsp;.
                        remark = remark.Replace("\r\n", "<br/>");
                            remark = remark.Replace("\n", "<br/>");
                               remark = remark.Replace(" ", "&nbsp;");
                    remark = Helper.FilterHtmlChars(remark); 
                    
                    // Length is measured after the replacements, so markup counts. With
                    // TitleMaxLength 10, "ab cd" becomes "ab&nbsp;cd", exactly 10 characters, and
                    // is shown whole. The default of 0 turns any non-empty remark into "...".
                    if (remark.Length > TitleMaxLength)
                    {
                        RemarkTextLable.Text = remark.Substring(0, TitleMaxLength) + "...";
                    }
                    else
                        RemarkTextLable.Text = remark;
                
              }

                //显示扩展属性
                CompanyExtendInfo extendInfo = new CompanyExtendInfo();
                // Looked up by the company's ID from the base info, not by StoreAccountID.
                extendInfo = CompanyExtendInfoHelper.GetCompanyExtendInfo(baseInfo.ID);

                // Only the product, industry, type, pattern, registered capital and scale fields
                // depend on extended info; the fields from employee number on are filled even when
                // it is null.
                if (extendInfo!=null)
                {

                  //显示产品服务
                    if (extendInfo.Product != null)
                    {
                        ProductLabel.Text = HttpUtility.HtmlEncode(extendInfo.Product.ToString());
                    }

                //显示所属行业
                if (GetIndustryName(baseInfo.ID)!=null)
                {
                    IndustryLabel.Text = HttpUtility.HtmlEncode(GetIndustryName(baseInfo.ID));
                }

                  // 显示企业类型
                    if (extendInfo.Type != null)
                    {
                        CompanyTypeLabel.Text = HttpUtility.HtmlEncode(extendInfo.Type.ToString());
                    }

                  //显示公司模式
                    if (extendInfo.Pattem != null)
                    {
                        CompanyPattemLabel.Text = HttpUtility.HtmlEncode(extendInfo.Pattem.ToString());
                    }

                  //显示注册资金
                    var registerBankroll = baseInfo.CompanyRegisterBankroll;
                    if (registerBankroll != null)
                    {
                        RegisterBankrollLable.Text = HttpUtility.HtmlEncode(baseInfo.CompanyRegisterBankroll.ToString());
                    }
                //显示企业规模
                        if (extendInfo.MostlySite != null)
                        {
                            MostlySiteLabel.Text = HttpUtility.HtmlEncode(extendInfo.MostlySite.ToString());
                        }
                }
                   
                  //显示员工数目
                        if (baseInfo.CompanyEmployeeNumber != null)
                        {
                            // The values "Full" and "Self" leave the label blank; any other value
                            // is shown encoded.
                            if (baseInfo.CompanyEmployeeNumber == "Full" || baseInfo.CompanyEmployeeNumber == "Self")
                            {
                                EmployeeNumberLabel.Text = "";
                            }
                            else {
                                EmployeeNumberLabel.Text = HttpUtility.HtmlEncode(baseInfo.CompanyEmployeeNumber.ToString());
                            }
                        }
                  //显示成立时间
                  DateTime time=baseInfo.CompanyFound;
                // DateTime is a value type, so this comparison is always true and the label always
                // shows the founding time in the current culture's default format.
                if (time!= null)
                {
                    CompanyFoundLabel.Text = baseInfo.CompanyFound.ToString();
                }

                  //显示公司姓名
                if (baseInfo.CompanyCorporation!=null)
                {
                    CompanyCorporationLabel.Text = HttpUtility.HtmlEncode(baseInfo.CompanyCorporation.ToString());
                }

                  //显示公司营业执照
                if (baseInfo.CompanyLicenceCard !=null)
                {
                    CompanyLicenceCardLabel.Text = HttpUtility.HtmlEncode(baseInfo.CompanyLicenceCard.ToString());
                }

                 //显示公司地址
                if (baseInfo.Address!=null)
                {
                    AddressLabel.Text = HttpUtility.HtmlEncode(baseInfo.Address.ToString());
                }

                 //显示公司网址
                if (baseInfo.Internet!=null)
                {
                    InternetLabel.Text = HttpUtility.HtmlEncode(baseInfo.Internet.ToString());
                    // The text is always shown, but it becomes a link only for http, https or
                    // scheme-less addresses.
                    if (IsWebUrl(baseInfo.Internet.ToString()))
                    {
                        InternetLabel.NavigateUrl = baseInfo.Internet.ToString();
                    }
                }
                
                }
            
        }

        private static bool IsWebUrl(string url)
        {
            string value = url.Trim();
            int end = value.IndexOfAny(new[] { ':', '/', '?', '#' });
            if (end < 0 || value[end] != ':')
            {
                return true;
            }
            string scheme = value.Substring(0, end);
            return string.Equals(scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the company's industry IDs and lets IndustryHelper turn the list into one name.
        /// </summary>
        private string GetIndustryName(string companyID) {
            List<string> ListIndustryID = new List<string>();
            ListIndustryID = CompanyIndustryHelper.GetIndustryID(companyID);
            return IndustryHelper.GetIndustryName(ListIndustryID);
        }

        public string GetIntroduceUrl()
        {
            // Builds "/shop/{BindColumnID}/{formatted account ID}.html". Helper.GUIDToFormatString
            // formats the account ID, which is read again from the request on each call.
            return "/shop/" + BindColumnID + "/" + Helper.GUIDToFormatString(StoreAccountID) + ".html";
        }
        #endregion

    }
}
