/*
 * Builds the HTML for a scrolling strip of article pictures. LoadPhotos fetches articles either by
 * Tag or as photos of the bound column, shortens titles, and sets each link URL and time note.
 * When caching is on, it keeps the finished list in the cache. BuildPhotoMarqueeString turns each
 * article into a table cell whose caption comes from BuildTitle, and LayerFormatString is the
 * outer table with a {0} slot for the cells. The Show… and OrderIndex settings are strings that
 * switch an option on only when they equal "-1".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Jalterel.Cache;

namespace VelleRix.CD.Web
{
    public class CDPhotoMarqueeControl : VelleRix.CD.CDWebControl
    {
	    #region 控件属性

		private string bindColumnID;
		public string BindColumnID
		{
			get { return bindColumnID; }
			set { bindColumnID = value; }
		}

        private string tag;
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
        }

        private int imagesCount;
        public int ImagesCount
		{
			get { return imagesCount; }
			set { imagesCount = value; }
		}

        private string showTitle;
		public string ShowTitle
		{
			get { return showTitle; }
			set { showTitle = value; }
		}

        private int titleMaxLength;
		public int TitleMaxLength
		{
			get { return titleMaxLength; }
			set { titleMaxLength = value; }
		}

        private string showDate;
		public string ShowDate
		{
			get { return showDate; }
			set { showDate = value; }
        	}

        private string dateFormat;
		public string DateFormat
		{
			get { return dateFormat; }
			set { dateFormat = value; }
        	}

        private string showAuthor;
		public string ShowAuthor
		{
			get { return showAuthor; }
			set { showAuthor = value; }
		}

        private string showSubArticle;
		public string ShowSubArticle
		{
			get { return showSubArticle; }
			set { showSubArticle = value; }
		}

        private string orderIndex;
		public string OrderIndex
		{
			get { return orderIndex; }
			set { orderIndex = value; }
		}

        private string showAtHome;
        public string ShowAtHome
        {
            get { return showAtHome; }
            set { showAtHome = value; }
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
            get
            {
                if (MainCssClass == "Custom") return CustomCssClass; else return MainCssClass;
            }
        }

        /// <summary>
        /// Channel ID from the URL; LoadPhotos uses it when BindColumnID is empty.
        /// </summary>
        public string OwnerID
        {
            get { return GetChannelIDFromURL(); }
        }
		#endregion

        #region 属性

        /// <summary>
        /// 排列样式
        /// </summary>
        public string LayerFormatString
        {
            get {
                // {0} in the inner row is the only format slot, where the cells built by
                // BuildPhotoMarqueeString fit. The markup has no other braces, so string.Format
                // can fill it as is.
                return @" <DIV id=demo style=""OVERFLOW: hidden; WIDTH: 100%; COLOR: #ffffff"">
    <table border=""0"" cellpadding=""0"" cellspacing=""0"" class=""tbl"">
		<tr>
			<td id=""demo1"">
				<table width='1710' height='116'  border='0' cellpadding='0' cellspacing='0'>
					<tr align=""center"" valign=""middle"">
    {0}
                    </tr>
			  </table>
			</td>
			<td id=""demo2"">
			</td>
		</tr>
   </table>
</div>
        ";
            }
        }

        #endregion

        #region 页面加载

        /// <summary>
        /// 获取时间差值的显示文字。
        /// </summary>
        /// <param name="ts">时间间隔</param>
        private string GetTimeNote(TimeSpan ts)
        {
            // Checked from the largest unit down, and N0 rounds. 40 hours gives TotalDays 1.67 and
            // "2天以前", and 100 seconds gives "2分钟以前". Any span under one minute, negative included,
            // gives "刚才".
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
        /// 创建图片滚动的html代码
        /// </summary>
        /// <returns>图片滚动的html代码</returns>
        public string BuildPhotoMarqueeString()
        {
            var photoMarqueeRuntimeString = string.Empty;
            // One cell per article: link target, image source and the caption from BuildTitle,
            // which may be empty.
            var tdFormat = "<td><a href='{0}'><img src='{1}'></a><div class='title'>{2}</div></td>\n";
           
            var photos = LoadPhotos();
            for (var i = 0; i < photos.Count; i++)
            {
                // Cells are joined in list order, so the strip shows articles in the order the
                // query returned them.
                photoMarqueeRuntimeString += string.Format(tdFormat, photos[i].LinkUrl, HttpUtility.HtmlAttributeEncode(photos[i].Thumbnail), BuildTitle(photos[i]));
            }

            return photoMarqueeRuntimeString;
        }

        private List<Article> LoadPhotos()
        {
            bool enableCache = CDHelper.Config.EnableCache == "true";
            List<Article> articles = null;
            if (enableCache)
            {
                We7Cache cacheProvider = We7Cache.GetCacheService();
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                //这里使用控件ID来标记缓存
                var cacheKey=string.Format(CacheKeyConstants.Para_CDPhotoMarqueeControl_Photos, ID);

                // Called before the lookup so that any entry it removes is already gone when
                // RetrieveObject runs.
                CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheProvider);
                articles = cacheProvider.RetrieveObject(cacheKey) as List<Article>;

                object flagObj = cacheProvider.RetrieveOriginObject(cacheKey + "flag"); //flag 有个标记为None的缓存 用来标记实际上没有内容的情况
                if (flagObj != null)
                {
                    flag = (We7Cache.CacheFlag)flagObj;
                }

                // Queried only when neither a list nor a flag is cached; a flag other than None
                // with no list leaves articles null, which LoadPhotos returns.
                if (articles == null && flag == We7Cache.CacheFlag.None)
                {
                    // Assigns the property itself, so later reads of BindColumnID on this instance
                    // see the channel ID too.
                    if (string.IsNullOrEmpty(BindColumnID)) BindColumnID = OwnerID;
                    int articleSource = 1;
                    // articleSource is 1, or 101 when ShowAtHome is "-1"; like sortColumn, it only
                    // reaches QueryPhotos, not the Tag query.
                    if (ShowAtHome != null && ShowAtHome == "-1") articleSource += 100;

                    List<Article> articleList = new List<Article>();
                    string sortColumn = "Updated";
                    if (OrderIndex != null && OrderIndex == "-1") sortColumn = "Index";

                    bool isHasSubColumn = false;
                    if (ShowSubArticle != null && ShowSubArticle == "-1")
                    {
                        isHasSubColumn = true;
                    }

                    // A non-empty Tag switches to QueryArticlesAtHomepages; both queries start at
                    // 0 and take ImagesCount items.
                    if (Tag != null && Tag.Length > 0)
                        articleList = ArticleHelper.QueryArticlesAtHomepages(BindColumnID, false, true, Tag,
                                                           0, ImagesCount, null, true, isHasSubColumn);
                    else

                        articleList = ArticleHelper.QueryPhotos(BindColumnID, 0, ImagesCount, null,
                                         isHasSubColumn, sortColumn,
                                         articleSource);

                    DateTime nowDate = DateTime.Now;
                    foreach (Article article in articleList)
                    {
                        // Titles are cut without an ellipsis; with the default TitleMaxLength of
                        // 0, "News" becomes an empty string.
                        if (article.Title != null && article.Title.Length > TitleMaxLength)
                        {
                            article.Title = article.Title.Substring(0, TitleMaxLength);
                        }
                        //更新内容的URL地址
                        article.LinkUrl = string.Format("{0}{1}", article.ChannelFullUrl, article.FullUrl);
                        // A null or empty DateFormat gives a relative note from GetTimeNote;
                        // otherwise Updated is formatted with the given pattern, e.g.
                        // "yyyy-MM-dd".
                        if (DateFormat == null || DateFormat == "")
                        {
                            TimeSpan sp = nowDate - article.Updated;
                            // Time notes are computed once here; with caching on, a cached
                            // relative note such as "5分钟以前" keeps that text until the entry is
                            // removed.
                            article.TimeNote = GetTimeNote(sp);
                        }
                        else
                        {
                            article.TimeNote = article.Updated.ToString(DateFormat);
                        }
                    }

                    articles = articleList;
                    // The articles were already changed in place, so the cache keeps trimmed
                    // titles, built links and fixed time notes.
                    cacheProvider.AddObject(cacheKey, articles, true);
                }
            }
            else
            {
                // Repeats the cached branch's query and post-processing step for step. A change to
                // one branch must be made in the other to keep both outputs alike.
                if (string.IsNullOrEmpty(BindColumnID)) BindColumnID = OwnerID;
                int articleSource = 1;
                if (ShowAtHome != null && ShowAtHome == "-1") articleSource += 100;

                List<Article> articleList = new List<Article>();
                string sortColumn = "Updated";
                if (OrderIndex != null && OrderIndex == "-1") sortColumn = "Index";

                bool isHasSubColumn = false;
                if (ShowSubArticle != null && ShowSubArticle == "-1")
                {
                    isHasSubColumn = true;
                }

                if (Tag != null && Tag.Length > 0)
                    articleList = ArticleHelper.QueryArticlesAtHomepages( BindColumnID, false, true, Tag,
                                                       0, ImagesCount, null, true, isHasSubColumn);
                else
                  
                    articleList = ArticleHelper.QueryPhotos(BindColumnID, 0, ImagesCount, null,
                                     isHasSubColumn, sortColumn,
                                     articleSource);

                DateTime nowDate = DateTime.Now;
                foreach (Article article in articleList)
                {
                    if (article.Title != null && article.Title.Length > TitleMaxLength)
                    {
                        article.Title = article.Title.Substring(0, TitleMaxLength);
                    }
                    //更新内容的URL地址
                    article.LinkUrl = string.Format("{0}{1}", article.ChannelFullUrl, article.FullUrl);
                    if (DateFormat == null || DateFormat == "")
                    {
                        TimeSpan sp = nowDate - article.Updated;
                        article.TimeNote = GetTimeNote(sp);
                    }
                    else
                    {
                        article.TimeNote = article.Updated.ToString(DateFormat);
                    }
                }

                articles = articleList;
            }

            return articles;
        }


        /// <summary>
        /// Returns the text form of a thumbnail, or an empty string when it is null.
        /// </summary>
        public string CheckImageNull(object Thumbnail)
        {
            if (Thumbnail != null)
                return Thumbnail.ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// 编译标题文字
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        public string BuildTitle(Article article)
        {      
           var title = string.Empty;
           // Parts are added in the order title, [time note], [author], each only when its flag is
           // "-1"; the author also needs non-blank text. For example, title "News" with time
           // "3小时以前" gives "<a href='…' >News[3小时以前]</a>". With no part, the caption is empty and
           // no link is added.
           if (ShowTitle != null && ShowTitle == "-1")
           {
               title += article.Title;
           }
           if (ShowDate != null && ShowDate == "-1")
           {
               title += "[" + article.TimeNote + "]";
           }
           if (ShowAuthor != null && ShowAuthor == "-1" && article.Author != null && article.Author.Trim().Length > 0)
           {
               title += "[" + article.Author + "]";
           }
           if (title != string.Empty)
               title = string.Format("<a href='{0}' >{1}</a>", article.LinkUrl, title);
           return title;
        }
		#endregion

        protected override void Render(HtmlTextWriter writer)
        {
            // Only delegates to the base rendering.
            base.Render(writer);
        }
    }
}
