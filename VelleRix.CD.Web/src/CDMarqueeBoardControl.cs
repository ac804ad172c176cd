/*
 * Writes a scrolling marquee of articles from one bound channel after the control's own output.
 * BuildArticleString picks articles by Tag, or the latest in the channel. It renders one article
 * in full when PageSize is 1 and an article is found, and a list of linked titles otherwise.
 * FormatArticle trims each title and sets its link and date note. BuildMarqueeString wraps the
 * result in the marquee template with direction, size and a CSS class. Flags use "-1" as their on
 * value.
 */
using System;
using System.Data.SqlClient;
using Thinkment.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VelleRix;
using System.Collections.Generic;

namespace VelleRix.CD.Web
{
    public class CDMarqueeBoardControl : CDWebControl
    {
        /// <summary>
        /// Channel id from url
        /// </summary>
        public string ChannelID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }
        /// <summary>
        /// Article id from url
        /// </summary>
        public string ArticleID
        {
            get
            {
                return GetArticleIDFromURL();
            }
        }
        private int pageSize;
        public int PageSize
        {
            set { pageSize = value; }
            get { return pageSize; }
        }

        private int titleMaxLength;
        public int TitleMaxLength
        {
            set { titleMaxLength = value; }
            get { return titleMaxLength; }
        }

        private string bindColumnID;
        public string BindColumnID
        {
            set { bindColumnID = value; }
            get { return bindColumnID; }
        }

        private string tag;
        public string Tag
        {
            set { tag = value; }
            get { return tag; }
        }

        private string showTitle;
        public string ShowTitle
        {
            set { showTitle = value; }
            get { return showTitle; }
        }

        private string showDate;
        public string ShowDate
        {
            set { showDate = value; }
            get { return showDate; }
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
            set { showAuthor = value; }
            get { return showAuthor; }
        }

        private string showDiggest;
        public string ShowDiggest
        {
            set { showDiggest = value; }
            get { return showDiggest; }
        }

        private string isMoveLeft;
        public string IsMoveLeft
        {
            set { isMoveLeft = value; }
            get { return isMoveLeft; }
        }

        private int marqueeWidth;
        public int MarqueeWidth
        {
            set { marqueeWidth = value; }
            get { return marqueeWidth; }
        }

        private int marqueeHeight;
        public int MarqueeHeight
        {
            set { marqueeHeight = value; }
            get { return marqueeHeight; }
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
        /// 滚动文章的模版
        /// </summary>
        public string MarqueeHtmlBlock
        {
            get
            {
                // Placeholders: {0} is the article HTML, {1} the direction, {2} the height, {3}
                // the width and {4} the class from BuildMarqueeString.
                return @"
<div class='{4}'>
<marquee onmouseover=""this.stop()"" onmouseout=""this.start()"" 
            scrollamount=""1"" direction=""{1}"" height=""{2}"" width=""{3}"">
{0}
</marquee>
</div>
";
            }
        }

        /// <summary>
        /// 单篇显示的模版
        /// </summary>
        public string SingleArticleFormat
        {
            get
            {
                // {0} is the linked title, {1} the description, {2} the date and {3} the author;
                // each is empty when its flag is off.
                return "<div class='Title'>" +
                                        "\r\n\t\t\t\t\t\t\t{0}" +
                                        "\r\n\t\t\t\t\t\t</div>" +
                                        "\r\n                        <div class='Summary'>{1}</div>" +
                                        "\r\n                        <div class='PostInfo'><span class='date'>{2}</span>&nbsp;&nbsp;<span class=author>{3}</span></div>" +
                                        "\r\n\t\t\t\t\t";
            }
        }


        /// <summary>
        /// 多篇显示的模版
        /// </summary>
        public string MultiArticleFormat
        {
            get
            {
                // {0} is the title with its optional date and author notes, and {1} is the link.
                return "<li><a href=\"{1}\">{0}</a></li>";
            }
        }

        /// <summary>
        /// 返回 几天以前
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        private string GetTimeNote(TimeSpan ts)
        {

            // Checks the largest unit first and rounds with N0. For example, 26 hours gives 1天以前,
            // 100 minutes gives 2小时以前 and 40 seconds gives 刚才. A negative span, from a future
            // Updated, also gives 刚才.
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

        private Article FormatArticle(Article article)
        {
            DateTime dt = DateTime.Now;

            // Unlike the photo list control, 0 does not turn trimming off here: a longer title is
            // cut to TitleMaxLength, so at 0 any non-empty title becomes empty.
            if (article.Title.Length > TitleMaxLength)
            {
                article.Title = article.Title.Substring(0, TitleMaxLength);
            }

            article.LinkUrl = article.GetFullUrlWithChannel(article.ChannelFullUrl);


            // With no DateFormat the note is relative and comes from GetTimeNote; otherwise the
            // update time is formatted.
            if (this.DateFormat == null || this.DateFormat == "")
            {
                TimeSpan ts = dt - article.Updated;
                article.TimeNote = GetTimeNote(ts);
            }
            else
            {

                article.TimeNote = article.Updated.ToString(this.DateFormat);

            }

            return article;
        }
        /// <summary>
        /// 生成文章行数
        /// </summary>
        /// <returns></returns>
        private string BuildArticlesRows(List<Article> list)
        {
            string html = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                // Writes the formatted article back into the list, so the caller's list holds
                // trimmed titles afterwards.
                list[i] = FormatArticle(list[i]);

                string articleInfo = list[i].Title;

                // For example, title News with both flags on gives News[3天以前][author] inside one
                // list item.
                if (ShowDate != null && ShowDate == "-1")
                    articleInfo += "[" + list[i].TimeNote + "]";

                if (ShowAuthor != null && ShowAuthor == "-1")
                    articleInfo += "[" + list[i].Author + "]";

                html += string.Format(MultiArticleFormat,
                    articleInfo,
                    list[i].LinkUrl);
            }
            return html;
        }
        /// <summary>
        /// 生成文章字符
        /// </summary>
        /// <returns></returns>
        private string BuildArticleString()
        {
            // This message is returned only when no channel is bound; a bound channel with no
            // articles gives empty rows instead.
            string html = "没有找到这篇文章！";

            if (!Helper.IsEmptyID(this.BindColumnID))
            {
                Article a = null;

                List<Article> list = new List<Article>();

                {
                    if (this.Tag != null && this.Tag.Length > 0)
                    {
                        list = ArticleHelper.QueryArticlesAtHomepage(this.BindColumnID, false, false, this.Tag, PageSize, null, true);
                    }
                    else
                    {
                        list = ArticleHelper.QueryArticles(this.BindColumnID, 0, PageSize, null, true);
                    }

                    // Single mode needs PageSize to be exactly 1. PageSize 0 or below with results
                    // leaves a null, and the code falls through to the list layout.
                    if (list.Count > 0 && PageSize == 1)
                        a = list[0];

                }

                if (PageSize <= 1 && a != null)
                {
                    a = FormatArticle(a);

                    string sTitle = string.Empty;
                    string sDescription = string.Empty;
                    string sDate = string.Empty;
                    string sAuthor = string.Empty;

                    if (ShowTitle != null && ShowTitle == "-1")
                    {
                        sTitle = string.Format("<a href='{0}'>{1}</a>",
                        a.LinkUrl,
                        a.Title);
                    }

                    if (ShowDiggest != null && ShowDiggest == "-1")
                    {
                        sDescription = a.Description;
                    }

                    if (ShowDate != null && ShowDate == "-1")
                    {
                        // Unlike the list layout, the single layout formats Updated directly, so
                        // with no DateFormat it shows the general format rather than a relative
                        // note.
                        sDate = a.Updated.ToString(this.DateFormat);
                    }

                    if (ShowAuthor != null && ShowAuthor == "-1")
                        sAuthor = "作者：" + a.Author;

                    html = string.Format(SingleArticleFormat, sTitle, sDescription,
                        sDate, sAuthor
                        );
                }
                else
                {
                    html = BuildArticlesRows(list);
                }

            }

            return html;
        }

        /// <summary>
        /// 生成滚动的字符串，包含了滚动设置，如：速度和方向
        /// </summary>
        /// <returns></returns>
        private string BuildMarqueeString()
        {
            // The class is prefixed, for example CssClass red gives marquee_board_red, and a null
            // CssClass gives marquee_board_.
            string newCssClass = "marquee_board_" + this.CssClass;
            string direction = "up";
            // Scrolls up unless IsMoveLeft is "-1".
            if (IsMoveLeft != null && IsMoveLeft == "-1")
                direction = "left";

            return string.Format(MarqueeHtmlBlock,
                BuildArticleString(), direction,
                MarqueeHeight, MarqueeWidth,
                newCssClass
                );
        }


        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write(BuildMarqueeString());
        }
    }
}
