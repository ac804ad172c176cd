/*
 * Lists published articles of the channel named in the URL as a paged DataList of sample entries.
 * Page_Load applies paging and layout settings, then on first load calls BindingData. BindingData
 * queries the total count and the current page through ArticleHelper, shortens titles, and copies
 * each Article into an ArticleEx filled with values from the article's exhibition-detail XML.
 * Paging events rebind through ArticlesPager_Fired. The two link handlers record a visit with
 * AddStatistic, look up the online-sample or download address in the same XML, and redirect to it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

namespace VelleRix.CD.Web
{
    public partial class CDMODSwatchListControl : CDWebControl
    {
        /// <summary>
        /// Zero or negative values are raised to 1 in Page_Load before the pager uses them.
        /// </summary>
        private int pageSize;

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Zero or a negative value leaves titles uncut.
        /// </summary>
        private int titleMaxLength;

        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }

        /// <summary>
        /// Parsed with Convert.ToInt16 in BindingData, so it must be an integer within the Int16
        /// range. A null value converts to 0.
        /// </summary>
        private string informationType;

        public string InformationType
        {
            get { return informationType; }
            set { informationType = value; }
        }
        /// <summary>
        /// The string "-1" selects vertical repetition; any other value, null included, gives
        /// horizontal.
        /// </summary>
        private string repeatDirections;

        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }
        /// <summary>
        /// "-1" sorts the page query by Index; anything else sorts by Updated.
        /// </summary>
        private string orderIndex;

        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }
        /// <summary>
        /// Passed to DateTime.ToString for each article's Updated time. Null or empty gives the
        /// default general format.
        /// </summary>
        private string dateFormat;

        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }
        private int repeatColumns;

        public int RepeatColumns
        {
            get { return repeatColumns; }
            set { repeatColumns = value; }
        }
        /// <summary>
        /// "-1" includes sub-articles in both the count and the page query; any other value
        /// excludes them.
        /// </summary>
        private string showSubArticle;

        public string ShowSubArticle
        {
            get { return showSubArticle; }
            set { showSubArticle = value; }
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
        /// Read from the URL again on every access; both queries in BindingData use it.
        /// </summary>
        private string ColumnID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }
        protected ArticleModelHelper ArticleModelHelper
        {
            get { return HelperFactory.GetHelper<ArticleModelHelper>(); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Clamped so that the pager always gets a positive page size: 0 or -5 becomes 1.
            if (!(PageSize > 0))
                PageSize = 1;
            ArticlesPager.PageSize = PageSize;
            SwatchListDataList.RepeatColumns = RepeatColumns;
            if (RepeatDirections != null && RepeatDirections == "-1")
            {
                SwatchListDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                SwatchListDataList.RepeatDirection = RepeatDirection.Horizontal;
            }
            // Only the first load queries here. On postbacks, paging is handled through
            // ArticlesPager_Fired.
            if (!Page.IsPostBack)
            {
                BindingData();
                // Agrees with the check inside BindingData. With PageSize 10 and 7 records the
                // pager is hidden. With exactly 10 records it is also hidden, because BindingData
                // shows it only when the count is greater than PageSize.
                if (PageSize > ArticlesPager.RecorderCount)
                {
                    PagerDiv.Visible = false;
                }
            }
        }

        private void BindingData()
        {

            bool showSubArticle = false;
            if (ShowSubArticle != null && ShowSubArticle == "-1")
            {
                showSubArticle = true;
            }

            // The round trip through Int16 normalises the text, so "07" is passed to the queries
            // as "7".
            int informationType = Convert.ToInt16(InformationType);

            string informationValue = informationType.ToString();

            List<Article> checkedArticles = new List<Article>();

            int state = 1;

            string orderIndexString = "Updated";

            if (OrderIndex != null && OrderIndex == "-1") orderIndexString = "Index";


            #region SeachMainArticle
            // The count is set first so that FreshMyself runs with the current RecorderCount. Its
            // Begin and Count then feed the page query. Both calls must receive the same filters,
            // or the page would not match the total.
            ArticlesPager.RecorderCount = ArticleHelper.QueryArticleCountByAll(ColumnID,
                null,
                null,
                DateTime.MinValue,
                DateTime.MaxValue,
                -1, state, showSubArticle, informationValue);
            PagerDiv.Visible = (ArticlesPager.RecorderCount > PageSize ? true : false);
            ArticlesPager.PageSize = PageSize;
            ArticlesPager.FreshMyself();
            checkedArticles = ArticleHelper.QueryArticlesByAll(ColumnID,
                null
                , null
                , DateTime.MinValue
                , DateTime.MaxValue, -1, state, showSubArticle, ArticlesPager.Begin
                , ArticlesPager.Count, null, orderIndexString, false, informationValue);

            List<ArticleEx> articles = new List<ArticleEx>();

            foreach (Article a in checkedArticles)
            {
                ArticleEx ar = new ArticleEx();
                // The title is shortened on the Article itself before Import copies it. With a
                // limit of 5, "Autumn Collection" becomes "Autum...".
                if (TitleMaxLength > 0 && a.Title.Length > TitleMaxLength)
                {
                    a.Title = a.Title.Substring(0, TitleMaxLength) + "...";
                }
                ar.Import(a);
                // Import does not copy Updated or ChannelName, so the formatted time and the
                // channel name are set here by hand.
                ar.TimeNotes = a.Updated.ToString(DateFormat);
                ar.ChannelName = a.ChannelName;

                // Each detail node is read with its label in the second child and its value in the
                // third, so a node with fewer children throws. For the same label, a later node
                // overwrites an earlier one. An empty value keeps the field's empty-string
                // default.
                XmlNodeList xl = ArticleModelHelper.GetExhibitionDetail(a.ID);
                if (xl != null)
                {
                    foreach (XmlNode xn in xl)
                    {
                        if (xn.ChildNodes[1].InnerText == "下载地址：")
                        {
                            if (xn.ChildNodes[2].InnerText != "")
                            {
                                ar.DownloadingUrl = xn.ChildNodes[2].InnerText;
                            }
                        }
                        if (xn.ChildNodes[1].InnerText == "在线样本地址：")
                        {
                            if (xn.ChildNodes[2].InnerText != "")
                            {
                                ar.OnlineUrl = xn.ChildNodes[2].InnerText;
                            }
                        }
                        if (xn.ChildNodes[1].InnerText == "企业名称：")
                        {
                            if (xn.ChildNodes[2].InnerText != "")
                            {
                                ar.CompanyName = xn.ChildNodes[2].InnerText;
                            }
                        }
                        if (xn.ChildNodes[1].InnerText == "推荐星级")
                        {
                            if (xn.ChildNodes[2].InnerText != "")
                            {
                                // The rating keeps only the text of the value's first child node,
                                // not its whole inner text.
                                ar.SelectLevel = xn.ChildNodes[2].ChildNodes[0].InnerText;
                            }
                        }
                    }
                }
                articles.Add(ar);
            }
            SwatchListDataList.DataSource = articles;
            SwatchListDataList.DataBind();

            #endregion
        }



        //分页导航激发的事件,列表当前页数据,并刷新分页导航
        protected void ArticlesPager_Fired(object sender, EventArgs e)
        {
            // Queries both the count and the page again, so the pager's visibility is recomputed
            // inside BindingData.
            BindingData();
        }

        /// <summary>
        /// 查看在线样本并统计
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // The article ID comes from CommandArgument. The visit is counted before the lookup,
            // so it is recorded whether or not an address is found.
            string articleID = ((LinkButton)sender).CommandArgument;
            AddStatistic(articleID);
            string urlString = "";
            XmlNodeList xl = ArticleModelHelper.GetExhibitionDetail(articleID);
            if (xl != null)
            {
                // If several nodes carry the online-sample label, the last non-empty value is
                // used.
                foreach (XmlNode xn in xl)
                {
                    if (xn.ChildNodes[1].InnerText == "在线样本地址：")
                    {
                        if (xn.ChildNodes[2].InnerText != "")
                        {
                            urlString = xn.ChildNodes[2].InnerText;
                        }
                    }
                }
            }
            Response.Redirect(urlString);
        }

        /// <summary>
        /// 下载并统计
        /// </summary>
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            // Follows the same steps as LinkButton1_Click but matches the download-address label
            // instead.
            string articleID = ((LinkButton)sender).CommandArgument;
            AddStatistic(articleID);
            string urlString = "";
            XmlNodeList xl = ArticleModelHelper.GetExhibitionDetail(articleID);
            if (xl != null)
            {
                foreach (XmlNode xn in xl)
                {
                    if (xn.ChildNodes[1].InnerText == "下载地址：")
                    {
                        if (xn.ChildNodes[2].InnerText != "")
                        {
                            urlString = xn.ChildNodes[2].InnerText;
                        }
                    }
                }
            }
            Response.Redirect(urlString);
        }

        /// <summary>
        /// 统计访问者、文章被访问的次数
        /// </summary>
        private void AddStatistic(string articleID)
        {
            // One PageVisitor per session: the first click creates it with the current AccountID,
            // and later clicks reuse the stored object.
            PageVisitor pv;
            if (Session[PageVisitorHelper.PageVisitorSessionKey] == null)
            {
                pv = PageVisitorHelper.AddPageVisitor(AccountID);
                Session[PageVisitorHelper.PageVisitorSessionKey] = pv;
            }
            else
                pv = (PageVisitor)Session[PageVisitorHelper.PageVisitorSessionKey];

            // When AddPageVisitor returned null, the session slot is cleared so the next click
            // tries again.
            if (pv != null)
            {
                // The article is loaded again only to get its OwnerID, which the statistic records
                // as the company.
                string companyGuid = ArticleHelper.GetArticle(articleID).OwnerID;// 公司ID
                StatisticsHelper.AddStatistics(pv, articleID, companyGuid);
                // OnlineTime is written only when more than two minutes have passed. A click 90
                // seconds after the last write leaves it unchanged; one after 150 seconds updates
                // only the OnlineTime column.
                if ((DateTime.Now - pv.OnlineTime).TotalMinutes > 2) //当用户停留在线超过2分钟
                {
                    pv.OnlineTime = DateTime.Now;
                    PageVisitorHelper.UpdatePageVisitor(pv, "OnlineTime");
                }
            }
            else
                Session[PageVisitorHelper.PageVisitorSessionKey] = null;
        }

        /// <summary>
        /// Row type bound to the DataList. Its extra fields start as empty strings, so a value not
        /// found in the detail XML binds as empty text.
        /// </summary>
        [Serializable]
        public class ArticleEx : Article
        {
            private string companyName = "";

            public string CompanyName
            {
                get { return companyName; }
                set { companyName = value; }
            }
            private string selectLevel = "";

            public string SelectLevel
            {
                get { return selectLevel; }
                set { selectLevel = value; }
            }
            private string onlineUrl = "";

            public string OnlineUrl
            {
                get { return onlineUrl; }
                set { onlineUrl = value; }
            }
            private string downloadingUrl = "";

            public string DownloadingUrl
            {
                get { return downloadingUrl; }
                set { downloadingUrl = value; }
            }
            private string timeNotes = "";

            public string TimeNotes
            {
                get { return timeNotes; }
                set { timeNotes = value; }
            }
            private string channelName = "";

            public string ChannelName
            {
                get { return channelName; }
                set { channelName = value; }
            }
            /// <summary>
            /// Copies only these nine fields. Everything else on the copy keeps its default, which
            /// is why BindingData sets the time text and channel name itself.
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
                this.Clicks = it.Clicks;
            }
        }
    }
}
