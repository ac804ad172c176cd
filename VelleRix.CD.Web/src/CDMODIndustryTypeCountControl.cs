/*
 * Builds, on each page load, a panel of link buttons for the child industries of IndustryType,
 * each followed by a bracketed product count. BindingControls reads the list from the cache
 * service when caching is enabled in the configuration. Otherwise it refreshes counts and queries
 * directly, and then it adds the panel to AddControl. A button click sends the browser to the
 * BindColumnID channel's URL joined with the clicked industry's URL.
 */
using System; 
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using VelleRix.CD.Module.Product;
using Jalterel.Cache;
using VelleRix.CD.Module.CompanyInfo;
namespace VelleRix.CD.Web
{
    public class CDMODIndustryTypeCountControl : VelleRix.CD.CDWebControl
    {
        protected Panel AddControl;

        private string bindColumnID;
        public string BindColumnID
        {
            get { return FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }
        private string industryType;
        public string IndustryType
        {
            get { return industryType; }
            set { industryType = value; }
        }
        private string mainCssClass;
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }
        private string customCssClass;
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        /// <summary>
        /// The value "Custom" in MainCssClass selects CustomCssClass, and any other value is used
        /// as it is.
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
        protected IndustryHelper IndustryHelper
        {
            get { return this.HelperFactory.GetHelper<IndustryHelper>(); }
        }

        protected CompanyIndustryHelper CompanyIndustryHelper
        {
            get { return this.HelperFactory.GetHelper<CompanyIndustryHelper>(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls are rebuilt on every request, postbacks included. The dynamic buttons
            // therefore exist with the same IDs when ASP.NET raises their Click events after
            // Page_Load.
            BindingControls();
        }
        private void BindingControls()
        {

            //产品分类(工业品)
            if (IndustryType != null && IndustryType != "")//产品
            {
                // Only the exact string "true" enables caching.
                bool EnableCache = this.CDHelper.Config.EnableCache == "true";
                List<Industry> Industrys = null;

                IndustryHelper.SubIndustry = new List<Industry>();
                if (EnableCache)
                {
                    We7Cache cacheService = We7Cache.GetCacheService();
                    We7Cache.CacheFlag cacheFlag = We7Cache.CacheFlag.None;
                    string cacheKey = string.Format(CacheKeyConstants.Para_CDMODIndustryTypeCountControl_ListIndustry, IndustryType);
                    CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);
                    Industrys = cacheService.RetrieveObject(cacheKey) as List<Industry>;
                    object flagObj = cacheService.RetrieveOriginObject(cacheKey + "flag");
                    if (flagObj != null)
                    {
                        cacheFlag = (We7Cache.CacheFlag)flagObj;
                    }
                    // The list is rebuilt only when the cached list is missing and its companion
                    // "flag" entry is absent or None. If a flag is set but the list is missing,
                    // Industrys stays null and no panel is added.
                    if (Industrys == null && cacheFlag == We7Cache.CacheFlag.None)
                    {
                        // Counts are refreshed before the children are read, so the stored list
                        // carries current ProductsCount values.
                        IndustryHelper.UpdateProductsCount();
                        Industrys = IndustryHelper.GetAllChildIndustrysByParentID(IndustryType);
                        //第三个参数说明保存json结果到文件
                        cacheService.AddObject(cacheKey, Industrys, true);
                    }
                }
                else
                {
                    IndustryHelper.UpdateProductsCount();
                    Industrys = IndustryHelper.GetAllChildIndustrysByParentID(IndustryType);
                }

                if (Industrys != null)
                {
                    Panel panel = new Panel(); ;
                    panel.ID = Helper.CreateNewID();
                    panel.CssClass = "firstCurrent";
                    foreach (Industry industry in Industrys)
                    {
                        LinkButton linkbutton = new LinkButton();
                        // The button ID is the industry ID, and LinkButton_Click reads it back
                        // from the sender to build the target URL.
                        linkbutton.ID = industry.ID;
                        linkbutton.Text = industry.Title;
                        linkbutton.CssClass = "firstButtonCurrent";
                        linkbutton.Click += new EventHandler(LinkButton_Click);
                        panel.Controls.Add(linkbutton);

                        Label lab = new Label();
                        IndustryHelper.SubIDs = new List<string>();
                        //eg:[3]
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        
                        // Example: a ProductsCount of 3 gives the label text "[3]" followed by
                        // three non-breaking spaces.
                        sb.Append("[");
                        sb.Append(industry.ProductsCount);
                        sb.Append("]&nbsp;&nbsp;&nbsp;");
                        lab.Text = sb.ToString();

                        lab.CssClass = "countLabelCss";
                        panel.Controls.Add(lab);
                    }
                    AddControl.Controls.Add(panel);
                }
            }

        }
        public void LinkButton_Click(object sender, EventArgs e)
        {
            LinkButton lb = new LinkButton();
            lb = (LinkButton)sender;
            string TempIndId = lb.ID.ToString();
            string Url = this.IndustryHelper.GetFullUrl(TempIndId);
            // The channel URL comes first, and the industry URL fragment is appended with no
            // separator added.
            string returnUrl = string.Format("{0}{1}", this.ChannelHelper.GetFullUrl(BindColumnID), Url);

            Response.Redirect(returnUrl);
        }
    }
}
