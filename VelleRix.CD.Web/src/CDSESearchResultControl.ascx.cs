/*
 * Shows paged results from a remote full-text search. The keyword comes from the sekeyword request
 * value, and a remoting proxy to ISearchService is built from the Search.Url system parameter.
 * Returned articles are trimmed and bound to rpResult, while PhotosPager receives the total record
 * count. The search runs on the first load and again whenever the pager fires; other postbacks
 * leave the repeater to its view state.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 高级搜索结果控件
    /// </summary>
    public partial class CDSESearchResultControl : CDWebControl
    {
        private string dateFormat;
        /// <summary>
        /// 日期格式
        /// </summary>
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }
        /// <summary>
        /// Only values above zero truncate, so zero or a negative number keeps full titles;
        /// SummaryMaxLength follows the same rule.
        /// </summary>
        private int titleMaxLength;
        /// <summary>
        /// 标题允许的最大长度，0为不截取
        /// </summary>
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }
        private int summaryMaxLength;
        /// <summary>
        /// 摘要允许的最大长度，0为不截取
        /// </summary>
        public int SummaryMaxLength
        {
            get { return summaryMaxLength; }
            set { summaryMaxLength = value; }
        }
        /// <summary>
        /// PageSize sets both the pager's page size and the number of records requested per query.
        /// </summary>
        private int pageSize;

        /// <summary>
        /// 显示数量
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// 获取或设置头型样式名, 如果是自定义类型，则使用CustomCssClass属性制定的自定义类型名称
        /// </summary>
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

        /// <summary>
        /// 自定义CSS类型，当MainCssClass设定为Custom时启用
        /// </summary>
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
        /// 实际的CSS类型，由HtmlTitleType的设定确定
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

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SeSearchWord
        {
            get
            {
                // Request[...] searches the query string, form, cookies and server variables in
                // turn. The value is URL-decoded before use, and a missing key yields an empty
                // keyword.
                if (Request["sekeyword"] != null)
                    return Page.Server.UrlDecode(Request["sekeyword"].ToString());
                else
                    return string.Empty;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                SearchResult(); //加载搜索结果
        }

        //搜索

        private void SearchResult()
        {
            int recordSum = this.PageSize;//每页的数量

            this.PhotosPager.PageSize = this.PageSize;
            // Activator.GetObject only builds a remoting proxy. A wrong URL or an unreachable
            // server shows up when SimpleSearch is called, not here.
            RemotingInterface.ISearchService service = Activator.GetObject(typeof(RemotingInterface.ISearchService), CDHelper.GetSystemParameter("Search.Url")) as RemotingInterface.ISearchService;

            if (service != null)
            {
                Entities.Query query = new Entities.Query();
                query.Keywords = SeSearchWord;
                query.PageCount = recordSum;
                // The pager's index is zero-based and the query's is one-based: pager index 0 maps
                // to 1 and index 2 to 3, so the result is always the pager index plus one.
                int pageIndex = 1;
                if (this.PhotosPager.PageIndex != 0)
                {
                    pageIndex = this.PhotosPager.PageIndex + 1;
                }
                query.PageIndex = pageIndex;
                Entities.SearchResult searchResult = service.SimpleSearch(query);
                // The total count, not the count on this page, is what lets the pager work out how
                // many pages exist.
                PhotosPager.RecorderCount = searchResult.RecordCount;
                List<Entities.Article> articles = new List<Entities.Article>();
                foreach (Entities.Article article in searchResult.ArticleList)
                {
                    // With TitleMaxLength 10, a 25-character title is cut to its first 10
                    // characters with no suffix added.
                    if (this.TitleMaxLength > 0 && article.ArticleTitle != null && article.ArticleTitle.Length > TitleMaxLength)
                    {
                        article.ArticleTitle = article.ArticleTitle.Substring(0, this.TitleMaxLength);
                    }
                    // With SummaryMaxLength 50, an 80-character summary becomes 50 characters plus
                    // "..", 52 in total.
                    if (this.SummaryMaxLength > 0 && article.ArticleContent != null && article.ArticleContent.Length > SummaryMaxLength)
                        article.ArticleContent= article.ArticleContent.Substring(0, this.SummaryMaxLength) + "..";
                    // Braces are removed and hyphens become underscores, so "{a1-b2}" becomes
                    // "a1_b2".
                    article.ArticleUrl = article.ArticleUrl.Replace("{", "");
                    article.ArticleUrl = article.ArticleUrl.Replace("}", "");
                    article.ArticleUrl = article.ArticleUrl.Replace("-", "_");
                    articles.Add(article);
                }
                rpResult.DataSource = articles;
                rpResult.DataBind();
            }
        }

        protected void PhotosPager_Fired(object sender, EventArgs e)
        {
            // Re-runs the search, which reads PhotosPager.PageIndex at that moment to choose the
            // page to fetch.
            SearchResult();


        }



    }


}
