/*
 * Lists product articles in a DataList, either paged and filtered by an industry and a search term
 * from the URL, or as a short unpaged list chosen by tag or recency. Page_Load first calls
 * Initialize, which resolves Industry, SearcherKey and IndustryTypeID, each possibly through the
 * cache. It then configures the pager and layout and binds through BindingArticle for a resolved
 * industry, or through the parameterless BindingData otherwise. Both paths query through
 * GetArticleList and then wrap each Article in ArticleEx with display flags and a time note in
 * FormatArticlesData. For a non-leaf industry, GetArticleExList joins the articles of the
 * industries under it and pages the combined list in memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Jalterel.Cache;
using VelleRix;
using VelleRix.CD;
using VelleRix.CD.Module.Product;
using VelleRix.CD.Module.CompanyInfo;
namespace VelleRix.CD.Web
{
    /// <summary>
    /// 产品列表控件
    /// </summary>
    public class CDMODProductListControl : CDWebControl
    {
        protected DataList ProductListDataList;
        protected HtmlGenericControl PagerDiv;
        protected VelleRix.Controls.Pager PhotosPager;

        #region 属性
        private string bindColumnID;
        /// <summary>
        /// 栏目ID
        /// </summary>
        public string BindColumnID
        {
            // The stored value is passed through base.FormatChannelGUID on every read.
            get { return base.FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }

        private int repeatColumns;
        /// <summary>
        /// 每行显示的列数
        /// </summary>
        public int RepeatColumns
        {
            get { return repeatColumns; }
            set { repeatColumns = value; }
        }

        private string allowPager;
        /// <summary>
        /// 允许分页
        /// </summary>
        public string AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }

        /// <summary>
        /// "-1" raises addCount in GetArticleList from 1 to 101; that value reaches only the
        /// unpaged recency queries.
        /// </summary>
        private string showAtHome;
        /// <summary>
        ///显示在首页产品
        /// </summary>
        public string ShowAtHome
        {
            get { return showAtHome; }
            set { showAtHome = value; }
        }

        /// <summary>
        /// A non-empty Tag switches the unpaged queries from newest-by-Created to tag-based
        /// selection; the paged path ignores it.
        /// </summary>
        private string tag;
        /// <summary>
        /// 标记（有此标记的显示）
        /// </summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private string industryType;
        /// <summary>
        /// 行业类型
        /// </summary>
        public string IndustryType
        {
            get { return industryType; }
            set { industryType = value; }
        }
        /// <summary>
        /// 选中行业的ID
        /// </summary>
        public string IndustryTypeID;
        /// <summary>
        /// 选中行类
        /// </summary>
        public VelleRix.CD.Module.Product.Industry Industry;


        private int pageSize;
        /// <summary>
        /// 一页显示记录数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// "-1" makes paged queries sort by "Index" instead of "Updated"; unpaged queries always
        /// use "Created".
        /// </summary>
        private string orderIndex;
        /// <summary>
        /// 有无次序排序
        /// </summary>
        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }

        private int titleMaxLength = 0;
        /// <summary>
        /// 标题最多显示的字符数
        /// </summary>
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }

        private int summaryMaxLength = 0;
        /// <summary>
        /// 摘要最多显示的字符数
        /// </summary>
        public int SummaryMaxLength
        {
            get { return summaryMaxLength; }
            set { summaryMaxLength = value; }
        }


        /// <summary>
        /// GetArticleList maps "1" to Supply, "2" to Buy and "3" to Famous, with Products
        /// otherwise. FormatArticlesData reads "0" and "1" to set ProvideProduct and BuyProduct.
        /// </summary>
        private string typeSelect;
        /// <summary>
        /// 类型选择
        /// </summary>
        public string TypeSelect
        {
            get { return typeSelect; }
            set { typeSelect = value; }
        }

        /// <summary>
        /// "-1" sets each item's PictureSelect to "none"; any other value leaves it "".
        /// </summary>
        private string pictureVisble;
        /// <summary>
        /// 图片显示
        /// </summary>
        public string PictureVisble
        {
            get { return pictureVisble; }
            set { pictureVisble = value; }
        }

        /// <summary>
        /// "-1" sets ContentProduct to "none"; any other value leaves it "".
        /// </summary>
        private string desVisble;
        /// <summary>
        /// 内容显示
        /// </summary>
        public string DesVisble
        {
            get { return desVisble; }
            set { desVisble = value; }
        }
        /// <summary>
        /// "-1" blanks TimeNote; otherwise DateFormat decides between relative text and a formatted
        /// date.
        /// </summary>
        private string showDate;
        /// <summary>
        /// 发布时间
        /// </summary>
        public string ShowDate
        {
            get { return showDate; }
            set { showDate = value; }
        }

        /// <summary>
        /// The sense is the reverse of PictureVisble: "-1" gives LookSelect "" and any other value
        /// gives "none".
        /// </summary>
        private string lookVisble;
        /// <summary>
        /// 联系TA显示
        /// </summary>
        public string LookVisble
        {
            get { return lookVisble; }
            set { lookVisble = value; }
        }

        /// <summary>
        /// Unless this is "-1", GetCompanyName returns "" without a lookup.
        /// </summary>
        private string showCompanyName;
        /// <summary>
        /// 发布公司
        /// </summary>
        public string ShowCompanyName
        {
            get { return showCompanyName; }
            set { showCompanyName = value; }
        }

        /// <summary>
        /// Unless this is "-1", GetCompanyAddress returns "" without a lookup.
        /// </summary>
        private string showCompanyAddress;
        /// <summary>
        /// 公司地区
        /// </summary>
        public string ShowCompanyAddress
        {
            get { return showCompanyAddress; }
            set { showCompanyAddress = value; }
        }

        /// <summary>
        /// Null or empty gives relative text from GetTimeNote; otherwise this is passed to
        /// DateTime.ToString as the format for Updated.
        /// </summary>
        private string dateFormat;
        /// <summary>
        /// 发布时间格式
        /// </summary>
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        private string repeatDirections;
        /// <summary>
        /// 显示方向
        /// </summary>
        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }

        private string mainCssClass;
        /// <summary>
        /// CSS类
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }

        private string customCssClass;
        /// <summary>
        /// 自定义CSS类
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        /// <summary>
        /// CSS类属性
        /// </summary>
        public string CssClass
        {
            get
            {
                if (MainCssClass == "Custom") return CustomCssClass;
                return MainCssClass;
            }
        }
        #endregion

        /// <summary>
        /// Each read of this and the helper properties below calls HelperFactory.GetHelper again.
        /// </summary>
        protected VelleRix.CD.Module.Product.ProductHelper ProductHelper
        {
            get
            {
                return HelperFactory.GetHelper<VelleRix.CD.Module.Product.ProductHelper>();
            }
        }

        protected VelleRix.CD.Module.CompanyInfo.CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                return HelperFactory.GetHelper<CompanyBaseInfoHelper>();
            }
        }
        protected CompanyExtendInfoHelper CompanyExtendInfoHelper
        {
            get
            {
                return HelperFactory.GetHelper<CompanyExtendInfoHelper>();
            }

        }

        protected VelleRix.CD.Module.Product.IndustryHelper IndustryHelper
        {
            get
            {
                return HelperFactory.GetHelper<VelleRix.CD.Module.Product.IndustryHelper>();
            }
        }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SearcherKey;
        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            #region 页面初始化
            // Initialize fills Industry, SearcherKey and IndustryTypeID from the URL on every
            // request, so a pager postback keeps the industry and the search.
            Initialize();
            #endregion

            #region 分页处理
            // A page size of zero or less is raised to 1, so the paged queries and the in-memory
            // GetRange below never work with a page of size 0.
            if (!(PageSize > 0)) PageSize = 1;
            PhotosPager.PageSize = PageSize;
            ProductListDataList.RepeatColumns = RepeatColumns;
            #endregion

            #region 显示方向的处理
            if (RepeatDirections != null && RepeatDirections == "-1")
            {
                ProductListDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                ProductListDataList.RepeatDirection = RepeatDirection.Horizontal;
            }
            #endregion

            #region 绝对对行业分类与非行业分类进行处理
            //对含有行业分类的的判断
            if (AllowPager != null && AllowPager == "-1")
            {
                // The industry path needs paging turned on and a non-empty IndustryTypeID. If
                // Initialize found no Industry for that ID, the unfiltered list is shown instead.
                if (IndustryTypeID != null && IndustryTypeID != "")//对点击了行业分布的操作
                {
                    if (Industry != null)
                    {
                        BindingArticle(Industry);
                    }
                    else
                    {
                        BindingData();
                    }
                }
                else//没有点击行业分布的操作
                {
                    BindingData();
                }
            }
            else//没有分页的
            {
                // Binding here runs on every request, postbacks included; a page-change event then
                // binds again through PhotosPager_Fired, which runs after Page_Load.
                BindingData();
            }
            #endregion

            #region 判断是否显示分页
            if (AllowPager != null && AllowPager == "-1")
            {
            }
            else
            {
                // The pager is hidden with CSS display rather than Visible, so its markup is still
                // rendered.
                PagerDiv.Style["display"] = "none";

            }
            // DataBind on the whole control evaluates the binding expressions of the control and
            // its children, including the DataList bound just above.
            this.DataBind();
            // The pager is hidden only when the page size is larger than the record count: 10
            // against 9 hides it, 10 against 10 keeps it.
            if (PhotosPager.PageSize > PhotosPager.RecorderCount)
            {
                PagerDiv.Style["display"] = "none";

            }
            #endregion

        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void Initialize()
        {
            // Caching is on only when the setting equals exactly "true".
            bool enableCache = CDHelper.Config.EnableCache == "true";
            We7Cache cacheService = null;
            #region 对Industry进行处理，是否使用缓存的标识

            #region 对Industry进行处理
            // The industry is the one the URL names.
            IndustryTypeID = GetArticleIDFromURL();
            VelleRix.CD.Module.Product.Industry _Industry = null;

            We7Cache.CacheFlag flag;
            string _IndustryID, industryKey;
            object temp;
            if (enableCache)
            {
                flag = We7Cache.CacheFlag.NullFlag;
                cacheService = We7Cache.GetCacheService();
                _IndustryID = "";
                // A null ID leaves _IndustryID as "", so the key is formatted with an empty ID.
                if (IndustryTypeID != null)
                {
                    // The brackets are removed only for the cache key; GetIndustry still receives
                    // the raw IndustryTypeID.
                    _IndustryID = VelleRix.Helper.RemoveBracket(IndustryTypeID);
                }
                industryKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_Industry, _IndustryID);
                //检查缓存是否文件失效
                CachesFileMonitor.CheckAndRemoveCache(industryKey, cacheService);

                _Industry = cacheService.RetrieveObject(industryKey) as VelleRix.CD.Module.Product.Industry;
                temp = cacheService.RetrieveOriginObject(industryKey + "flag");
                if (temp != null)
                {
                    flag = (We7Cache.CacheFlag)temp;
                }

                // The industry is loaded and stored only when the cache has no object and no flag
                // for this key.
                if (_Industry == null && flag == We7Cache.CacheFlag.NullFlag)
                {
                    _Industry = IndustryHelper.GetIndustry(IndustryTypeID);
                    cacheService.AddObject(industryKey, _Industry, true);
                }
            }
            else
            {
                _Industry = IndustryHelper.GetIndustry(IndustryTypeID);
            }
            Industry = _Industry;
            #endregion

            #region 对searchKey进行处理
            string _SearcherKey = null;
            if (enableCache)
            {
                flag = We7Cache.CacheFlag.NullFlag;
                // This key holds the control ID and the URL's search term.
                industryKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_SearcherKey, this.ID, GetSearcherFromURL());
                //检查缓存是否文件失效
                CachesFileMonitor.CheckAndRemoveCache(industryKey, cacheService);

                _SearcherKey = cacheService.RetrieveObject(industryKey) as string;
                temp = cacheService.RetrieveOriginObject(industryKey + "flag");
                if (temp != null)
                {
                    flag = (We7Cache.CacheFlag)temp;
                }

                // A search term is used only when the URL has no article ID, and the literal
                // "seacherkeynull" stands for no search. An empty ID with term "pump" gives
                // "pump"; a non-empty ID gives "".
                if ((_SearcherKey == null) && flag == We7Cache.CacheFlag.NullFlag)
                {
                    _SearcherKey = "";
                    if (GetArticleIDFromURL() == "")
                    {
                        if (GetSearcherFromURL() != "seacherkeynull")
                        {
                            _SearcherKey = GetSearcherFromURL();
                        }
                    }
                    cacheService.AddObject(industryKey, _SearcherKey, true);
                }
            }
            else
            {
                _SearcherKey = "";
                if (GetArticleIDFromURL() == "")
                {
                    if (GetSearcherFromURL() != "seacherkeynull")
                    {
                        _SearcherKey = GetSearcherFromURL();
                    }
                }
            }
            SearcherKey = _SearcherKey;
            #endregion

            #region 对IndustryTypeID进行处理
            // This block reuses _SearcherKey to hold the industry ID, which is re-read from the
            // URL and cached per control ID and ID.
            if (enableCache)
            {
                flag = We7Cache.CacheFlag.NullFlag;
                industryKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_IndustryTypeID, this.ID, IndustryTypeID);
                //检查缓存是否文件失效
                CachesFileMonitor.CheckAndRemoveCache(industryKey, cacheService);

                _SearcherKey = cacheService.RetrieveObject(industryKey) as string;
                temp = cacheService.RetrieveOriginObject(industryKey + "flag");
                if (temp!=null)
                {
                    flag = (We7Cache.CacheFlag)temp;
                }

                if ((_SearcherKey == null) && flag == We7Cache.CacheFlag.NullFlag)
                {
                    _SearcherKey = GetArticleIDFromURL();
                    cacheService.AddObject(industryKey, _SearcherKey, true);
                }
            }
            else
            {
                _SearcherKey = GetArticleIDFromURL();
            }
            // IndustryTypeID is overwritten with the value taken from the cache or re-read from
            // the URL.
            IndustryTypeID = _SearcherKey;
            #endregion
            #endregion
        }

        /// 根据行业ID与结点的类型查找内容
        /// <summary>
        /// 根据行业ID与节点类型查找内容
        /// </summary>
        /// <param name="industryID">行业ID</param>
        /// <param name="levelType">节点类型,1是最近末节点</param>
        /// <returns>Article类</returns>
        private List<Article> BindingData(string industryID, string levelType)
        {
            // Used both for the unfiltered list (empty ID) and for single industries. Results are
            // cached per control ID, industry, levelType, page index and SearcherKey, so each leaf
            // that GetArticleExList visits has its own entry.
            bool enableCache = CDHelper.Config.EnableCache == "true";
            List<Article> articleList = null;
            if (enableCache)
            {
                We7Cache cacheService = We7Cache.GetCacheService();
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.NullFlag;
                string _IndustryID = VelleRix.Helper.RemoveBracket(industryID);
                //在没有筛选的情况下数据到首页
                string articleListKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_ArticleList, this.ID, _IndustryID, levelType, PhotosPager.PageIndex, SearcherKey);
                //检查缓存是否文件失效
                CachesFileMonitor.CheckAndRemoveCache(articleListKey, cacheService);

                articleList = cacheService.RetrieveObject(articleListKey) as List<Article>;
                object temp = cacheService.RetrieveOriginObject(articleListKey + "flag");
                if (temp != null)
                {
                    flag = (We7Cache.CacheFlag)temp;
                }

                // On a cache hit GetArticleList is skipped; PhotosPager then reads the
                // RecorderCount it stored for this URL.
                if (articleList == null && flag == We7Cache.CacheFlag.NullFlag)
                {

                    articleList = GetArticleList(industryID, levelType);
                    cacheService.AddObject(articleListKey, articleList, true);
                }
            }
            else
            {
                articleList = GetArticleList(industryID, levelType);
            }
            return articleList;
        }



        /// <summary>
        /// 获取数据
        /// </summary>
        private List<Article> GetArticleList(string industryID, string levelType)
        {
            List<Article> articleList = null;
            #region 是否显示首页产品
            // addCount reaches ArticleHelper only in the unpaged recency queries below; it is 1 by
            // default and 101 when ShowAtHome is "-1".
            int addCount = 1;
            if (ShowAtHome != null && ShowAtHome == "-1") addCount = 100 + addCount;
            #endregion

            #region 是否进行次序排序
            string tempOrderIndex = "Updated";
            if (OrderIndex != null && OrderIndex == "-1") tempOrderIndex = "Index";
            #endregion

            #region 类型选择
            string tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Products);

            #region 判断产品类型
            // Each test is separate, so only an exact "1", "2" or "3" changes the type; "0", null
            // or any other value stays Products.
            if (typeSelect != null && typeSelect == "1")
            {
                tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Supply);
            }
            if (typeSelect != null && typeSelect == "2")
            {
                tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Buy);
            }
            if (typeSelect != null && typeSelect == "3")
            {
                tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Famous);
            }
            #endregion
            #endregion

            #region 数据显示过程

            // The paged path sets the pager's record count and range before querying. The unpaged
            // path always takes the first PageSize records and leaves the pager alone.
            if (AllowPager != null && AllowPager == "-1")
            {
                //没有选择行业类
                if (industryID == "")
                {
                    //没有搜索
                    if (SearcherKey == "")
                    {
                        // Both query pairs set RecorderCount and PageSize before FreshMyself, so
                        // Begin and Count match the current page.
                        PhotosPager.RecorderCount = ArticleHelper.ProductCount(tempTypeSelect);
                        PhotosPager.PageSize = PageSize;
                        PhotosPager.FreshMyself();
                        articleList = ArticleHelper.GetProductArticle(PhotosPager.Begin, PhotosPager.Count, tempOrderIndex, tempTypeSelect);
                    }
                    else//有搜索
                    {
                        PhotosPager.RecorderCount = ArticleHelper.ProductCount(tempTypeSelect, this.SearcherKey);
                        PhotosPager.PageSize = PageSize;
                        PhotosPager.FreshMyself();
                        articleList = ArticleHelper.GetProductArticle(PhotosPager.Begin, PhotosPager.Count, tempOrderIndex, tempTypeSelect, this.SearcherKey);
                    }
                }
                else//选择了行业类
                {
                    // The count comes back as a string and is read with int.Parse, so it has to be
                    // numeric text, or a FormatException is thrown.
                    string articleCount = ArticleHelper.GetArticleCountByIndustryID(industryID, tempTypeSelect);
                    // levelType "" pages in the database. levelType "1" fetches every record of
                    // that industry from 0 without using the pager, for GetArticleExList to page
                    // in memory. Any other levelType leaves the list null.
                    if (levelType == "")
                    {
                        PhotosPager.RecorderCount = int.Parse(articleCount);
                        PhotosPager.PageSize = PageSize;
                        PhotosPager.FreshMyself();
                        articleList = ArticleHelper.GetArticleByIndustryID(industryID, PhotosPager.Begin, PhotosPager.Count, tempOrderIndex, tempTypeSelect);
                    }
                    if (levelType == "1")
                    {
                        articleList = ArticleHelper.GetArticleByIndustryID(industryID, 0, int.Parse(articleCount), tempOrderIndex, tempTypeSelect);
                    }
                }
            }
            else
            {
                //没有选择行业类
                if (industryID == "")
                {
                    // Without paging, the first PageSize records are taken by tag when Tag is set,
                    // and otherwise newest first by "Created".
                    if (Tag != null && Tag.Length > 0)
                    {
                        articleList = ArticleHelper.GetProductArticleByTag(0, PageSize, Tag, tempTypeSelect);
                    }
                    else
                    {
                        articleList = ArticleHelper.GetProductArticle(0, PageSize, "Created", tempTypeSelect, addCount);
                    }

                }
                else//选择了行业类
                {
                    if (Tag != null && Tag.Length > 0)
                    {
                        articleList = ArticleHelper.GetProductArticleByTag(0, PageSize, Tag, tempTypeSelect, industryID);
                    }
                    else
                    {
                        articleList = ArticleHelper.GetProductArticle(0, PageSize, "Created", tempTypeSelect, addCount, industryID);
                    }

                }
            }
            #endregion

            #region 绑定之前进行链接URL赋值
            // The LinkUrl and trimming set here are done again in FormatArticlesData, which
            // replaces LinkUrl with a URL built from the owner channel.
            if (articleList != null)
            {
                foreach (Article item in articleList)
                {
                    item.LinkUrl = item.ChannelFullUrl;
                    if (TitleMaxLength > 0 && item.Title != null && item.Title.Length > TitleMaxLength)
                    {
                        item.Title = item.Title.Substring(0, TitleMaxLength);
                    }
                    if (SummaryMaxLength > 0 && item.Description != null && item.Description.Length > SummaryMaxLength)
                    {
                        item.Description = item.Description.Substring(0, SummaryMaxLength);
                    }
                }
            }
            #endregion
            return articleList;
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindingArticle(VelleRix.CD.Module.Product.Industry industry)
        {
            // A null industry binds nothing and leaves the DataList's previous source in place.
            List<ArticleEx> articleData = null;
            if (industry != null)
            {
                string industryId = industry.ID;
                // Only IfLeaf "1" counts as a leaf and is paged by the database. Any other value
                // collects the industries under this ID through GetArticleExList.
                if (industry.IfLeaf == "1")
                {
                    List<Article> articleList = BindingData(industryId, "");
                    articleData = FormatArticlesData(articleList);
                }
                else
                {
                    bool enableCache = CDHelper.Config.EnableCache == "true";
                    if (enableCache)
                    {
                        We7Cache cacheService = We7Cache.GetCacheService();
                        We7Cache.CacheFlag flag = We7Cache.CacheFlag.NullFlag;
                        string _IndustryID = VelleRix.Helper.RemoveBracket(industryId);
                        // This key holds the control ID, the bracket-free industry ID and the page
                        // index, and caches the already formatted ArticleEx page.
                        string articleDataKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_Article, this.ID, _IndustryID, PhotosPager.PageIndex);
                        //检查缓存是否文件失效
                        CachesFileMonitor.CheckAndRemoveCache(articleDataKey, cacheService);


                        articleData = cacheService.RetrieveObject(articleDataKey) as List<ArticleEx>;
                        object temp = cacheService.RetrieveOriginObject(articleDataKey + "flag");
                        if (temp != null)
                        {
                            flag = (We7Cache.CacheFlag)temp;
                        }

                        if (articleData == null && flag == We7Cache.CacheFlag.NullFlag)
                        {

                            articleData = GetArticleExList(industryId);
                            cacheService.AddObject(articleDataKey, articleData, true);
                        }
                    }
                    else
                    {
                        articleData = GetArticleExList(industryId);
                    }
                }
                ProductListDataList.DataSource = articleData;
                ProductListDataList.DataBind();
            }
        }
        /// <summary>
        /// 获取所有符合条件的记录
        /// </summary>
        private List<ArticleEx> GetArticleExList(string industryID)
        {
            List<Article> articleList = new List<Article>();
            //清空件的记录
            IndustryHelper.SubIDs = new List<string>();
            // Every ID returned is queried with levelType "1", and each result is appended in the
            // order the IDs come back.
            List<string> ids = IndustryHelper.GetAllLastByParentID(industryID);
            if (ids != null)
            {
                foreach (string item in ids)
                {
                    List<Article> td = BindingData(item, "1");
                    if (td != null)
                    {
                        articleList.AddRange(td);
                    }
                }
            }
            // Paging happens in memory here. With 25 joined articles and a page size of 10, the
            // third page is GetRange(Begin, Count) over the last 5, assuming Begin 20 and Count 5.
            // GetRange throws if Begin plus Count runs past the list.
            PhotosPager.RecorderCount = articleList.Count;
            PhotosPager.PageSize = PageSize;
            PhotosPager.FreshMyself();
            articleList = articleList.GetRange(PhotosPager.Begin, PhotosPager.Count);
            List<ArticleEx> articlesData = FormatArticlesData(articleList);
            return articlesData;
        }
        /// <summary>
        /// 获取公司名称
        /// </summary>
        /// <param name="accountID">账号ID</param>
        /// <returns>公司名称</returns>
        public string GetCompanyName(string accountID)
        {
            // Only "-1" looks anything up; any other value returns "" at once.
            if (ShowCompanyName != null && ShowCompanyName == "-1")
            {
                bool enableCache = CDHelper.Config.EnableCache == "true";
                string companyNameStr = null;
                if (enableCache)
                {
                    We7Cache cacheService = We7Cache.GetCacheService();
                    We7Cache.CacheFlag flag = We7Cache.CacheFlag.NullFlag;
                    string _AccountID = VelleRix.Helper.RemoveBracket(accountID);
                    String companyNameKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_CompanyName, _AccountID);
                    //检查缓存是否文件失效
                    CachesFileMonitor.CheckAndRemoveCache(companyNameKey, cacheService);


                    companyNameStr = cacheService.RetrieveObject(companyNameKey) as string;
                    object temp = cacheService.RetrieveOriginObject(companyNameKey + "flag");
                    if (temp != null)
                    {
                        flag = (We7Cache.CacheFlag)temp;
                    }
                    // A missing company is cached as "", which is not null, so later calls find it
                    // and skip the database.
                    if (companyNameStr == null && flag == We7Cache.CacheFlag.NullFlag)
                    {
                        CompanyBaseInfo desCompanyBaseInfo = new CompanyBaseInfo();
                        // The CompanyBaseInfo created on the line above is replaced straight away
                        // by the result of GetCompany.
                        desCompanyBaseInfo = CompanyBaseInfoHelper.GetCompany(accountID);
                        if (desCompanyBaseInfo != null)
                        {
                            companyNameStr = desCompanyBaseInfo.CompanyName;
                        }
                        else
                        {
                            companyNameStr = "";
                        }
                        cacheService.AddObject(companyNameKey, companyNameStr, true);
                    }
                }
                else
                {
                    CompanyBaseInfo desCompanyBaseInfo = new CompanyBaseInfo();
                    desCompanyBaseInfo = CompanyBaseInfoHelper.GetCompany(accountID);
                    if (desCompanyBaseInfo != null)
                    {
                        companyNameStr = desCompanyBaseInfo.CompanyName;
                    }
                    else
                    {
                        companyNameStr = "";
                    }
                }
                return companyNameStr;
            }
            return "";

        }
        /// <summary>
        /// 获取公司地址
        /// </summary>
        /// <param name="accountID">账号ID</param>
        /// <returns>公司地区</returns>
        public string GetCompanyAddress(string accountID)
        {
            if (ShowCompanyAddress != null && ShowCompanyAddress == "-1")
            {
                bool enableCache = CDHelper.Config.EnableCache == "true";
                string companyAddressStr = null;
                if (enableCache)
                {
                    We7Cache cacheService = We7Cache.GetCacheService();
                    We7Cache.CacheFlag flag = We7Cache.CacheFlag.NullFlag;
                    string _AccountID = VelleRix.Helper.RemoveBracket(accountID);
                    String companyAddressKey = String.Format(CacheKeyConstants.Para_CDMODProductListControl_CompanyAddress, _AccountID);
                    //检查缓存是否文件失效
                    CachesFileMonitor.CheckAndRemoveCache(companyAddressKey, cacheService);


                    companyAddressStr = cacheService.RetrieveObject(companyAddressKey) as string;
                    object temp = cacheService.RetrieveOriginObject(companyAddressKey + "flag");
                    if (temp != null)
                    {
                        flag = (We7Cache.CacheFlag)temp;
                    }
                    // This test repeats the outer condition and is true here, so every call reads
                    // the address from the database and stores it again, replacing what was
                    // retrieved above.
                    if (ShowCompanyAddress != null && ShowCompanyAddress == "-1")
                    {
                        companyAddressStr = GetCompanyAddressFromDB(accountID);
                        cacheService.AddObject(companyAddressKey, companyAddressStr, true);
                    }
                }
                else
                {
                    companyAddressStr = GetCompanyAddressFromDB(accountID);
                }
                return companyAddressStr;
            }
            return "";
        }
        /// <summary>
        /// 从数据中获取公司地区
        /// </summary>
        /// <param name="accountID">账号ID</param>
        /// <returns>公司地区</returns>
        private string GetCompanyAddressFromDB(string accountID)
        {
            string companyAddress = "";
            VelleRix.CD.Module.CompanyInfo.CompanyBaseInfo desCompanyBaseInfo = new CompanyBaseInfo();
            desCompanyBaseInfo = CompanyBaseInfoHelper.GetCompany(accountID);
            if (desCompanyBaseInfo != null)
            {
                string addressStr = desCompanyBaseInfo.Address;
                if (addressStr != null && addressStr != "")
                {
                    // Only addresses with at least one '-' are shown. The first two parts are
                    // wrapped as, for example, "A-B-C" → "〖A/B〗"; an address without '-' gives "".
                    if (addressStr.Split('-').Length > 1)
                    {
                        StringBuilder sh = new StringBuilder();
                        sh.Append("〖");
                        sh.Append(addressStr.Split('-')[0]);
                        sh.Append("/");
                        sh.Append(addressStr.Split('-')[1]);
                        sh.Append("〗");
                        companyAddress = sh.ToString();
                    }
                }
            }
            return companyAddress;
        }
        /// <summary>
        /// 翻页操作
        /// </summary>
        protected void PhotosPager_Fired(object sender, EventArgs e)
        {
            // Only an empty IndustryTypeID selects the unfiltered list. An ID that names no
            // industry goes to BindingArticle, which binds nothing when Industry is null.
            if (IndustryTypeID == "")
            {
                BindingData();
            }
            else
            {
                BindingArticle(Industry);
            }
        }


        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindingData()
        {
            // Passing "" for both the industry and levelType sends GetArticleList to its
            // no-industry branches. SearcherKey still filters when paging is on.
            List<Article> articleList = new List<Article>();
            articleList = BindingData("", "");
            List<ArticleEx> articleExList = new List<ArticleEx>();
            articleExList = FormatArticlesData(articleList);
            ProductListDataList.DataSource = articleExList;
            ProductListDataList.DataBind();
        }


        /// <summary>
        /// 重新组合列表结构
        /// </summary>
        /// <param name="articleList">文章列表</param>
        /// <returns>扩展后的列表</returns>
        private List<ArticleEx> FormatArticlesData(List<Article> articleList)
        {
            #region 格式化
            List<ArticleEx> adList = new List<ArticleEx>();
            if (articleList != null)
            {
                foreach (Article ad in articleList)
                    #region 数据处理过程
                {
                    // LinkUrl is rebuilt from the full URL of the article's owner channel,
                    // replacing the value set in GetArticleList.
                    ad.LinkUrl = ad.GetFullUrlWithChannel(base.ChannelHelper.GetFullUrl(ad.OwnerID)); ;
                    if (TitleMaxLength > 0 && ad.Title != null && ad.Title.Length > TitleMaxLength)
                    {
                        ad.Title = ad.Title.Substring(0, TitleMaxLength);
                    }
                    if (SummaryMaxLength > 0 && ad.Description != null && ad.Description.Length > SummaryMaxLength)
                    {
                        ad.Description = ad.Description.Substring(0, SummaryMaxLength);
                    }

                    ArticleEx dI = new ArticleEx();
                    // Import copies only the listed fields, so other Article properties stay at
                    // their defaults on the ArticleEx.
                    dI.Import(ad);
                    // Each flag is set to "" or "none".
                    if (PictureVisble != null && PictureVisble == "-1")
                    {
                        dI.PictureSelect = "none";
                    }
                    else
                    {
                        dI.PictureSelect = "";
                    }
                    if (LookVisble != null && LookVisble == "-1")
                    {
                        dI.LookSelect = "";
                    }
                    else
                    {
                        dI.LookSelect = "none";
                    }
                    // "0" shows ProvideProduct and "1" shows BuyProduct; any other value,
                    // including "2" and "3", sets both to "none".
                    if (typeSelect != null && typeSelect == "0")
                    {
                        dI.ProvideProduct = "";
                    }
                    else
                    {
                        dI.ProvideProduct = "none";
                    }
                    if (typeSelect != null && typeSelect == "1")
                    {
                        dI.BuyProduct = "";
                    }
                    else
                    {
                        dI.BuyProduct = "none";
                    }
                    if (DesVisble != null && DesVisble == "-1")
                    {
                        dI.ContentProduct = "none";
                    }
                    else
                    {
                        dI.ContentProduct = "";
                    }
                    adList.Add(dI);
                    #endregion
                }
            } 
            #endregion
         
         
            // The current time is read once, so every item's relative note is measured against the
            // same instant.
            DateTime nowTime = DateTime.Now;
            foreach (ArticleEx ae in adList)
            {
                if (ShowDate != null && ShowDate == "-1")
                {
                    ae.TimeNote = "";
                }
                else
                {
                    if (DateFormat == null || DateFormat == "")
                    {
                        TimeSpan ts = nowTime - ae.Updated;
                        ae.TimeNote = GetTimeNote(ts);
                    }
                    else
                    {
                        // DateFormat is used as a standard or custom DateTime format string, and
                        // an invalid one throws a FormatException.
                        ae.TimeNote = ae.Updated.ToString(DateFormat);
                    }
                }
            }
            // adList is never null here, so an empty list is returned when articleList is null or
            // empty.
            if (adList != null)
                return adList;
            else
                return null;
        }
        /// <summary>
        /// 时间说明
        /// </summary>
        /// <param name="ts">时间间隔</param>
        /// <returns>时间描述</returns>
        private string GetTimeNote(TimeSpan ts)
        {
            // Thresholds are checked from largest to smallest, and N0 rounds the total. For
            // example, 42 hours is 1.75 days and shows "2天以前"; 90 seconds shows "2分钟以前"; under a
            // minute, or a negative span, gives "刚才".
            if (ts >= new TimeSpan(1, 0, 0, 0))
            {
                return string.Format("{0:N0}天以前", ts.TotalDays);
            }
            else if (ts >= new TimeSpan(1, 0, 0))
            {
                return string.Format("{0:N0}小时以前", ts.TotalHours);
            }
            else if (ts >= new TimeSpan(0, 1, 0))
            {
                return string.Format("{0:N0}分钟以前", ts.TotalMinutes);
            }
            else
            {
                return "刚才";
            }
        }

        /// <summary>
        /// 扩展Article
        /// </summary>
        [Serializable]
        public class ArticleEx : Article
        {
            /// <summary>
            /// 图片选择
            /// </summary>
            public string PictureSelect
            {
                get { return pictureSelect; }
                set { pictureSelect = value; }
            }
            /// <summary>
            /// 联系Ta的显示
            /// </summary>
            public string LookSelect
            {
                get { return lookSelect; }
                set { lookSelect = value; }
            }
            /// <summary>
            /// 出售产品
            /// </summary>
            public string ProvideProduct
            {
                get { return provideProduct; }
                set { provideProduct = value; }
            }
            /// <summary>
            /// 求购产品
            /// </summary>
            public string BuyProduct
            {
                get { return buyProduct; }
                set { buyProduct = value; }
            }
            /// <summary>
            /// 时间描述
            /// </summary>
            public string TimeNote
            {
                get { return timeNote; }
                set { timeNote = value; }
            }
            /// <summary>
            /// 产品内容的显示
            /// </summary>
            public string ContentProduct
            {
                get { return contentProduct; }
                set { contentProduct = value; }
            }
            /// <summary>
            /// Every flag starts as "", so an ArticleEx built outside FormatArticlesData shows all
            /// sections and has an empty time note.
            /// </summary>
            private string pictureSelect = "";
            private string lookSelect = "";
            private string provideProduct = "";
            private string buyProduct = "";
            private string timeNote = "";
            private string contentProduct = "";

            /// <summary>
            /// Only these nine fields are copied, so the ArticleEx holds LinkUrl exactly as
            /// FormatArticlesData set it before the call.
            /// </summary>
            public void Import(Article it)
            {
                this.Created = it.Created;
                this.Updated = it.Updated;
                this.Description = it.Description;
                this.ID = it.ID;
                this.Title = it.Title;
                this.LinkUrl = it.LinkUrl;
                this.Thumbnail = it.Thumbnail;
                this.AccountID = it.AccountID;
                this.Content = it.Content;
            }
        }
    }
}
