/*
 * Shows one product or supply/demand entry, chosen by the article id read from the URL, along with
 * its publishing company's details and its attribute controls. Page_Load fills the content, then
 * title and date, then company and contact, then attributes, in that order. It then hides one of
 * two parallel layouts according to the article's state name: "Provide" and "Buy" keep the
 * type-and-name set, and "Product" keeps the name-and-date set. Each binding method fetches the
 * article again by ArticleID. The content can be split into pages at a marker and walked with the
 * Pager, whose Pager_Fired event rebinds the content.
 */
using System;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using VelleRix;
using VelleRix.UserEnumLibrary;
using VelleRix.CD;
using VelleRix.CD.Module.Product;
using VelleRix.CD.Module.CompanyInfo;

namespace VelleRix.CD.Web
{
    public class CDMODProductViewControl : CDWebControl
    {
        /// <summary>
        /// Only "-1" turns paging off; any other value, null included, leaves it on.
        /// </summary>
        private string allowPager;
        private string mainCssClass;
        private string customCssClass;

        protected HtmlImage ProductImage;
        protected HtmlGenericControl ProductNameDiv;
        protected Label ProductName;
        protected HtmlTable ProductDateTable;
        protected Label ProductDateLabel;
        protected HtmlTable ProductTypeAndName;
        protected Label ProductTypes;
        protected Label ProductNames;
        protected HtmlGenericControl Div1;
        protected HtmlTable ProductDateAndCompany;
        protected Label CompanyAdress;
        protected Label ProductDate;
        protected Label ProductCompany;
        protected Label RemarkTextLable;
        protected HtmlGenericControl PagerDiv;
        protected VelleRix.Controls.Pager Pager;
        protected HtmlGenericControl Company1;
        protected Label CompanyNameLabel;
        protected Label CompanyAddressLabel;
        protected Label RelationLabel;
        protected Label TelLabel;
        protected Label FaxLabel;
        protected HyperLink HyperLink1;
        protected HtmlImage CompanyImg;
        protected HtmlGenericControl Company2;
        protected Label CompanyName;
        protected Label CompanyAddress;
        protected Label Tel;
        protected Label Fax;
        protected Label Modle;
        protected Label Relation;
        protected Label PostCode;
        protected HyperLink HyperLink3;
        protected Label Email;
        protected HyperLink Adress;

        #region Properties Setting

        /// <summary>
        /// 是否需要分页
        /// </summary>
        public string AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }
        /// <summary>
        /// 控件外观类型
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }
        /// <summary>
        /// 自定义的外观类型
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        /// <summary>
        /// 获得当前条目的类型ID
        /// </summary>
        private string ArticleID
        {
            // Evaluated on every access and never stored, so each use reads the URL again.
            get { return GetArticleIDFromURL(); }
        }
        /// <summary>
        /// 系统内部使用的控件的CSS类型
        /// </summary>
        public string CssClass
        {
            get
            {
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }
        #endregion
        #region Helper属性
        protected IndustryHelper IndustryHelper
        {
            get { return HelperFactory.GetHelper<IndustryHelper>(); }
        }
        protected ProductHelper ProductHelper
        {
            get { return HelperFactory.GetHelper<ProductHelper>(); }
        }
        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }
        protected CompanyContactHelper CompanyContactHelper
        {
            get { return HelperFactory.GetHelper<CompanyContactHelper>(); }
        }
        protected ProductAttributeHelper ProductAttributeHelper
        {
            get { return HelperFactory.GetHelper<ProductAttributeHelper>(); }
        }

        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            BindingRemark();
            BindingIntroduce();
            BindingCompany();
            BindingProductAttribute();
            string Type = GetProductType();
            // Supply and demand entries share one layout; only the type label text differs between
            // them.
            if (Type == "Provide" || Type == "Buy")
            {
                if (Type == "Provide")
                {
                    ProductTypes.Text = "供应信息";
                }
                else
                {
                    ProductTypes.Text = "求购信息";
                }

                ProductNameDiv.Visible = false;
                ProductDateTable.Visible = false;
                Company1.Visible = false;
            }
            // Any other state name, including "" when no article is found, leaves both layouts
            // visible.
            if (Type == "Product")
            {
                ProductTypeAndName.Visible = false;
                ProductDateAndCompany.Visible = false;
                Company2.Visible = false;
            }

            // With paging off, the pager area is hidden; BindingRemark has already joined the
            // pages into one text.
            if (AllowPager != null && AllowPager == "-1")
            {
                PagerDiv.Visible = false;
            }
        }

        public string CompanyShop()
        {
            Article EditArticle = ArticleHelper.GetArticle(this.ArticleID);
            if(EditArticle != null)
            {
                // Empty when there is no article; BindingCompany passes this value on as the
                // account id.
                return EditArticle.AccountID;
            }
            else
            {
                return "";
            }

        }

        private string GetProductType()
        {
            Article EditArticle = ArticleHelper.GetArticle(this.ArticleID);
            if (EditArticle == null)
            {
                return "";
            }

            // The state name is derived from the article's EnumState within the CompanyProduct
            // business scope.
            return StateManagement.GetStateName(
                EditArticle.EnumState,
                Business.CompanyProduct);
        }

        /// <summary>
        /// 绑定简介
        /// </summary>
        private void BindingIntroduce()
        {
            Article EditArticle = new Article();
            EditArticle = ArticleHelper.GetArticle(this.ArticleID);
            if (EditArticle == null)
            {
                return;
            }

            // The title is HTML-encoded and written to the name labels of both layouts.
            ProductName.Text = HttpUtility.HtmlEncode(EditArticle.Title);
            ProductNames.Text = HttpUtility.HtmlEncode(EditArticle.Title);
            // Created is formatted with the current culture's default DateTime format.
            ProductDateLabel.Text = EditArticle.Created.ToString();
            ProductDate.Text = EditArticle.Created.ToString();
            ProductImage.Src = EditArticle.Thumbnail;
        }

        /// <summary>
        /// 显示详细信息
        /// </summary>
        private void BindingRemark()
        {

            Article EditArticle = new Article();
            EditArticle = ArticleHelper.GetArticle(this.ArticleID);

            //根据条目ID显示详细
            if (EditArticle != null)
            {
                if (EditArticle.Content != null && EditArticle.Content != "")
                {

                    if (AllowPager != null && AllowPager == "-1")
                    {
                        string content = EditArticle.Content;
                        // Markers are removed and the pieces run together with no separator
                        // between them.
                        content = content.Replace("【分页符】", "");
                        RemarkTextLable.Text = content;

                    }
                    else
                    {
                        string content = EditArticle.Content;
                        // RemoveEmptyEntries drops empty pieces: "A【分页符】【分页符】B" gives two pages,
                        // not three, and content made only of markers gives none.
                        string[] pages = content.Split(new string[] { "【分页符】" }, StringSplitOptions.RemoveEmptyEntries);
                        int _total = pages.Length;

                        // PageSize 1 makes each pager page one content piece, so RecorderCount
                        // equals the number of pieces.
                        Pager.RecorderCount = _total;
                        Pager.PageSize = 1;

                        if (Pager.Count < 0)
                            Pager.PageIndex = 0;
                        Pager.FreshMyself();
                        if (Pager.Count > 0)
                        {
                            // Pager.Begin is used directly as the index into pages.
                            RemarkTextLable.Text = pages[Pager.Begin];
                            if (Pager.PageSize > Pager.RecorderCount)
                            {
                                this.PagerDiv.Visible = false;
                            }
                        }
                        else
                        {
                            RemarkTextLable.Text = "";
                        }
                    }

                }
            }

        }

        protected void Pager_Fired(object sender, EventArgs e)
        {
            // Page_Load has already bound the content; binding again here shows the piece the
            // pager now selects.
            BindingRemark();
        }
        /// <summary>
        /// 绑定公司信息
        /// </summary>
        private void BindingCompany()
        {
            string EditAccountID = CompanyShop();
            CompanyBaseInfo EditCompany = new CompanyBaseInfo();
            // The company is looked up by the article's AccountID; without an article, an empty id
            // is passed.
            EditCompany = CompanyBaseInfoHelper.GetCompany(EditAccountID);

            if (EditCompany != null)
            {
                string companyName = HttpUtility.HtmlEncode(EditCompany.CompanyName);
                ProductCompany.Text = companyName;
                CompanyNameLabel.Text = companyName;
                CompanyName.Text = companyName;

                string address = EditCompany.Address;
                StringBuilder sb = new StringBuilder();
                // The region ("省>市") comes from an address with at least two parts; a company
                // registered through the site has none.
                if (address != null && address.Split('-').Length > 1)
                {
                    // Only the first two parts are used: "Zhejiang-Hangzhou-Xihu" becomes
                    // "Zhejiang>Hangzhou", which is then encoded to "Zhejiang&gt;Hangzhou".
                    sb.Append(address.Split('-')[0]);
                    sb.Append(">");
                    sb.Append(address.Split('-')[1]);
                }
                CompanyAdress.Text = HttpUtility.HtmlEncode(sb.ToString());
                // The full address goes, encoded, to the two full-address labels, and the two-part
                // region goes to the other two.
                CompanyAddressLabel.Text = HttpUtility.HtmlEncode(EditCompany.Address);
                CompanyAddress.Text =HttpUtility.HtmlEncode(sb.ToString());
                Adress.Text = HttpUtility.HtmlEncode(EditCompany.Address);

                // The link target is filtered, but the link text shows the stored value encoded,
                // so a rejected value still appears as text with an empty target.
                string internetUrl = GetLinkUrl(EditCompany.Internet);
                HyperLink1.NavigateUrl = internetUrl;
                HyperLink1.Text = HttpUtility.HtmlEncode(EditCompany.Internet);
                HyperLink3.NavigateUrl = internetUrl;
                HyperLink3.Text = HttpUtility.HtmlEncode(EditCompany.Internet);

                PostCode.Text = HttpUtility.HtmlEncode(EditCompany.PostCord);

                CompanyContact EditCompanyContact = new CompanyContact();
                // The contact is looked up by the company's ID, not by the account id.
                EditCompanyContact = CompanyContactHelper.GetCompanyContact(EditCompany.ID);

                if (EditCompanyContact != null)
                {
                    RelationLabel.Text = HttpUtility.HtmlEncode(EditCompanyContact.Name);
                    Relation.Text = HttpUtility.HtmlEncode(EditCompanyContact.Name);
                    Email.Text = HttpUtility.HtmlEncode(EditCompanyContact.Email);
                    TelLabel.Text = HttpUtility.HtmlEncode(EditCompanyContact.CompanyTel);
                    Tel.Text = HttpUtility.HtmlEncode(EditCompanyContact.CompanyTel);                  
                    FaxLabel.Text = HttpUtility.HtmlEncode(EditCompanyContact.CompanyFax);
                    Fax.Text = HttpUtility.HtmlEncode(EditCompanyContact.CompanyFax);             
                    Modle.Text = HttpUtility.HtmlEncode(EditCompanyContact.Phone);
                }
            }
        }

        private static string GetLinkUrl(string url)
        {
            // Null and empty come back exactly as given.
            if (string.IsNullOrEmpty(url))
                return url;
            // No colon means there is no scheme, as with a bare host name, and the value is kept.
            int colon = url.IndexOf(':');
            if (colon < 0)
                return url;
            int delimiter = url.IndexOfAny(new char[] { '/', '?', '#' });
            // A '/', '?' or '#' before the first colon puts that colon in the path or query, as in
            // "a/b:c", so the value is kept.
            if (delimiter >= 0 && delimiter < colon)
                return url;
            string scheme = url.Substring(0, colon).Trim();
            // Only http and https pass, in any letter case and ignoring spaces around the scheme:
            // "HTTP:x" is kept, while "ftp:x" becomes "".
            if (string.Equals(scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                return url;
            return "";
        }


        #region 绑定产品属性

        private void BindingProductAttribute()
        {
            string aXmlDoc = "";
            aXmlDoc = ProductAttributeHelper.GetProductAttr(ArticleID);

            // Browse mode is set before the check, so it is set even when the article has no
            // attribute XML.
            ProductAttributeHelper.AppMode = ProductAttributeHelper.ProductAttrMode.Browse;
            if (aXmlDoc != null && aXmlDoc != "")
            {
                // DataXml is assigned before InitControl is called, and InitControl is given Div1
                // by reference as the container.
                ProductAttributeHelper.DataXml = aXmlDoc;
                Control container = this.Div1;
                ProductAttributeHelper.InitControl(ref container);
            }
        }

        #endregion
    }
}
