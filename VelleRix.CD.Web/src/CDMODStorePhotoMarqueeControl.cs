/*
 * Builds the HTML cells for a scrolling strip of shop photo thumbnails. BuildPhotoMarqueeString
 * calls LoadPhotos, which turns TypeSelect into an info type and asks ArticleHelper for up to
 * ImagesCount photos of the current account. It filters by Tag when one is set, and otherwise by
 * the home-recommend setting. LoadPhotos then trims each title, rewrites LinkUrl to a
 * channel-qualified address and fills TimeNote. Each article then becomes one table cell with an
 * encoded link, a thumbnail and the caption from BuildTitle. LayerFormatString supplies a marquee
 * wrapper with a {0} slot where such cells fit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using VelleRix;
using VelleRix.CD;
using VelleRix.CD.Web;
using VelleRix.CD.Module.CompanyInfo;
using System.Collections.Generic;

namespace VelleRix.CD.Web
{    
    public class CDMODStorePhotoMarqueeControl : CDWebControl
    {  
        #region 自有属性
        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                // The helper is fetched from HelperFactory on every read, and nothing is cached in
                // this control.
                return this.HelperFactory.GetHelper<CompanyBaseInfoHelper>();                
            }
        }
        #region 标签定制
        private string tag;
        /// <summary>
        /// 要显示的文章列表的标签
        /// </summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        #endregion

        /// <summary>
        /// 图片篇数        
        /// </summary>
        private int imagesCount;
        public int ImagesCount
        {
            get { return imagesCount; }
            set { imagesCount = value; }
        }

        private string showTitle;
        /// <summary>
        /// 显示标题
        /// </summary>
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
        /// <summary>
        /// 日期格式化
        /// </summary>
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        private string typeSelect;
        /// <summary>
        /// 条件类型编号
        /// </summary>
        public string TypeSelect
        {
            get { return typeSelect; }
            set { typeSelect = value; }
        }

        private string showAtHome;
        /// <summary>
        /// 是否显示在店铺首页
        /// </summary>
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

        private string customCssClass;
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }

        //公司编号
        private string AccountID
        {
            get
            {
                // Starts from the article ID parsed from the URL. A non-null "accountID" request
                // value overrides it; the HttpRequest indexer searches the query string, form,
                // cookies and server variables.
                string accountID = base.GetArticleIDFromURL();

                if(Request["accountID"] != null)
                {
                    accountID = Request["accountID"].ToString();
                }
                return accountID;
            }
        }

        //公司编号
        private string CompanyID
        {
            get
            {                
                CompanyBaseInfo company = new CompanyBaseInfo();
                // Looks the company up again on every read of CompanyID. The returned object, not
                // the one created above, supplies the ID.
                company = CompanyBaseInfoHelper.GetCompany(this.AccountID);
                return company.ID;
            }
        }
        #endregion

        #region 自有属性
        public string CssClass
        {
            get {
                // "Custom" works as a switch. With MainCssClass "Custom" and CustomCssClass "red",
                // the result is "red". Any other value, null included, is returned unchanged.
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }


        public string OwnerID
        {
            get
            {
                return base.GetChannelIDFromURL();
            }
        }

        public string LayerFormatString
        {
            get
            {
                // In this verbatim string, doubled quotes become single quotes. It is a
                // string.Format pattern whose only slot is {0}, inside the fixed 1710 by 116 inner
                // table, so any literal brace added here would need doubling.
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
        //得到一定格式时间
        private string GetTimeNote(TimeSpan ts)
        {
            // Thresholds run from largest to smallest, and N0 rounds the total. For example, 1 day
            // 13 hours gives TotalDays 1.54, which prints "2天以前". Spans under a minute, including
            // negative ones, give "刚才".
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

        #region 产生相关信息的输出

        public string BuildPhotoMarqueeString()
        {
            // Cells are appended in list order. An empty article list yields an empty string.
            String cells = string.Empty;
            string format = "<td><a href='{0}'><img src='{1}'></a><div class='title'>{2}</div></td>\n";
            List<Article> articles = LoadPhotos();
            for (int i = 0; i < articles.Count; i++)
            {
                cells += string.Format(format, 
                            HttpUtility.HtmlEncode(articles[i].LinkUrl),
                            HttpUtility.HtmlEncode(articles[i].Thumbnail),
                            BuildTitle(articles[i])
                            );
            }

            return cells;
        }

        private List<Article> LoadPhotos()
        {
            // Product is the default. "1" selects Offer, "2" Activity and "3" Other. Any other
            // TypeSelect value, or null, keeps Product.
            string infoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Product);
            if (typeSelect != null && typeSelect == "1")
            {
                infoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Offer);
            }
            if (typeSelect != null && typeSelect == "2")
            {
                infoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Activity);
            }
            if (typeSelect != null && typeSelect == "3")
            {
                infoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.Other);
            }

            List<Article> articles = new List<Article>();
            // A non-empty Tag uses the tag overload with the extra true flag. Otherwise results
            // are filtered by the home-recommend value below.
            if (this.Tag != null && this.Tag != "")
            {
                articles = this.ArticleHelper.QueryTopShopPhotos(this.AccountID, this.Tag, this.ImagesCount, true, infoType);
            }
            else
            {
                string homeRecommend = StateManagement.ConvertEnumToStr(UserEnumLibrary.HomeRecommend.All);
                // "-1" acts as the yes flag here, as it does for ShowTitle and ShowDate in
                // BuildTitle. Any other value queries All.
                if (showAtHome != null && showAtHome == "-1")
                {
                    homeRecommend = StateManagement.ConvertEnumToStr(UserEnumLibrary.HomeRecommend.ShowAtHome);
                }

                articles = this.ArticleHelper.QueryTopShopPhotos(this.AccountID, homeRecommend, this.ImagesCount, infoType);
            }

            // Captured once, so every article's age is measured against the same instant.
            DateTime now = DateTime.Now;

            if (articles != null)
            {
                foreach (Article a in articles)
                {
                    // Titles longer than TitleMaxLength are cut. With TitleMaxLength 10, a
                    // 14-character title keeps its first 10 characters. At the default of 0, every
                    // non-empty title becomes empty.
                    if (a.Title != null && a.Title.Length > this.TitleMaxLength)
                    {
                        a.Title = a.Title.Substring(0, this.TitleMaxLength);
                    }
                    
                    // Overwrites LinkUrl with an address built from the channel URL of the
                    // article's OwnerID. BuildPhotoMarqueeString and BuildTitle both read this
                    // rewritten value.
                    a.LinkUrl = a.GetFullUrlWithChannel(this.ChannelHelper.GetFullUrl(a.OwnerID));//获得带频道的文章URL
                    // An empty or null DateFormat gives the relative note from GetTimeNote.
                    // Otherwise Updated is formatted with the pattern, e.g. "yyyy-MM-dd".
                    if (this.DateFormat == null || this.DateFormat == "")
                    {
                        TimeSpan minus = now - a.Updated;
                        a.TimeNote = this.GetTimeNote(minus);
                    }
                    else
                    {
                        a.TimeNote = a.Updated.ToString(this.DateFormat);
                    }

                }
            }

            return articles;
        }

        /// <summary>
        /// Turns a possibly null thumbnail value into a string, using empty for null.
        /// </summary>
        public string CheckImageNull(object Thumbnail)
        {
            if(Thumbnail != null)
            return Thumbnail.ToString();
            else
            return string.Empty;
            
        }
        /// <summary>
        /// Each enabled part is HTML-encoded and appended: the title first, then the time note in
        /// brackets. Title "Spring" with note "3天以前" becomes "Spring[3天以前]", wrapped in a link to
        /// LinkUrl. With neither flag at "-1", the result is empty and the cell's title div stays
        /// blank.
        /// </summary>
        public string BuildTitle(Article article)
        {
            string formatString = string.Empty;

            if (this.showTitle != null && this.showTitle == "-1")
            {
                formatString += HttpUtility.HtmlEncode(article.Title);
            }
            
            if (this.showDate != null && this.showDate == "-1")
            {
                formatString +="["+ HttpUtility.HtmlEncode(article.TimeNote)+"]";
            }

            if (formatString != string.Empty)
                formatString = string.Format("<a href='{0}' >{1}</a>", HttpUtility.HtmlEncode(article.LinkUrl), formatString);

            return formatString;
        }
        #endregion
              
        /// <summary>
        /// Adds nothing of its own and only forwards to the base rendering.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {           
            base.Render(writer);
        }        
    }
}
