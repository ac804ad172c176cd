/*
 * Searches articles by the request values KeyWord, Author, Channel, begin and end, and shows one
 * page of results in a grid. Page_Load sets the pager size and calls LoadArticles; when
 * ShowMessage is -1 it also writes a summary with the channel path, keyword and total.
 * LoadArticles counts and fetches the page through ArticleHelper, either directly or through
 * We7Cache keyed by control ID, page index and every filter. It then gives each Article a channel
 * label, icon, link and time note before binding. The -1 flags ShowDate, ShowAuthor and ShowSource
 * decide, for each data row, whether grid cells 2 to 4 are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VelleRix.CD;
using VelleRix;
using Jalterel.Cache;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 搜索文章列表
    /// </summary>
    public partial class CDSearchArticlesControl : CDWebControl 
    {
        #region 控件
        /// <summary>
        /// 关键字和标题
        /// </summary>
        protected System.Web.UI.WebControls.Label MessageLabel;

        /// <summary>
        /// 文章列表控件
        /// </summary>
        protected System.Web.UI.WebControls.GridView ArticleListGridView;

        /// <summary>
        /// 分页区域
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;

        /// <summary>
        /// 分页控件
        /// </summary>
        protected VelleRix.Controls.Pager ArticlesPager;
        #endregion

        #region 变量
        private string showMessage = null;
        private int pageSize = 0;
        private int titleMaxLength = 0;
        private string showDate;
        private string dateFormat;
        private string showAuthor;
        private string showSource;
        private string showChannel;
        private string channelHasLink;
        private string mainCssClass;
        private string customCssClass;
        #endregion

        #region 事件响应
        /// <summary>
        /// 执行首次加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // PageSize has to reach the pager before LoadArticles queries the page.
                ArticlesPager.PageSize = PageSize;

                LoadArticles();

                // The summary is built after LoadArticles, so it reads the RecorderCount left in
                // the pager by the load; the keyword is HTML-encoded before going into the bold
                // markup, while the channel path is inserted as stored.
                if (ShowMessage != null && ShowMessage == "-1")
                {
                    string channelMessage = "";
                    // With a channel filter the message is prefixed by that channel's full path;
                    // IsEmptyID decides whether a filter is present.
                    if (!Helper.IsEmptyID(ChannelID))
                    {
                        var channel = ChannelHelper.GetChannel(ChannelID, null);
                        channelMessage = string.Format("在栏目<b>{0}</b>中，", channel.FullPath);
                    }

                    this.MessageLabel.Text = channelMessage + string.Format("搜索关键字 <b>{0}</b> ，共得到 <b>{1}</b> 篇文章：", HttpUtility.HtmlEncode(KeyWord), this.ArticlesPager.RecorderCount.ToString());
                }
            }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord
        {
            get { 
                // An absent KeyWord gives an empty string; a present one is passed through
                // Server.UrlDecode before use, and Author below works the same way.
                if (Request["KeyWord"] != null )
                    return Page.Server.UrlDecode(Request["KeyWord"].ToString());
                else 
                    return string.Empty;
            }
        }

        /// <summary>
        ///按作者搜索 
        /// </summary>
        public string Author
        {
            get
            {
                if (Request["Author"] != null)
                    return Page.Server.UrlDecode(Request["Author"].ToString());
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 栏目ID
        /// </summary>
        public string ChannelID
        {
            get
            {
                // Channel carries a channel's unique name, which every read of this property turns
                // into an ID through ChannelHelper; LoadArticles reads it several times, so the
                // lookup is repeated.
                if(Request["Channel"]!=null)
                {
                    var onlyChannelName = Request["Channel"].ToString();
                    return ChannelHelper.GetChannelIDByOnlyName(onlyChannelName);
                }
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate
        {
            get {
                // A missing or unparsable begin falls back to DateTime.MinValue, and parsing uses
                // the server's current culture.
                if (Request["begin"] == null)
                { return DateTime.MinValue; }
                else {
                    DateTime begin = default(DateTime);
                    try { begin=DateTime.Parse(Request["begin"]); }
                    catch { begin=DateTime.MinValue; }
                    return begin;
                }
            }
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                // end follows the same rules as begin but falls back to DateTime.MaxValue.
                if (Request["end"] == null)
                { return DateTime.MaxValue; }
                else
                {
                    DateTime end = default(DateTime);
                    try { end = DateTime.Parse(Request["end"]); }
                    catch { end = DateTime.MaxValue; }
                    return end;
                }
            }
        }
        /// <summary>
        /// 是否显示消息头
        /// </summary>
        public string ShowMessage
        {
            get { return showMessage; }
            set { showMessage = value; }
        }

        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// 标题最大长度
        /// </summary>
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value;}
        }

        /// <summary>
        /// 是否显示日期
        /// </summary>
        public string ShowDate
        {
            get { return showDate; }
            set { showDate = value; }
        }

        /// <summary>
        /// 日期格式
        /// </summary>
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        /// <summary>
        /// 是否显示作者
        /// </summary>
        public string ShowAuthor
        {
            get { return showAuthor; }
            set { showAuthor = value; }
        }

        /// <summary>
        /// 是否显示来源
        /// </summary>
        public string ShowSource
        {
            get { return showSource; }
            set { showSource = value; }
        }

        


        /// <summary>
        /// 是否显示栏目
        /// </summary>
        public string ShowChannel
        {
            get { return showChannel; }
            set { showChannel = value; }
        }

        /// <summary>
        /// 栏目名是否添加链接
        /// </summary>
        public string ChannelHasLink
        {
            get { return channelHasLink; }
            set { channelHasLink = value; }
        }
        /// <summary>
        /// 默认的css样式
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }

        /// <summary>
        /// 定义的css样式
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        
        /// <summary>
        /// 显示的样式
        /// </summary>
        public string CssClass
        {
            get {
                if (this.MainCssClass == "Custom")
                    return this.CustomCssClass;
                else
                    return this.MainCssClass;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 获得文章发表时间和本地的时间差
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        private string GetTimeNote(TimeSpan ts)
        {
            // Thresholds are checked from largest to smallest and the total is rounded by N0, so
            // 100 minutes gives TotalHours 1.67 and 2小时以前; less than one minute, or a negative
            // span from a future Updated time, gives 刚才.
            if (ts >= new TimeSpan(1,0,0,0))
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
        /// 获得对应文章状态的图标
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetIcon(int state)
        {
            // Any state other than 0, 1 or 2 falls through to the info icon.
            switch (state)
            {
                case 0:
                    return "images/icon_lock.gif";
                case 1:
                    return "images/icon_doc.gif";
                case 2:
                    return "images/icon_file.gif";
                default:
                    return "images/icon_info.gif";
            }
        }

        /// <summary>
        /// 装载文章列表
        /// </summary>
        private void LoadArticles()
        {
            // Caching is on only for the exact string true.
            var caching = CDHelper.Config.EnableCache == "true";

            List<Article> list = null;
            if (caching)
            {
                //获取缓存
                We7Cache cacheService = We7Cache.GetCacheService();
                //保存数据源状态的变量,用变量来判断是否有缓存权限
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.CacheState;
                // The formatted prefix holds the control ID and page index, and the joined filters
                // follow it, separated by |, so each page of each distinct search gets its own
                // entry; for keyword abc with no channel and no author, the filter part starts
                // with |abc||.
                string cacheKey = string.Format(CacheKeyConstants.Para_CDSearchArticlesControl_Article, this.ID,
                    ArticlesPager.PageIndex) + string.Join("|", ChannelID, KeyWord, Author, BeginDate, EndDate);
                list = cacheService.RetrieveObject(cacheKey) as List<Article>;

                // A companion flag stored under the key plus flag can replace CacheState; a miss
                // under any other flag leaves list null, and the grid binds nothing.
                object objCacheFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (objCacheFlag != null)
                {
                    flag = (Jalterel.Cache.We7Cache.CacheFlag)objCacheFlag;
                }

                if (list == null && flag == We7Cache.CacheFlag.CacheState)
                {
                    // The total is stored in the pager first, and the page query then takes its
                    // Begin and Count from that pager.
                    this.ArticlesPager.RecorderCount = this.ArticleHelper.QueryArticleCountByAll(
                        ChannelID, KeyWord, Author, BeginDate, EndDate, 0, 1, true);

                    //Updated递减
                    list = ArticleHelper.QueryArticlesByAll(ChannelID, KeyWord, Author, BeginDate, EndDate,
                        0, 1, true, ArticlesPager.Begin, ArticlesPager.Count, null, "Updated", false);

                    DateTime now = System.DateTime.Now;
                    foreach (Article art in list)
                    {
                        // ShowChannel is a format string whose {0} receives the channel name, or,
                        // when ChannelHasLink is -1, a link that opens the channel URL in a new
                        // window; with ShowChannel [{0}] and channel News, the path is [News]. An
                        // empty ShowChannel leaves FullChannelPath untouched.
                        if (ShowChannel != null && ShowChannel.Length > 0)
                        {
                            string colName = art.ChannelName;
                            if (ChannelHasLink!=null && ChannelHasLink=="-1")
                                colName = string.Format("<a href='{1}' target='_blank'>{0}</a>", art.ChannelName, art.ChannelFullUrl);

                            art.FullChannelPath = string.Format(ShowChannel, colName);
                        }
                        art.Icon = GetIcon(art.State);
                        // LinkUrl is the channel URL followed directly by the article's URL, with
                        // no separator added between them.
                        art.LinkUrl = string.Format("{0}{1}", art.ChannelFullUrl, art.FullUrl);

                        // Without a DateFormat the note is relative to now, which is captured once
                        // before the loop; in this branch the note is stored with the cached list,
                        // so it reflects the moment the list was built.
                        if (DateFormat == null || DateFormat == "")
                        {
                            TimeSpan ts = now - art.Updated;
                            art.TimeNote = GetTimeNote(ts);
                        }
                        else
                        {
                            art.TimeNote = art.Updated.ToString(DateFormat);
                        }
                    }
                    //加入缓存
                    cacheService.AddObject(cacheKey, list, true);
                }

                //缓存的列表也按其记录数显示分页
                if (PageSize > 0)
                {
                    // The pager area shows only when the records exceed one page: PageSize 10 with
                    // 25 records shows it, and with 8 records hides it; a PageSize of 0 leaves its
                    // visibility unchanged.
                    this.PagerDiv.Visible = this.ArticlesPager.RecorderCount > PageSize;
                }
            }
            else
            {
                // The uncached path does the same count, page query and decoration on every load.
                this.ArticlesPager.RecorderCount = this.ArticleHelper.QueryArticleCountByAll(
                    ChannelID, KeyWord, Author, BeginDate, EndDate, 0, 1, true);

                if (PageSize > 0)
                {
                    this.PagerDiv.Visible = this.ArticlesPager.RecorderCount > PageSize;
                }
                //Updated递减
                list = ArticleHelper.QueryArticlesByAll(ChannelID, KeyWord, Author, BeginDate, EndDate,
                    0, 1, true, ArticlesPager.Begin, ArticlesPager.Count, null, "Updated", false);

                DateTime now = System.DateTime.Now;
                foreach (Article art in list)
                {
                    if (ShowChannel != null && ShowChannel.Length > 0)
                    {
                        string colName = art.ChannelName;
                        if (ChannelHasLink!=null && ChannelHasLink == "-1")
                            colName = string.Format("<a href='{1}' target='_blank'>{0}</a>", art.ChannelName, art.ChannelFullUrl);

                        art.FullChannelPath = string.Format(ShowChannel, colName);
                    }
                    art.Icon = GetIcon(art.State);
                    art.LinkUrl = string.Format("{0}{1}", art.ChannelFullUrl, art.FullUrl);

                    if (DateFormat == null || DateFormat == "")
                    {
                        TimeSpan ts = now - art.Updated;
                        art.TimeNote = GetTimeNote(ts);
                    }
                    else
                    {
                        art.TimeNote = art.Updated.ToString(DateFormat);
                    }
                }
            }

            this.ArticleListGridView.DataSource = list;
            this.ArticleListGridView.DataBind();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 翻页事件
        /// </summary>
        protected void ArticlesPager_Fired(object sender, EventArgs e)
        {
            // Each page change rebuilds the cache key with the new PageIndex and loads again.
            LoadArticles();
        }

        /// <summary>
        /// GridView行绑定事件，可以设置隐藏列
        /// </summary>
        protected void ArticleListGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows are adjusted, and cells 2, 3 and 4 are addressed by position, so the
            // grid's columns must keep date, author and source in those places.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only the string -1 shows a column; null or any other value hides it.
                if (ShowDate != null && ShowDate == "-1")
                    e.Row.Cells[2].Visible = true;
                else
                    e.Row.Cells[2].Visible = false;

                if (ShowAuthor != null && ShowAuthor == "-1")
                    e.Row.Cells[3].Visible = true;
                else
                    e.Row.Cells[3].Visible = false;

                if (ShowSource != null && ShowSource == "-1")
                    e.Row.Cells[4].Visible = true;
                else
                    e.Row.Cells[4].Visible = false;
            }
        }

        #endregion
    }
}
