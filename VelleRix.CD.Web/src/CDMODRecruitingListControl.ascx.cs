/*
 * Shows recruiting records in RecruitingDataList, either as a paged search through RecruitingPager
 * or as a single unpaged batch of PageSize records. Page_Load raises PageSize to at least 1,
 * copies it and the layout settings to the controls, and calls LoadRecruiting on the first
 * request; pager events call LoadRecruiting again. LoadRecruiting reads the list for the current
 * page index from the cache, or calls GetRecruitingList. GetRecruitingList queries
 * RecruitingHelper, sets the pager's record count, and fills in each record's job link, company
 * link and formatted date. Channel and search values come from the request URL through base-class
 * helpers.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using VelleRix.CD.Module.HR;
using Jalterel.Cache;
using VelleRix.CD.Module.CompanyInfo;


namespace VelleRix.CD.Web
{
    public partial class CDMODRecruitingListControl : CDWebControl
    {
        private string parentID;

        /// <summary>
        /// Channel used for job links; the stored value is formatted through FormatChannelGUID on
        /// each read. When it reads as null or empty, job links fall back to the channel taken from
        /// the URL.
        /// </summary>
        public string ParentID
        {
            get { return base.FormatChannelGUID(parentID); }
            set { parentID = value; }
        }

        private string companyID;

        /// <summary>
        /// Channel whose full URL prefixes each company link, formatted the same way as ParentID.
        /// </summary>
        public string CompanyID
        {
            get { return base.FormatChannelGUID(companyID); }
            set { companyID = value; }
        }

        private string allowPage;

        /// <summary>
        /// Only "-1" turns on paging through RecruitingPager; any other value fetches one unpaged
        /// batch.
        /// </summary>
        public string AllowPager
        {
            get { return allowPage; }
            set { allowPage = value; }
        }

        private int pageSize;
        /// <summary>
        /// 每页的个数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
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


        private int newPageSize;

        /// <summary>
        /// Number of records the marquee builder requests.
        /// </summary>
        public int NewPageSize
        {
            get { return newPageSize; }
            set { newPageSize = value; }
        }

        private string noLink;

        public string NoLink
        {
            get { return noLink; }
            set { noLink = value; }
        }


        private string marqueesVisble;

        public string MarqueesVisble
        {
            get { return marqueesVisble; }
            set { marqueesVisble = value; }
        }

        private int titleMaxLength = 0;

        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }

        private int summaryMaxLength = 0;

        public int SummaryMaxLength
        {
            get { return summaryMaxLength; }
            set { summaryMaxLength = value; }
        }

        private string repeatDirections;

        public string RepeatDirections
        {
            get { return repeatDirections; }
            set { repeatDirections = value; }
        }

        private int repeatColumns;

        public int RepeatColumns
        {
            get { return repeatColumns; }
            set { repeatColumns = value; }
        }

        private string orderIndex;

        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }

        private string pictureVisble;

        public string PictureVisble
        {
            get { return pictureVisble; }
            set { pictureVisble = value; }
        }

        private string companyNameVisble;

        public string CompanyNameVisble
        {
            get { return companyNameVisble; }
            set { companyNameVisble = value; }
        }

        private string dateFormat;

        public string DateFormat
        {
            // Format string passed to DateTime.ToString for each record's TimeNote; a null or
            // empty value gives the general date and time pattern.
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        private string otherVisble;

        public string OtherVisble
        {
            get { return otherVisble; }
            set { otherVisble = value; }
        }

        /// <summary>
        /// "-1" gives "none"; any other value, null included, gives an empty string. The two
        /// properties below follow the same rule.
        /// </summary>
        public string OtherSelect
        {
            get
            {
                if (OtherVisble != null && OtherVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        public string CompanyNameSelect
        {
            get
            {
                if (CompanyNameVisble != null && CompanyNameVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        public string PictureSelect
        {
            get
            {
                if (PictureVisble != null && PictureVisble == "-1")
                {
                    return "none";
                }
                else
                {
                    return "";
                }
            }
        }

        private string ColumnID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }

        private string ArticleID
        {
            get
            {
                return GetArticleIDFromURL();
            }
        }


        /// <summary>
        /// Empty unless the URL carries no article ID and its search value is not the literal
        /// "seacherkeynull"; in that case the URL's search value is returned. Both the count query
        /// and the paged query receive it.
        /// </summary>
        public string SearcherKey
        {
            get
            {
                string strSearcher = "";
                if (GetArticleIDFromURL() == "")
                {
                    if (GetSearcherFromURL() != "seacherkeynull")
                    {
                        strSearcher = GetSearcherFromURL();
                    }
                }
                return strSearcher;
            }
        }


        /// <summary>
        /// HTML shell for the marquee: a 30px-high div with hidden overflow holding a table. Its
        /// first cell, demo1, receives the item cells through the {0} placeholder, beside an empty
        /// demo2 cell.
        /// </summary>
        public string LayerFormatString
        {
            get
            {  
                return " <DIV id=demo style=\"overflow:hidden;height:30px;width:543px;\">\r\n    <table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"tbl\">\r\n\t\t<tr>\r\n\t\t\t<td id=\"demo1\">\r\n\t\t\t\t<table cellpadding='0' cellspacing='2'>\r\n\t\t\t\t\t<tr align=\"center\" valign=\"middle\">\r\n    {0}\r\n                    </tr>\r\n\t\t\t  </table>\r\n\t\t\t</td>\r\n\t\t\t<td id=\"demo2\">\r\n\t\t\t</td>\r\n\t\t</tr>\r\n   </table>\r\n</div>\r\n        "; 
            }
        }

        private RecruitingHelper RecruitingHelper
        {
            get { return HelperFactory.GetHelper<RecruitingHelper>(); }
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

        private CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }

        /// <summary>
        /// Same value as ColumnID; used as the fallback channel for job links.
        /// </summary>
        public string OwnerID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A zero or negative PageSize becomes 1, so the pager and the queries never get a page
            // size below one.
            if (!(PageSize > 0))
                PageSize = 1;

            // The pager's page size is set before LoadRecruiting, which builds its cache key from
            // the pager's page index.
            RecruitingPager.PageSize = PageSize;
            RecruitingDataList.RepeatColumns = RepeatColumns;

            if (RepeatDirections != null && RepeatDirections == "-1")
            {
                RecruitingDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                RecruitingDataList.RepeatDirection = RepeatDirection.Horizontal;
            }

            if (!IsPostBack)
            {
                LoadRecruiting();
            }

            if (MarqueesVisble != null && MarqueesVisble == "-1")
            {
            }

            // This check runs on every request, including cache hits, where the pager reads the
            // count it stored for this URL. It is strictly greater, so when the count equals the
            // page size this check leaves the pager as it is.
            if (RecruitingPager.PageSize > RecruitingPager.RecorderCount)
            {
                PagerDiv.Visible = false;
            }
        }

        /// <summary>
        /// Returns an empty string unless MarqueesVisble is "-1"; in that case it requests
        /// NewPageSize records and wraps result in LayerFormatString.
        /// </summary>
        public string BuildRecruitingMarqueeString()
        {
            string result = string.Empty;
            if (MarqueesVisble != null && MarqueesVisble == "-1")
            {
                string itemFormatString = @" <td  ><a href='{0}'><div  style='float:left; width:400px; text-align:center;'>{1}&nbsp;职位：{2}</div></a></td>";
                List<Recruiting> rs = RecruitingHelper.GetRecruitings(0, NewPageSize);
                for (int i = 0; i < rs.Count; i++)
                {

                }
                result = string.Format(LayerFormatString, result);

            }
            return result;
        }

        private void LoadRecruiting()
        {
            bool cache = CDHelper.Config.EnableCache == "true";
            List<Recruiting> rs = null;
            if (cache)
            {
                We7Cache service = We7Cache.GetCacheService();
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.Null;
                // The key combines the control ID and the current page index, so each page is
                // cached separately. Example: page index 2 and page index 3 of the same control
                // are two entries.
                string key = string.Format(CacheKeyConstants.Para_CDMODRecruitingListControl_RecruitingDataList, ID,RecruitingPager.PageIndex);
                CachesFileMonitor.CheckAndRemoveCache(key, service);
                rs = service.RetrieveObject(key) as List<Recruiting>;
                object oflag = service.RetrieveOriginObject(key + "flag");
                if (oflag != null)
                {
                    flag = (We7Cache.CacheFlag)oflag;
                }
                // Rebuilds and stores the list only when nothing is cached and the flag read above
                // is Null; a missing list with a non-Null flag binds null.
                if (rs == null && flag == We7Cache.CacheFlag.Null)
                {
                    rs = GetRecruitingList();
                    service.AddObject(key, rs, true);
                }
            }
            else
            {
                rs = GetRecruitingList();
            }

            RecruitingDataList.DataSource = rs;

            RecruitingDataList.DataBind();
        }

        private List<Recruiting> GetRecruitingList()
        {
            List<Recruiting> rs = new List<Recruiting>();

            // With paging on, the total count is read first. FreshMyself is called after PageSize
            // and RecorderCount are set, and its Begin and Count then bound the query. Example: 25
            // matching records with PageSize 10 make PagerDiv visible; 8 records hide it.
            if (AllowPager != null && AllowPager == "-1")
            {
                RecruitingPager.RecorderCount = RecruitingHelper.GetRecruitingCount(SearcherKey,0);
                PagerDiv.Visible = RecruitingPager.RecorderCount > PageSize ? true : false;
                RecruitingPager.PageSize = PageSize;
                RecruitingPager.FreshMyself();
                rs = RecruitingHelper.GetRecruitings(SearcherKey, RecruitingPager.Begin, RecruitingPager.Count, 0);
            }
            else
            {
                // Without paging the query starts at 0 and takes PageSize records; "-1" passes 0
                // as the last argument, and any other value passes 2.
                if (OrderIndex != null && OrderIndex == "-1")
                {
                    //按照ID顺序进行排序，不进行分页处理
                    rs = RecruitingHelper.GetRecruitings(0, PageSize,0);
                }
                else
                {
                    //按照时间顺序排序，不进行分页处理
                    rs = RecruitingHelper.GetRecruitings(0, PageSize, 2);
                }
            }

            if (rs != null)
            {
                for (int i = 0; i < rs.Count; i++)
                {
                    // Each LinkUrl is a channel's full URL followed by the record's FullUrl, using
                    // ParentID when it is set and otherwise OwnerID from the request URL.
                    if (ParentID != null && ParentID.Length > 0)
                    {
                        rs[i].LinkUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(ParentID), rs[i].FullUrl);
                    }
                    else
                    {
                        rs[i].LinkUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(OwnerID), rs[i].FullUrl);
                    }
                    // The company link is the CompanyID channel's full URL, then the record's
                    // CompanyID as a formatted GUID, then ".html"; both branches build it this
                    // way.
                    if (CompanyID != null && CompanyID.Length > 0)
                    {
                        rs[i].ComapnyLinkUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(CompanyID), Helper.GUIDToFormatString(rs[i].CompanyID) + ".html");
                    }
                    else
                    {
                        rs[i].ComapnyLinkUrl = string.Format("{0}{1}", ChannelHelper.GetFullUrl(CompanyID), Helper.GUIDToFormatString(rs[i].CompanyID) + ".html");
                    }
                    // CreatTime is formatted with DateFormat and stored in TimeNote for display.
                    rs[i].TimeNote = rs[i].CreatTime.ToString(DateFormat);
                }
            }

            return rs;
        }

        /// <summary>
        /// Picks the largest whole unit the span reaches and formats its total with N0, which
        /// rounds to a whole number. Example: 3 hours 20 minutes is under a day but at least an
        /// hour, so TotalHours 3.33 gives "3小时以前"; a span under one minute gives "刚才".
        /// </summary>
        private string GetTimeNote(TimeSpan ts)
        {
            if (ts >= new TimeSpan(1, 0, 0, 0))
            {
                return string.Format("{0:N0}天以前", (ts.TotalDays));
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
        /// Reloads for the pager's new page index; because the cache key is per page, a page
        /// already visited may come from the cache.
        /// </summary>
        protected void RecruitingPager_Fired(object sender, EventArgs e)
        {
            LoadRecruiting();
        }
    }
}
