/*
 * Builds a menu of industries as server controls. It shows a first-level list, optionally with
 * each industry's sub-industries beneath it, and every entry is a LinkButton with an optional
 * bracketed count. Page_Load calls BindingControls on every request; BindingControls takes the
 * first-level list from the cache or from GetIndustryListFromDB and hands it to AddControls.
 * AddControls places the generated controls in the AddControl panel, either inside one table or
 * directly. Clicking an entry posts back to LinkButton_Click, which redirects to the bound
 * channel's URL joined with the industry's URL. The string settings use "-1" as their switch
 * value; anything else, null included, takes the other branch.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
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
    public class CDMODCompanyTypeControl : CDWebControl
    {      
        private string bindColumnID;
        /// <summary>
        /// A value of 0 or less turns title truncation off; see AddControls.
        /// </summary>
        private int titleMaxLength = 0;

        /// <summary>
        /// Zero-based index into each industry's comma-separated ProductsCount, applied in
        /// GetProductCount.
        /// </summary>
        private int selectType = 0;
        private string masterOrParticular;
        private string particularMenu;
        private string industryType;
        private string firstCountVisble;
        private string secondCountVisble;
        private string moreIndustryVisble;
        private string tableContorl;
        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// Container for every generated control; AddControls only ever appends to it.
        /// </summary>
        protected Panel AddControl;
     
        #region Properties Setting

        /// <summary>
        /// 栏目类型绑定
        /// </summary>
        public string BindColumnID
        {
            get { return FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }
        /// <summary>
        /// 行业标题截取长度
        /// </summary>
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }
        /// <summary>
        /// 数据统计类型：
        /// 0：产品总共数量；
        /// 1：本月发布的数量
        /// 2：产品的最大点击量
        /// </summary>
        public int SelectType
        {
            get { return selectType; }
            set { selectType = value; }
        }
        /// <summary>
        /// 显示单级菜单还是多级菜单
        /// </summary>
        public string MasterOrParticular
        {
            get { return masterOrParticular; }
            set { masterOrParticular = value; }
        }
        /// <summary>
        /// 要显示的多级菜单
        /// </summary>
        public string ParticularMenu
        {
            get { return particularMenu; }
            set { particularMenu = value; }
        }
        /// <summary>
        /// 行业类型，制定某个行业下的子行业列表
        /// </summary>
        public string IndustryType
        {
            get { return industryType; }
            set { industryType = value; }
        }
        /// <summary>
        /// 是否统计第一级菜单的数量
        /// </summary>
        public string FirstCountVisble
        {
            get { return firstCountVisble; }
            set { firstCountVisble = value; }
        }
        /// <summary>
        /// 是否统计第二级菜单的数量
        /// </summary>
        public string SecondCountVisble
        {
            get { return secondCountVisble; }
            set { secondCountVisble = value; }
        }
        /// <summary>
        /// 是否有“更多”标签
        /// </summary>
        public string MoreIndustryVisble
        {
            get { return moreIndustryVisble; }
            set { moreIndustryVisble = value; }
        }
        /// <summary>
        /// 是否显示表格
        /// </summary>
        public string TableContorl
        {
            get { return tableContorl; }
            set { tableContorl = value; }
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
        protected CompanyIndustryHelper CompanyIndustryHelper
        {
            get { return HelperFactory.GetHelper<CompanyIndustryHelper>(); }
        }
        #endregion
        #region Page事件

        /// <summary>
        /// Page载入
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included. The LinkButtons must exist again, with
            // the same IDs, before ASP.NET raises their Click events, which come after Load.
            BindingControls();
        }

        #endregion 
        #region 绑定第一级菜单的控件,并设置好第一菜单的数据，打开的时候显示第一级的内容

        /// <summary>
        /// 绑定控件
        /// </summary>
        private void BindingControls()
        {
            bool EnableCache = (CDHelper.Config.EnableCache == "true");
            List<Industry> firstIndustrys = null;
            if (EnableCache)
            {
                Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag cacheFlag = Jalterel.Cache.We7Cache.CacheFlag.Normal;
                // Keyed by control ID only, so while the entry is cached, a change to IndustryType
                // or MasterOrParticular does not change the list.
                string key = string.Format(
                    Jalterel.Cache.CacheKeyConstants.Para_CDMODCompanyTypeControl_BindingControls,
                    this.ID);

                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(key, cacheService);
                firstIndustrys = cacheService.RetrieveObject(key) as List<Industry>;
                object cacheFlagObject = cacheService.RetrieveOriginObject(key + "flag");
                if (cacheFlagObject != null)
                {
                    cacheFlag = (Jalterel.Cache.We7Cache.CacheFlag)cacheFlagObject;
                }
                // The database is queried and the list stored only on a miss with the flag absent
                // or Normal; otherwise a missing list stays null and AddControls adds nothing.
                if (firstIndustrys == null && cacheFlag == Jalterel.Cache.We7Cache.CacheFlag.Normal)
                {
                    // A cache hit also skips the UpdateProductsCount call inside
                    // GetIndustryListFromDB, so the counts shown are those stored with the cached
                    // list.
                    firstIndustrys = GetIndustryListFromDB();
                    cacheService.AddObject(key, firstIndustrys, true);
                }
            }
            else
            {
                firstIndustrys = GetIndustryListFromDB();
            }

            AddControls(firstIndustrys);
        }

        /// <summary>
        /// 从数据库取得第一级的行业数据
        /// </summary>
        /// <returns>第一级的行业列表</returns>
        private List<Industry> GetIndustryListFromDB()
        {
            List<Industry> firstIndustrys = null;
            // Called before the list is read, on both branches, so the ProductsCount strings read
            // afterwards come after the update.
            IndustryHelper.UpdateProductsCount();
            if (IndustryType != null && IndustryType != "")
            {
                // IndustryType is passed as given, without Trim; the id it yields is the parent
                // whose children form the first level.
                string industryID = IndustryHelper.GetIndustryID(IndustryType);

                // MasterOrParticular "-1" selects the GetIndustrys overload with false; any other
                // value uses the one-argument call.
                if (MasterOrParticular != null && MasterOrParticular == "-1")
                {
                    firstIndustrys = IndustryHelper.GetIndustrys(industryID, false);
                }
                else
                {
                    firstIndustrys = IndustryHelper.GetIndustrys(industryID);
                }
            }
            else
            {
                if (MasterOrParticular != null && MasterOrParticular == "-1")
                {
                    // Without IndustryType, Helper.EmptyGUID serves as the parent id.
                    firstIndustrys = IndustryHelper.GetIndustrys(Helper.EmptyGUID, false);
                }
                else
                {
                    firstIndustrys = IndustryHelper.GetIndustrys(Helper.EmptyGUID);
                }
            }
            return firstIndustrys;
        }

        /// <summary>
        /// 根据给定的条件生成控件
        /// </summary>
        /// <param name="firstIndustryList">生成参数：第一级的数据</param>
        private void AddControls(List<Industry> firstIndustryList)
        {
            // A null list adds nothing and leaves AddControl unchanged.
            if (firstIndustryList != null)
            {
                Table Table1 = new Table();
                Table1.CssClass = "tableCss";
                // In table mode, each first-level industry gets one row holding one cell.
                foreach (Industry industry in firstIndustryList)
                {
                    TableRow row = new TableRow();
                    row.CssClass = "rowCss";
                    TableCell cell = new TableCell();
                    cell.CssClass = "tdCss";
                    Panel Panel1 = new Panel();
                    Panel1.ID = Helper.CreateNewID();
                    Panel1.CssClass = "firstCurrent";

                    LinkButton LinkButton1 = new LinkButton();
                    // The industry id becomes the button ID; LinkButton_Click relies on it to know
                    // which entry was clicked.
                    LinkButton1.ID = industry.ID;
                    // TitleMaxLength 4 with a 6-character title keeps the first 4 characters; 0, a
                    // null title or a short title keep the title whole.
                    if (TitleMaxLength > 0 && industry.Title != null && industry.Title.Length > TitleMaxLength)
                    {
                        LinkButton1.Text = industry.Title.Substring(0, TitleMaxLength);
                    }
                    else
                    {
                        LinkButton1.Text = industry.Title;
                    }
                    LinkButton1.CssClass = "firstButtonCurrent";
                    // Wired on every build, because the postback can only raise Click on a button
                    // that was rebuilt and wired in this request.
                    LinkButton1.Click += new EventHandler(LinkButton_Click);
                    Panel1.Controls.Add(LinkButton1);
                    // FirstCountVisble "-1" hides the count label; any other value shows it.
                    if (FirstCountVisble != null && FirstCountVisble == "-1")
                    {}
                    else
                    {
                        Label CountLabel1 = new Label();
                        StringBuilder sb = new StringBuilder();
                        sb.Append("[");
                        // Shows the SelectType part of ProductsCount: "120,5,300" with SelectType
                        // 1 gives "[5]".
                        sb.Append(GetProductCount(industry.ProductsCount));
                        sb.Append("]");
                        CountLabel1.Text = sb.ToString();
                        CountLabel1.CssClass = "countLabelCss";
                        Panel1.Controls.Add(CountLabel1);
                    }
                    // TableContorl "-1" puts the panel straight into AddControl. Otherwise it goes
                    // into this row's cell, which is attached to the table at the end of the pass.
                    if (TableContorl != null && TableContorl == "-1")
                    {
                        AddControl.Controls.Add(Panel1);
                    }
                    else
                    {
                        cell.Controls.Add(Panel1);
                    }
                    Panel Panel2 = new Panel();
                    Panel2.ID = Helper.CreateNewID();
                    Panel2.CssClass = "secondCurrent";
                    // The sense is reversed here: ParticularMenu "-1" turns the second level on,
                    // whereas the count switches use "-1" to turn things off.
                    if (ParticularMenu != null && ParticularMenu == "-1")
                    {
                        List<Industry> seconds = new List<Industry>();
                        // Sub-industries are read from IndustryHelper on every build and are never
                        // cached: one call per first-level industry.
                        seconds = IndustryHelper.GetIndustrys(industry.ID);
                        if (seconds != null)
                        {
                            foreach (Industry secondIndustry in seconds)
                            {
                                Panel Panel3 = new Panel();
                                Panel3.ID = Helper.CreateNewID();
                                Panel3.CssClass = "threeCurrent";

                                LinkButton LinkButton2 = new LinkButton();
                                LinkButton2.ID = secondIndustry.ID;
                                if (TitleMaxLength > 0 && secondIndustry.Title != null && secondIndustry.Title.Length > TitleMaxLength)
                                {
                                    LinkButton2.Text = secondIndustry.Title.Substring(0, TitleMaxLength);
                                }
                                else
                                {
                                    LinkButton2.Text = secondIndustry.Title;
                                }
                                LinkButton2.CssClass = "secondButtonCurrent";
                                LinkButton2.Click += new EventHandler(LinkButton_Click);
                                Panel3.Controls.Add(LinkButton2);
                                // SecondCountVisble "-1" hides the sub-industry counts, the same
                                // way FirstCountVisble does for the first level.
                                if (SecondCountVisble != null && SecondCountVisble == "-1")
                                {}
                                else
                                {
                                    Label CountLabel2 = new Label();
                                    StringBuilder sb = new StringBuilder();
                                    sb.Append("[");
                                    sb.Append(GetProductCount(secondIndustry.ProductsCount));
                                    sb.Append("]");
                                    CountLabel2.Text =sb.ToString();
                                    CountLabel2.CssClass = "countLabelCss";
                                    Panel3.Controls.Add(CountLabel2);
                                }

                                // Panel2 is attached only inside this loop, so it reaches the page
                                // only when at least one sub-industry exists.
                                Panel2.Controls.Add(Panel3);
                                if (TableContorl != null && TableContorl == "-1")
                                {
                                    AddControl.Controls.Add(Panel2);
                                }
                                else
                                {
                                    cell.Controls.Add(Panel2);
                                }
                            }
                        }
                    }

                    if (TableContorl != null && TableContorl == "-1")
                    { }
                    else
                    {
                        // Row and table are attached only in table mode; in the other mode, the
                        // row and cell built in this pass are left unused.
                        row.Cells.Add(cell);
                        Table1.Rows.Add(row);
                        AddControl.Controls.Add(Table1);
                    }                   
                }
            }
        }

        
        /// <summary>
        /// //根据StatisticField的设定取得响应的数据
        /// </summary>
        /// <param name="productCount">/参数：统计项的字符串</param>
        /// <returns>统计数字</returns>
        private string GetProductCount(string productCount)
        {
            string count = "";
            // Null or empty input gives an empty string, so the label reads "[]".
            if (productCount != null && productCount != "")
            {
                string[] counts = productCount.Split(',');
                if (counts.Length > 0)
                {
                    // Picks the SelectType-th comma-separated part, counting from 0: "120,5,300"
                    // with SelectType 2 gives "300".
                    count = counts[SelectType];
                }
                else
                {
                    count = "";
                }

            }
            else
            {
                count = "";
            }

            return count;
        }
        #endregion

        #region 转向到用户点击的菜单
        /// <summary>
        /// 创建的控件的单击事件
        /// </summary>
        /// <param name="sender">参数：对象</param>
        /// <param name="e">参数：事件</param>
        public void LinkButton_Click(Object sender, EventArgs e)
        {
            LinkButton industry = new LinkButton();
            industry = ((LinkButton)sender);
            // The sender's ID is the industry id that AddControls assigned to the button.
            string EditIndustryID = industry.ID.ToString();

            string industryPath = IndustryHelper.GetFullUrl(EditIndustryID);

            // The channel URL comes first and the industry path is appended directly; no separator
            // is added between them.
            string aUrl = string.Format("{0}{1}",ChannelHelper.GetFullUrl(BindColumnID), industryPath);

            // Response.Redirect with a single argument ends the current response, so nothing after
            // it runs for this request.
            Response.Redirect(aUrl);
        }

        #endregion
    }
}
