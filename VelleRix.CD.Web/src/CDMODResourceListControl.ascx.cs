/*
 * Lists approved articles as resource entries in a paged DataList, with titles and summaries
 * trimmed and software details taken from each article's exhibition XML. Page_Load applies the
 * page size and layout settings, and on the first request calls BindingData. BindingData either
 * reads the current page's ArticleEx list from the cache or builds it through GetArticleExList.
 * GetArticleExList first counts the matching articles so the pager can set up its page window,
 * then fetches only that window and wraps each article in an ArticleEx. The pager's fired event
 * re-runs BindingData when the page changes on postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

namespace VelleRix.CD.Web
{
    public class CDMODResourceListControl : CDWebControl
    {
        /// <summary>
        /// Article extended with display-ready fields for the list template; it is marked
        /// serializable, and lists of it are what BindingData stores in the cache. Every extra
        /// field starts as an empty string, so values the exhibition XML doesn't supply bind as
        /// empty text.
        /// </summary>
        [Serializable()]
        public class ArticleEx : Article
        {
            private string linkresourceUrl = "";

            public string LinkresourceUrl
            {
                get { return linkresourceUrl; }
                set { linkresourceUrl = value; }

            }

            private string softType = "";

            public string SoftType
            {
                get { return softType; }
                set { softType = value; }

            }

            private string selectLevel = "";

            public string SelectLevel
            {
                get { return selectLevel; }
                set { selectLevel = value; }

            }

            private string authorizationType = "";

            public string AuthorizationType
            {
                get { return authorizationType; }
                set { authorizationType = value; }

            }

            private string sizeSoft = "";

            public string SizeSoft
            {
                get { return sizeSoft; }
                set { sizeSoft = value; }

            }

            private string timeNotes = "";

            public string TimeNotes
            {
                get { return timeNotes; }
                set { timeNotes = value; }

            }

            /// <summary>
            /// Copies eight base fields from the source article; the display date does not come
            /// through here but is set separately in TimeNotes from the source's Updated value.
            /// </summary>
            public void Import(Article it)
            {
                this.Created = it.Created;
                this.Description = it.Description;
                this.ID = it.ID;
                this.Title = it.Title;
                this.LinkUrl = it.LinkUrl;
                this.Thumbnail = it.Thumbnail;
                this.AccountID = it.AccountID;
                this.Content = it.Content;
            }
        }

        #region 自定义变量

        private int pageSize;
        private int titleMaxLength;
        private string informationType;
        private string repeatDirections;
        private string orderIndex;
        private string dateFormat;
        private int repeatColumns;
        private string showSubArticle;
        private string parentID;
        private int summaryMaxLength = 0;

        protected System.Web.UI.WebControls.DataList ResourceListDataList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        protected VelleRix.Controls.Pager ArticlesPager;

        #endregion

        #region 属性
        /// <summary>
        /// Resolved from the helper factory on every access rather than held in a field.
        /// </summary>
        protected ArticleModelHelper ArticleModelHelper
        {
            get
            {
                return base.HelperFactory.GetHelper<ArticleModelHelper>();
            }
        }

        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
            }
        }

        public int TitleMaxLength
        {
            get
            {
                return titleMaxLength;
            }
            set
            {
                titleMaxLength = value;
            }
        }


        public string InformationType
        {
            get
            {
                return informationType;
            }
            set
            {
                informationType = value;
            }
        }

        public string RepeatDirections
        {
            get
            {
                return repeatDirections;
            }
            set
            {
                repeatDirections = value;
            }
        }


        public string OrderIndex
        {
            get
            {
                return orderIndex;
            }
            set
            {
                orderIndex = value;
            }
        }




        public string DateFormat
        {
            get
            {
                return dateFormat;
            }
            set
            {
                dateFormat = value;
            }
        }




        public int RepeatColumns
        {
            get
            {
                return repeatColumns;
            }
            set
            {
                repeatColumns = value;
            }
        }

        public string ShowSubArticle
        {
            get
            {
                return showSubArticle;
            }
            set
            {
                showSubArticle = value;
            }
        }

        public string ParentID
        {
            get
            {
                return parentID;
            }
            set
            {
                parentID = value;
            }
        }

        public int SummaryMaxLength
        {
            get { return summaryMaxLength; }
            set { summaryMaxLength = value; }
        }

        private string mainCssClass;

        public string MainCssClass
        {
            get
            {
                return mainCssClass;
            }
            set
            {
                mainCssClass = value;
            }
        }

        private string customCssClass;

        public string CustomCssClass
        {
            get
            {
                return customCssClass;
            }
            set
            {
                customCssClass = value;
            }
        }

        /// <summary>
        /// Returns CustomCssClass only when MainCssClass is exactly "Custom"; otherwise
        /// MainCssClass is returned as is, null included.
        /// </summary>
        public string CssClass
        {
            get
            {
                if (this.MainCssClass == "Custom")
                    return this.CustomCssClass;
                else
                    return this.MainCssClass;
            }
        }

        /// <summary>
        /// A search key is taken from the URL only when the URL carries no article ID, and the
        /// value "seacherkeynull" counts as no key; in every other case the result is an empty
        /// string.
        /// </summary>
        public string SearcherKey
        {
            get
            {
                string SearcherValue = ""; ;

                if (this.GetArticleIDFromURL() == "")
                {
                    if (this.GetSearcherFromURL() != "seacherkeynull")
                    {
                        SearcherValue = this.GetSearcherFromURL();
                    }
                }

                return SearcherValue;
            }
        }

        private string ColumnID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }

        /// <summary>
        /// The Request indexer looks across query string, form, cookies and server variables; the
        /// value found is URL-decoded, and an absent key gives an empty string.
        /// </summary>
        private string KeyWord
        {
            get
            {
                if (Request["KeyWord"] != null)
                    return Page.Server.UrlDecode(Request["KeyWord"]);

                return string.Empty;
            }
        }

        #endregion
        #region 处理

        /// <summary>
        /// 加载数据.
        /// </summary>
        /// <param name="sender">事件数据源.</param>
        /// <param name="e">相关参数.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Zero or negative sizes are raised to 1 before the pager receives the value.
            if (!(this.PageSize > 0))
                this.PageSize = 1;
            this.ArticlesPager.PageSize = this.PageSize;
            this.ResourceListDataList.RepeatColumns = this.RepeatColumns;
            // Only "-1" gives a vertical layout; null or any other value falls to horizontal.
            if (this.RepeatDirections != null && this.RepeatDirections == "-1")
            {
                this.ResourceListDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                this.ResourceListDataList.RepeatDirection = RepeatDirection.Horizontal;
            }
            // Binding runs only on the first request; postbacks rely on ArticlesPager_Fired to
            // rebind.
            if (!IsPostBack)
            {
                this.BindingData();

                // Hides the pager when one page holds every record, e.g. PageSize 10 with 8
                // records; with 25 records it stays as set. On a cache hit GetArticleExList did
                // not run, so RecorderCount is whatever the pager already held.
                if (this.PageSize > this.ArticlesPager.RecorderCount)
                {
                    this.PagerDiv.Visible = false;
                }
            }
        }

        /// <summary>
        /// 绑定数据.
        /// </summary>
        private void BindingData()
        {
            // Caching is on only when the config value is the exact string "true".
            bool enableCache = base.CDHelper.Config.EnableCache == "true" ? true : false;
            List<ArticleEx> articles = null;

            if (enableCache)
            {
                Jalterel.Cache.We7Cache cache = Jalterel.Cache.We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag flag = Jalterel.Cache.We7Cache.CacheFlag.NoNull;
                // The key combines this control's ID and the current page index, so each page of
                // each control instance is cached separately.
                string cacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.
                    Para_CDMODResourceListControl_ResourceListDataList, this.ID, this.ArticlesPager.PageIndex);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cache);
                articles = cache.RetrieveObject(cacheKey) as List<ArticleEx>;
                // A flag stored under the key plus "flag" overrides the NoNull default. The list
                // is rebuilt and cached only when nothing is cached and the flag is still NoNull;
                // otherwise the cached value, possibly null, is bound.
                object odtFlag = cache.RetrieveOriginObject(cacheKey + "flag");
                if (odtFlag != null)
                {
                    flag = (Jalterel.Cache.We7Cache.CacheFlag)odtFlag;
                }
                if (articles == null
                    && flag == Jalterel.Cache.We7Cache.CacheFlag.NoNull)
                {
                    articles = GetArticleExList();
                    cache.AddObject(cacheKey, articles, true);
                }
            }
            else
            {
                articles = GetArticleExList();
            }

            // A null list binds the DataList with no rows.
            this.ResourceListDataList.DataSource = articles;
            this.ResourceListDataList.DataBind();
        }

        private List<ArticleEx> GetArticleExList()
        {
            /// 先搜关键字和搜索框
            string keyValue = "";

            if (this.KeyWord != string.Empty)
            {
                keyValue = this.KeyWord;
            }

            /// 搜索框的关键字
            if (this.SearcherKey != "")
            {
                keyValue = this.SearcherKey;
            }
            bool showSubArt = false;

            // Only "-1" sets the sub-article flag passed to both queries; null or any other value
            // leaves it false.
            if (this.ShowSubArticle != null && this.ShowSubArticle == "-1")
            {
                showSubArt = true;
            }

            List<Article> articles = new List<Article>();

            //检索审核通过的资讯
            int status = 1;

            //按更新时间排序
            string sortKey = "Updated";

            // Index order is used only for "-1"; anything else sorts by Updated.
            if (this.OrderIndex != null && this.OrderIndex == "-1")
                sortKey = "Index";

            // The count uses the same filters as the page query. RecorderCount and PageSize are
            // set, and FreshMyself is called, before Begin and Count are read for the page query
            // below.
            this.ArticlesPager.RecorderCount = this.ArticleHelper.QueryArticleCountByAll
                (this.ColumnID, keyValue, null
                , DateTime.MinValue, DateTime.MaxValue, -1, status, showSubArt, this.InformationType);

            // Shown only when the records exceed one page, e.g. 11 records at PageSize 10.
            this.PagerDiv.Visible = this.ArticlesPager.RecorderCount > this.PageSize ? true : false;

            this.ArticlesPager.PageSize = this.PageSize;
            this.ArticlesPager.FreshMyself();

            articles = this.ArticleHelper.QueryArticlesByAll(this.ColumnID, keyValue, null
                , DateTime.MinValue, DateTime.MaxValue, -1, status, showSubArt
                , ArticlesPager.Begin, ArticlesPager.Count, null, sortKey, false, this.InformationType);

            List<ArticleEx> articleEx = new List<ArticleEx>();

            foreach (Article item in articles)
            {
                ArticleEx articleEx1 = new ArticleEx();
                // Cuts the title to TitleMaxLength characters plus "...", e.g. a limit of 10 on a
                // 15-character title gives 13 characters. A limit of zero or less leaves titles
                // whole. The Article object itself is changed before Import copies it.
                if (TitleMaxLength > 0 && item.Title.Length > TitleMaxLength)
                {
                    item.Title = item.Title.Substring(0, TitleMaxLength) + "...";

                }
                // Same rule for the description, using SummaryMaxLength.
                if (SummaryMaxLength > 0 && item.Description.Length > SummaryMaxLength)
                {
                    item.Description = item.Description.Substring(0, SummaryMaxLength) + "...";
                }
                articleEx1.Import(item);
                // DateFormat is passed straight to DateTime.ToString, so a null or empty format
                // gives the default general date-time text.
                articleEx1.TimeNotes = item.Updated.ToString(DateFormat);

                // The link is the full URL of the ParentID channel followed by the formatted
                // article ID and ".html"; it uses ParentID, not the channel the article was
                // queried from.
                articleEx1.LinkresourceUrl = string.Format("{0}{1}"
                    , this.ChannelHelper.GetFullUrl(ParentID)
                    , VelleRix.Helper.GUIDToFormatString(item.ID) + ".html");

                // Each node in the detail list is read as a label at child index 1 and a value at
                // child index 2. A later node with the same label overwrites an earlier one, and
                // an empty value keeps the field's empty default.
                System.Xml.XmlNodeList mynodes = this.ArticleModelHelper.GetExhibitionDetail(item.ID);
                if (mynodes != null)
                {
                    foreach (System.Xml.XmlNode node in mynodes)
                    {
                        if (node.ChildNodes[1].InnerText == "软件类别：")
                        {
                            if (node.ChildNodes[2].InnerText != "")
                            {
                                // For SoftType and SelectLevel the value node's first child text
                                // is taken, while AuthorizationType and SizeSoft use the value
                                // node's whole inner text.
                                articleEx1.SoftType = node.ChildNodes[2].ChildNodes[0].InnerText;
                            }
                        }
                        if (node.ChildNodes[1].InnerText == "软件授权：")
                        {
                            if (node.ChildNodes[2].InnerText != "")
                            {
                                articleEx1.AuthorizationType = node.ChildNodes[2].InnerText;
                            }
                        }
                        if (node.ChildNodes[1].InnerText == "软件大小：")
                        {
                            if (node.ChildNodes[2].InnerText != "")
                            {
                                articleEx1.SizeSoft = node.ChildNodes[2].InnerText;
                            }
                        }
                        if (node.ChildNodes[1].InnerText == "软件等级")
                        {
                            if (node.ChildNodes[2].InnerText != "")
                            {
                                articleEx1.SelectLevel = node.ChildNodes[2].ChildNodes[0].InnerText;
                            }
                        }
                    }
                }

                articleEx.Add(articleEx1);
            }
            return articleEx;
        }

        /// <summary>
        /// 换页.
        /// </summary>
        /// <param name="sender">事件数据源.</param>
        /// <param name="e">相关参数.</param>
        protected void ArticlesPager_Fired(object sender, EventArgs e)
        {
            // Rebinds for the newly selected page; because the cache key includes PageIndex, each
            // page has its own cache entry.
            this.BindingData();
        }
        #endregion
    }
}
