/*
 * Shows a paged list of product articles for one account, whose ID comes from the URL through
 * GetArticleIDFromURL. Page_Load copies the page size, column count and repeat direction onto the
 * DataList and the pager. It binds only on the first request and hides the pager block when there
 * is less than one page of records. Later page changes rebind through PhotosPager_Fired.
 * BindingData takes the list from the cache, keyed by control ID and page index, or else calls
 * GetArticleList, which sets the pager's record count, fetches the page from ArticleHelper and
 * trims titles and descriptions.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Jalterel.Cache;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 公司产品列表控件
    /// </summary>
    public class CDMODProductListByCompanyControl : CDWebControl
    {
        protected DataList ProductListDataList;
        protected HtmlGenericControl PagerDiv;
        protected VelleRix.Controls.Pager PhotosPager;

        /// <summary>
        /// Read from the URL on every access, so GetArticleList passes the same account to both the
        /// count query and the page query.
        /// </summary>
        public string AccountID
        {
            get
            {
                return GetArticleIDFromURL();
            }
           
        }  

        #region 属性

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
        /// Zero or less turns trimming off. A positive value cuts longer titles down to that many
        /// characters; for example, 5 turns a 12-character title into its first 5.
        /// </summary>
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
        /// Only the exact string "-1" gives vertical layout; null or any other value gives
        /// horizontal.
        /// </summary>
        private string repeatDirections;
        /// <summary>
        /// 显示方向
        /// </summary>
        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }

        /// <summary>
        /// The value "-1" switches the query to the Famous product type and to a fixed first page
        /// that ignores the pager's position.
        /// </summary>
        private string productType;
        /// <summary>
        /// 类型选择
        /// </summary>
        public string ProductType
        {
            get { return productType; }
            set { productType = value; }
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
            // The exact value "Custom" returns CustomCssClass; anything else, null included,
            // returns MainCssClass unchanged.
            get
            {
                if (MainCssClass == "Custom") return CustomCssClass;
                return MainCssClass;
            }
        }

        #endregion


        protected void Page_Load(object sender, EventArgs e)
        {

            #region 分页处理
            // A page size of zero or less is raised to 1, so the pager and the queries below get
            // at least one record per page.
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

            // Postbacks skip binding here, and the DataList keeps its items through view state; a
            // page change rebinds in PhotosPager_Fired, which runs after Page_Load.
            if (!IsPostBack)
            {
                BindingData();
            }
            // This compares the record count with the page size as adjusted above. With 7 records
            // and a page size of 10 the pager is hidden; with exactly 10 it stays visible.
            if (PhotosPager.RecorderCount < pageSize)
            {
                PagerDiv.Visible = false;
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindingData()
        {
            // Caching is on only when the setting equals exactly "true"; "True" or an empty value
            // turns it off.
            bool enableCache = CDHelper.Config.EnableCache == "true";
            List<Article> articleList = null;
            if (enableCache)
            {
                We7Cache cacheService = We7Cache.GetCacheService();
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.NullFlag;
                // The key is built from this control's ID and the current page index, so each page
                // of each control instance has its own entry.
                string articleListKey = String.Format(CacheKeyConstants.Para_CDMODProductListByCompanyControl_ProductListDataList, this.ID, PhotosPager.PageIndex);
                //检查缓存是否文件失效
                CachesFileMonitor.CheckAndRemoveCache(articleListKey, cacheService);


                articleList = cacheService.RetrieveObject(articleListKey) as List<Article>;
                // A companion entry under the same key plus "flag" can hold a CacheFlag. The
                // database is queried only when no list was found and the flag is still NullFlag.
                object temp = cacheService.RetrieveOriginObject(articleListKey + "flag");
                if (temp != null)
                {
                    flag = (We7Cache.CacheFlag)temp;
                }

                // On a cache hit GetArticleList is skipped; PhotosPager then reads the
                // RecorderCount it stored for this URL.
                if (articleList == null && flag == We7Cache.CacheFlag.NullFlag)
                {

                    articleList = GetArticleList();
                    cacheService.AddObject(articleListKey, articleList, true);
                }
            }
            else
            {
                articleList = GetArticleList();
            }
            // When no records exist, GetArticleList returns an empty list rather than null.
            ProductListDataList.DataSource = articleList;
            ProductListDataList.DataBind();
        }

        /// <summary>
        /// 翻页
        /// </summary>
        protected void PhotosPager_Fired(object sender, EventArgs e)
        {
            // The pager's PageIndex has already changed at this point, so both the cache key and
            // PhotosPager.Begin point to the new page.
            BindingData();
        }


        /// <summary>
        /// 获取公司的产品与求购信息
        /// </summary>
        /// <returns>产品列表</returns>
        private List<Article> GetArticleList()
        {


            List<Article> articleList = new List<Article>();
            #region 类型选择
            // Products is the default type; only ProductType "-1" replaces it with Famous.
            string tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Products);

            #region 判断产品类型
            if (ProductType != null && ProductType == "-1")
            {
                tempTypeSelect = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Famous);
            }
            #endregion
            #endregion


            // The total count has to be set before FreshMyself, so that Begin and Count can be
            // worked out for the current page.
            PhotosPager.RecorderCount = ArticleHelper.GetProductCount(AccountID, tempTypeSelect);
            if (PhotosPager.RecorderCount < 1)
            {
                // The empty list: Mono's DataList bound to null fails on the next postback.
                return articleList;
            }
            PhotosPager.PageSize = PageSize;
            PhotosPager.FreshMyself();

            if (ProductType != null && ProductType == "-1")
            {
                // In the Famous case the query always starts at record 0 and takes pageSize
                // records, so moving to another page shows the same list.
                articleList = ArticleHelper.GetAllProductArticle(AccountID, 0, pageSize, tempTypeSelect);
            }
            else
            {
                articleList = ArticleHelper.GetAllProductArticle(AccountID, PhotosPager.Begin, PhotosPager.Count, tempTypeSelect);
            }


            #region 绑定之前进行链接URL赋值
            // The trimming changes the Article objects that were returned, and LinkUrl is taken
            // from each item's ChannelFullUrl.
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
    }
}
