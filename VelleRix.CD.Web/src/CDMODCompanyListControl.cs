/*
 * Renders a paged company list into a DataList and chooses one of three queries from Page_Load and
 * Pager_Fired. The first is by province and an optional industry, used when the request has an
 * address parameter. The second is by an industry ID from the URL, used when that ID matches a
 * stored industry. Otherwise it queries by the configured industry name, company type or search
 * key. When caching is enabled, each path tries We7Cache before the database. Each database loader
 * sets the pager's record count, refreshes the pager, fetches one page, and rewrites item text and
 * links through FormatCompanyAllInfoData. Page_Load must set the pager's PageSize before binding,
 * because the loaders read the pager's Begin and Count.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Thinkment.Data;
using VelleRix.Controls;
using VelleRix.CD.Module.CompanyInfo;
using VelleRix.CD.Module.Product;
using System.Collections.Generic;
using Jalterel.Cache;
namespace VelleRix.CD.Web
{
    /// <summary>
    ///     CDMODCompanyListControl  的摘要说明
    /// </summary>
    public class CDMODCompanyListControl : CDWebControl
    {
        /// <summary>
        /// DataGridView receives each page of companies. CompanyPager supplies PageIndex, Begin and
        /// Count and holds the record count that the loaders assign.
        /// </summary>
        protected DataList DataGridView;
        protected Pager CompanyPager;

        private string bindParentID;
        private string bindProvideID;
        private string bindProductID;
        private int pageSize;
        /// <summary>
        /// Zero, the default, leaves remarks untruncated; only a positive value cuts them.
        /// </summary>
        private int remarkMaxLength = 0;
        private string industryType;
        /// <summary>
        /// The value "-1" makes the list run vertically; any other value, including null, keeps it
        /// horizontal.
        /// </summary>
        private string repeatDirections;
        private int repeatColumns;
        private string pictureVisble;
        private string mainCssClass;
        /// <summary>
        /// The value "-1" blanks every company's Address in FormatCompanyAllInfoData.
        /// </summary>
        private string showCompanyAddress;

        /// <summary>
        /// The value "-1" blanks every company's Remark, which overrides any truncation.
        /// </summary>
        private string  desVisble;
        private string industryVisble;
        private string companyType;
        private string customCssClass;

        /// <summary>
        /// 行业类别ID
        /// </summary>
        public string IndustryTypeID
        {
            get
            {
                // Each read repeats this lookup, through the cache or the database. It returns the
                // URL's article ID only when a matching Industry is found, and returns "" for a
                // null, empty or unknown ID.
                string industryTypeID = GetArticleIDFromURL();
                
                if (industryTypeID != null && industryTypeID != "")
                {
                    {
                        // Caching is on only when the config value is exactly "true".
                        bool cacheEnable = CDHelper.Config.EnableCache == "true";

                        Industry industry = null;

                        if (cacheEnable)
                        {
                            We7Cache cacheService = We7Cache.GetCacheService();
                            We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                            string cachekey = string.Format(CacheKeyConstants.Para_CDMODCompanyListControl_Industry, this.ID, industryTypeID);

                            Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cachekey, cacheService);

                            industry = cacheService.RetrieveObject(cachekey) as Industry;

                            // The flag lives under the cache key plus "flag". If a flag other than
                            // None is stored and no Industry is cached, the database is not
                            // queried, industry stays null, and the getter returns "".
                            object tempFlag = cacheService.RetrieveOriginObject(cachekey + "flag");
                            if (tempFlag != null)
                            {
                                flag = (We7Cache.CacheFlag)tempFlag;
                            }
                            //如果没获取到，就插入一个null对象到里面
                            if (industry == null && flag == Jalterel.Cache.We7Cache.CacheFlag.None)
                            {
                                industry = IndustryHelper.GetIndustry(industryTypeID);
                                cacheService.AddObject(cachekey, industry, true);
                            }
                        }
                        else
                        {
                            industry = IndustryHelper.GetIndustry(industryTypeID);
                        }
                        // An empty result sends BindingSelect to Binding() instead of BindingData.
                        if (industry !=null)
                        {
                            return industryTypeID;
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
                else
                {
                        return "" ;
                }
            }
        }

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SearcherKey
        {
            get
            {
                string searcherKey = "";
                // A search key is used only when the URL's article ID is exactly "". If
                // GetArticleIDFromURL returns null, this comparison fails and the key stays "".
                if (GetArticleIDFromURL() == "")
                {
                    // "seacherkeynull" from the URL is treated as no search key.
                    if (GetSearcherFromURL() != "seacherkeynull")
                    {
                        searcherKey = GetSearcherFromURL();
                    }
                }
                return searcherKey;
            }
        }

        /// <summary>
        ///	链接到产品介绍ID
        /// </summary>
        ///
        public string BindParentID
        {
            // The stored value passes through FormatChannelGUID on every read, so
            // FormatCompanyAllInfoData tests and uses the formatted form. The same holds for
            // BindProvideID and BindProductID.
            get { return FormatChannelGUID(bindParentID); }
            set { bindParentID = value; }
        }

        /// <summary>
        ///	链接到供求信息ID
        /// </summary>
        ///
        public string BindProvideID
        {
            get { return FormatChannelGUID(bindProvideID); }
            set { bindProvideID = value; }
        }

        /// <summary>
        ///	链接到产品信息ID
        /// </summary>
        ///
        public string BindProductID
        {
            get { return FormatChannelGUID(bindProductID); }
            set { bindProductID = value; }
        }

        /// <summary>
        ///	每页显示数量
        /// </summary>
        ///
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        ///	行业类别
        /// </summary>
        ///
        public string IndustryType
        {
            get { return industryType; }
            set { industryType = value; }
        }

        /// <summary>
        ///	简介长度
        /// </summary>
        ///
        public int RemarkMaxLength
        {
            get { return remarkMaxLength; }
            set { remarkMaxLength = value; }
        }

        /// <summary>
        ///	列表方向
        /// </summary>
        ///
        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }

        /// <summary>
        ///	列表列数
        /// </summary>
        ///
        public int RepeatColumns
        {
            get { return repeatColumns; }
            set { repeatColumns = value; }
        }

        /// <summary>
        ///	图片显示
        /// </summary>
        ///
        public string PictureVisble
        {
            get { return pictureVisble; }
            set { pictureVisble = value; }
        }

        /// <summary>
        /// 主要的css风格
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }

        /// <summary>
        /// 企业地址是否显示
        /// </summary>
        public string ShowCompanyAddress
        {
            get { return showCompanyAddress; }
            set { showCompanyAddress = value; }
        }

        /// <summary>
        /// 简介是否显示
        /// </summary>
        public string DesVisble
        {
            get { return desVisble; }
            set { desVisble = value; }
        }

        /// <summary>
        /// 行业是否显示
        /// </summary>
        public string IndustryVisble
        {
            get { return industryVisble; }
            set { industryVisble = value; }
        }

        /// <summary>
        /// 企业类型
        /// </summary>
        public string CompanyType
        {
            get { return companyType; }
            set { companyType = value; }
        }

        public string ImgButtonVisble
        {
            get
            {
                // Returns "" when CompanyType has a value and "none" otherwise.
                if (CompanyType != null && CompanyType != "")
                { 
                    return ""; 
                }
                else 
                    return "none";
            }
            
        }

        /// <summary>
        /// mainCssClass的自定义css类名称
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }

        /// <summary>
        /// CssClass
        /// </summary>
        public string CssClass
        {
            get
            {
                // Only the exact value "Custom" swaps in CustomCssClass; any other MainCssClass,
                // including null, is returned as is.
                if (MainCssClass == "Custom") return CustomCssClass;
                else return MainCssClass;
            }
        }

        private CompanyAllInfoHelper CompanyAllInfoHelper
        {
            // Each access asks HelperFactory for the helper; the same applies to the three helper
            // properties below.
            get { return HelperFactory.GetHelper<CompanyAllInfoHelper>(); }
        }

        private CompanyIndustryHelper CompanyIndustryHelper
        {
            get { return HelperFactory.GetHelper<CompanyIndustryHelper>(); }
        }

        private IndustryHelper IndustryHelper
        {
            get { return HelperFactory.GetHelper<IndustryHelper>(); }
        }

        private CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
                // A PageSize of zero or less becomes 1. The pager takes this size before
                // BindingSelect, because the loaders compute their page from it.
                if (PageSize > 0) ; else PageSize = 1;
                CompanyPager.PageSize = PageSize;
                DataGridView.RepeatColumns = RepeatColumns;
                // Only "-1" gives a vertical layout; null or any other value gives a horizontal
                // one.
                if (RepeatDirections != null && RepeatDirections == "-1")
                {
                    DataGridView.RepeatDirection = RepeatDirection.Vertical;
                }
                else
                {
                    DataGridView.RepeatDirection = RepeatDirection.Horizontal;
                }
                BindingSelect();
                // For example, PageSize 10 with 7 records hides the pager. With exactly 10 records
                // it stays visible, because 10 is not greater than 10.
                if (CompanyPager.PageSize > CompanyPager.RecorderCount)
                {
                    CompanyPager.Visible = false;
                }
            
        }

        /// <summary>
        ///		将数据绑定到DataList上
        /// </summary>
        public void BindingSelect()
        {
            // Any address parameter, even an empty one, takes the province path. If industryid is
            // absent it is null, and the loader then counts and queries by province alone.
            if (Request["address"] != null)
            {
                string address = Request["address"];
                string industryid = Request["industryid"];
                BindingDataByProvince(address, industryid);
            }
            else
                if(IndustryTypeID!=null && IndustryTypeID!="")
                {
                    BindingData(IndustryTypeID);
                }
                else
                {
                    Binding();
                }

        }

        /// <summary>
        ///		将数据绑定到DataList上
        /// </summary>
        private void BindingDataByProvince(string province, string industryID)
        {
            // On a cache miss with flag None, the database list is stored. If a flag is set and no
            // list is cached, null is bound, which shows no rows.
            bool cacheEnable = CDHelper.Config.EnableCache == "true";
            List<CompanyBaseInfo> companyAllInfoList = null;
            if (cacheEnable)
            {
                We7Cache cacheService = We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                // The cache key uses the ID after RemoveBracket, while the database query below
                // receives industryID unchanged.
                string tempIndustryID = VelleRix.Helper.RemoveBracket(industryID);
                string cacheKey = string.Format(CacheKeyConstants.Para_CDMODCompanyListControl_DataGridViewByprovince, province, tempIndustryID, CompanyPager.PageIndex, this.ID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                companyAllInfoList = cacheService.RetrieveObject(cacheKey) as List<CompanyBaseInfo>;

                object tempFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (tempFlag != null)
                {
                    flag = (We7Cache.CacheFlag)tempFlag;
                }
                //如果没获取到，就插入一个null对象到里面
                if (companyAllInfoList == null && flag == Jalterel.Cache.We7Cache.CacheFlag.None)
                {
                    // Only this database load assigns CompanyPager.RecorderCount. The stored list
                    // has already been formatted, so cached entries carry truncated remarks and
                    // built URLs, and a cache hit binds them without touching the pager.
                    companyAllInfoList = GetCompanyBaseInfoListFromDB(province, industryID);
                    cacheService.AddObject(cacheKey, companyAllInfoList, true);
                }
            }
            else
            {
                companyAllInfoList = GetCompanyBaseInfoListFromDB(province, industryID);
            }
            DataGridView.DataSource = companyAllInfoList;
            DataGridView.DataBind();
        }

        private List<CompanyBaseInfo> GetCompanyBaseInfoListFromDB(string province, string industryID)
        {

            // The count query and the page query below make the same choice on industryID, so the
            // record total and the rows use the same filter.
            if (industryID != null && industryID != "")
            {
                
                CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetCompanyCountByAddress(province,industryID);
            }
            else
            {
                
                CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetCompanyCountByAddress(province);
            }
            // A negative Count resets the page to 0 before FreshMyself runs. Begin and Count are
            // read only after that, for the row query.
            if (CompanyPager.Count < 0)
            {
                CompanyPager.PageIndex = 0;
            }
            CompanyPager.FreshMyself();


            // With no records, null is returned: no row query runs and no formatting is done.
            if (CompanyPager.RecorderCount < 1)
            {
                return null;
            }
            else
            {
                List<CompanyBaseInfo> companyAllInfoList = null;

                if (industryID != null && industryID != "")
                {

                    companyAllInfoList = CompanyBaseInfoHelper.GetCompanyByIndustry(CompanyPager.Begin, CompanyPager.Count,province,industryID);
                }
                else
                {
                    companyAllInfoList = CompanyBaseInfoHelper.GetCompanyByIndustry(CompanyPager.Begin, CompanyPager.Count,province);
                }
                FormatCompanyAllInfoData(companyAllInfoList);
                return companyAllInfoList;
            }

        }


        /// <summary>
        ///		将数据绑定到DataList上
        /// </summary>
        private void Binding()
        {
            bool cacheEnable = CDHelper.Config.EnableCache == "true";
            List<CompanyBaseInfo> companyAllInfoList = null;
            if (cacheEnable)
            {
                We7Cache cacheService = We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                // The key holds the page index, the control ID and the search term; the other
                // filters come from this control's properties.
                string cacheKey = string.Format(CacheKeyConstants.Para_CDMODCompanyListControl_DataGridView, CompanyPager.PageIndex, this.ID, SearcherKey);

                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                companyAllInfoList = cacheService.RetrieveObject(cacheKey) as List<CompanyBaseInfo>;

                object tempFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (tempFlag != null)
                {
                    flag = (We7Cache.CacheFlag)tempFlag;
                }
                //如果没获取到，就插入一个null对象到里面
                if (companyAllInfoList == null && flag == Jalterel.Cache.We7Cache.CacheFlag.None)
                {
                    companyAllInfoList = GetCompanyBaseInfoListFromDB();
                    cacheService.AddObject(cacheKey, companyAllInfoList, true);
                }
            }
            else
            {
                companyAllInfoList = GetCompanyBaseInfoListFromDB();
            }
            DataGridView.DataSource = companyAllInfoList;
            DataGridView.DataBind();
        }

        private List<CompanyBaseInfo> GetCompanyBaseInfoListFromDB()
        {
            string industryID;
            // The filter order is: the IndustryType name first, then CompanyType, then the search
            // key. An empty SearcherKey is passed through as "".
            if (IndustryType != null && IndustryType != "")
            {
                industryID = IndustryHelper.GetIndustryID(IndustryType.Trim());
                // If the name resolves to "", RecorderCount is not assigned here. The row query
                // below is skipped for the same reason, so the result is null.
                if (industryID != "")
                {
                    CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetCompanyCounts(industryID);
                }
            }
            else
            {
                if (CompanyType != null && CompanyType != "")
                {
                    CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetCompanyCountByVip(CompanyType);
                }
                else
                {
                    CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetSearcherCompanyCount(SearcherKey);
                }
            }
            if (CompanyPager.Count < 0)
            {
                CompanyPager.PageIndex = 0;
            }
            CompanyPager.FreshMyself();


            if (CompanyPager.RecorderCount < 1)
            {
                return null;
            }
            else
            {
                List<CompanyBaseInfo> companyAllInfoList = null;

                if (IndustryType != null && IndustryType != "")
                {
                    // The industry ID is looked up again by the trimmed name; the value from the
                    // count step is not reused.
                    industryID = IndustryHelper.GetIndustryID(IndustryType.Trim());
                    if (industryID != "")
                    {
                        companyAllInfoList = CompanyBaseInfoHelper.GetCompanyByIndustryID(industryID, CompanyPager.Begin, CompanyPager.Count, "Updated");
                    }
                }
                else
                {
                    if (CompanyType != null && CompanyType != "")
                    {
                        // The company-type filter calls GetCompanyByIndustry with CompanyType as
                        // its first argument.
                        companyAllInfoList = CompanyBaseInfoHelper.GetCompanyByIndustry(CompanyType, CompanyPager.Begin, CompanyPager.Count);
                    }
                    else
                    {
                        companyAllInfoList = CompanyBaseInfoHelper.GetCompanyBySearcherName(CompanyPager.Begin, CompanyPager.Count, SearcherKey, "Updated");
                    }

                }
                FormatCompanyAllInfoData(companyAllInfoList);
                return companyAllInfoList;
            }

        }

        protected void Pager_Fired(object sender, EventArgs e)
        {
            // The whole selection runs again, so the request's address and URL pick the same path
            // with the pager's new index.
            BindingSelect();
        }

        /// <summary>
        ///		将数据绑定到DataList上行业编号绑定
        /// </summary>
        private void BindingData(string industryID)
        {
            bool cacheEnable = CDHelper.Config.EnableCache == "true";
            List<CompanyBaseInfo> companyAllInfoList = null;
            if (cacheEnable)
            {
                We7Cache cacheService = We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                // As in the province path, the cache key uses the ID after RemoveBracket, while
                // GetCompanyBaseInfoListFromDB gets the raw industryID.
                string tempIndustryID = VelleRix.Helper.RemoveBracket(industryID);
                string cacheKey = string.Format( CacheKeyConstants.Para_CDMODCompanyListControl_DataGridViewByIndustryID,tempIndustryID,CompanyPager.PageIndex,this.ID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                companyAllInfoList = cacheService.RetrieveObject(cacheKey) as List<CompanyBaseInfo>;

                object tempFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (tempFlag != null)
                {
                    flag = (We7Cache.CacheFlag)tempFlag;
                }
                //如果没获取到，就插入一个null对象到里面
                if (companyAllInfoList == null && flag == Jalterel.Cache.We7Cache.CacheFlag.None)
                {
                    companyAllInfoList = GetCompanyBaseInfoListFromDB(industryID);
                    cacheService.AddObject(cacheKey, companyAllInfoList, true);
                }
            }
            else
            {
                companyAllInfoList = GetCompanyBaseInfoListFromDB(industryID);
            }
            DataGridView.DataSource = companyAllInfoList;
            DataGridView.DataBind();
        }
        private List<CompanyBaseInfo> GetCompanyBaseInfoListFromDB(string industryID)
        {


            // The record total for this path counts only the given industry ID.
            CompanyPager.RecorderCount = CompanyBaseInfoHelper.GetCompanyInfoCountByIndustryID(industryID);

            if (CompanyPager.Count < 0)
            {
                CompanyPager.PageIndex = 0;
            }
            CompanyPager.FreshMyself();
            if (CompanyPager.RecorderCount < 1)
            {
                return null;
            }
            else
            {
                List<CompanyBaseInfo> companyAllInfoList = CompanyBaseInfoHelper.GetCompanyInfoByIndustryID(industryID, CompanyPager.Begin, CompanyPager.Count);

                FormatCompanyAllInfoData(companyAllInfoList);

                return companyAllInfoList;
            }

        }

        /// <summary>
        /// Edits the items in place and returns the same list, or null for null. For example, with
        /// RemarkMaxLength 50, an 80-character remark keeps its first 50 characters.
        /// </summary>
        private List<CompanyBaseInfo> FormatCompanyAllInfoData(List<CompanyBaseInfo> companyAllInfoList)
        {

            if (companyAllInfoList != null)
            {

                foreach (CompanyBaseInfo companyinfo in companyAllInfoList)
                {
                    //简介截取
                    if (RemarkMaxLength > 0 && companyinfo.Remark != null && companyinfo.Remark.Length > RemarkMaxLength)
                    {
                        companyinfo.Remark = companyinfo.Remark.Substring(0, RemarkMaxLength);
                    }
                    //简介是否显示
                    if (desVisble != null && desVisble == "-1")
                    {
                        companyinfo.Remark = "";
                    }
                    else
                    {
                    }

                    //企业地址是否显示
                    if (ShowCompanyAddress != null && ShowCompanyAddress == "-1")
                    {
                        companyinfo.Address = "";
                    }
                    else
                    {
                    }
                    if (BindParentID != null && BindParentID != "")
                    {
                        // The link is the channel's full URL followed by the AccountID from
                        // GUIDToFormatString and ".html". The provide and product links below are
                        // built the same way from their own channels.
                        companyinfo.LinkUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(BindParentID), VelleRix.Helper.GUIDToFormatString(companyinfo.AccountID) + ".html");
                    }

                    if (BindProvideID != null && BindProvideID != "")
                    {
                        companyinfo.ProvideUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(BindProvideID), VelleRix.Helper.GUIDToFormatString(companyinfo.AccountID) + ".html");
                    }

                    if (BindProductID != null && BindProductID != "")
                    {
                        companyinfo.ProductUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(BindProductID), VelleRix.Helper.GUIDToFormatString(companyinfo.AccountID) + ".html");
                    }
                }
            }
            if (companyAllInfoList != null)
            {
                return companyAllInfoList;
            }
            else return null;
        }


        private void Page_Disposed(object sender, EventArgs e)
        {
            // Drops the "TypeID" session entry when the control is disposed.
            Session.Remove("TypeID");
        }
    }

}
