/*
 * Shows a page of résumés from HRHelper in ResumeDataList, either freshly queried or taken from a
 * cache entry keyed by the control ID and the pager's page index. Page_Load calls BindResume on
 * every request, and ArticlesPager_Fired calls it again after the pager moves, so a page change
 * binds twice on one postback. BindResume sets the pager's PageSize and, when paging is on, its
 * RecorderCount. It then reads a slice of résumés, sets detail links under BindColumnID, picks one
 * gender image from the first row and binds the list. Pairs of ...Visble and ...Select properties
 * turn string settings into "" or "none".
 */
namespace VelleRix.CD.Web.cgi_bin.templates.controls
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using VelleRix.CD.Module.HR;
    using VelleRix.CD.Module.CompanyInfo;

    /// <summary>
    /// Lists résumés with optional paging. When caching is on, each page is cached per control ID
    /// and page index.
    /// </summary>
    public class CDMODResumeListControl : CDWebControl
    {

        #region 参数

        /// <summary>
        /// Gets its DataSource and DataBind call only in BindResume, once per call.
        /// </summary>
        protected System.Web.UI.WebControls.DataList ResumeDataList;
        /// <summary>
        /// BindResume shows or hides this when paging is on, and Page_Load may hide it afterwards.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        /// <summary>
        /// Gives the page size, the page index for the cache key and the Begin offset for the
        /// query.
        /// </summary>
        protected VelleRix.Controls.Pager HRPersonLeaguerPager;

        private HttpContext context
        {
            get
            {
                return HttpContext.Current;
            }
        }

        /// <summary>
        /// Fetched from HelperFactory on each access, so each use below asks the factory again.
        /// </summary>
        protected HRHelper hrHelper
        {
            get
            {
                return this.HelperFactory.GetHelper<HRHelper>();
            }
        }

        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                return this.HelperFactory.GetHelper<CompanyBaseInfoHelper>();
            }
        }

        private string bindColumnID;

        /// <summary>
        /// The getter runs the stored value through FormatChannelGUID each time it is read, so
        /// every row's link builds it again.
        /// </summary>
        public string BindColumnID
        {
            get
            {
                return base.FormatChannelGUID(this.bindColumnID);
            }
            set
            {
                this.bindColumnID = value;
            }
        }

        /// <summary>
        /// Only the exact string "-1" turns paging on in BindResume; null or any other value reads
        /// the first PageSize rows.
        /// </summary>
        private string allowPager;

        public string AllowPager
        {
            get
            {
                return this.allowPager;
            }
            set
            {
                this.allowPager = value;
            }
        }

        /// <summary>
        /// Zero or a negative value is never passed to the pager; BindResume uses 10 instead.
        /// </summary>
        private int pageSize;

        public int PageSize
        {
            get
            {
                return this.pageSize;
            }
            set
            {
                this.pageSize = value;
            }
        }


        private string orderIndex;

        public string OrderIndex
        {
            get
            {
                return this.orderIndex;
            }
            set
            {
                this.orderIndex = value;
            }
        }

        private string noLink;

        public string NoLink
        {
            get
            {
                return this.noLink;
            }
            set
            {
                this.noLink = value;
            }
        }

        private string mainCssClass;

        public string MainCssClass
        {
            get
            {
                return this.mainCssClass;
            }
            set
            {
                this.mainCssClass = value;
            }
        }

        private string customCssClass;

        public string CustomCssClass
        {
            get
            {
                return this.customCssClass;
            }
            set
            {
                this.customCssClass = value;
            }
        }

        private string nameVisble;

        public string NameVisble
        {
            get
            {
                return this.nameVisble;
            }
            set
            {
                this.nameVisble = value;
            }
        }

        /// <summary>
        /// This and every other ...Select property below return "" only when the matching ...Visble
        /// value is exactly "-1". Null or any other value gives "none".
        /// </summary>
        public string NameSelect
        {
            get
            {
                if (this.NameVisble != null && this.NameVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string nameTextVisble;

        public string NameTextVisble
        {
            get
            {
                return this.nameTextVisble;
            }
            set
            {
                this.nameTextVisble = value;
            }
        }

        public string NameTextSelect
        {
            get
            {
                if (this.NameTextVisble != null && this.NameTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string luminosityVisble;

        public string LuminosityVisble
        {
            get
            {
                return this.luminosityVisble;
            }
            set
            {
                this.luminosityVisble = value;
            }
        }

        public string LuminositySelect
        {
            get
            {
                if (this.LuminosityVisble != null && this.LuminosityVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string sexVisble;

        public string SexVisble
        {
            get
            {
                return this.sexVisble;
            }
            set
            {
                this.sexVisble = value;
            }
        }

        public string SexSelect
        {
            get
            {
                if (this.SexVisble != null && this.SexVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string sexTextVisble;

        public string SexTextVisble
        {
            get
            {
                return this.sexTextVisble;
            }
            set
            {
                this.sexTextVisble = value;
            }
        }

        public string SexTextSelect
        {
            get
            {
                if (this.SexTextVisble != null && this.SexTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string imageVisble;

        public string ImageVisble
        {
            get
            {
                return this.imageVisble;
            }
            set
            {
                this.imageVisble = value;
            }
        }

        public string ImageSelect
        {
            get
            {
                if (this.ImageVisble != null && this.ImageVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string ageVisble;

        public string AgeVisble
        {
            get
            {
                return this.ageVisble;
            }
            set
            {
                this.ageVisble = value;
            }
        }

        public string AgeSelect
        {
            get
            {
                if (this.AgeVisble != null && this.AgeVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string ageTextVisble;

        public string AgeTextVisble
        {
            get
            {
                return this.ageTextVisble;
            }
            set
            {
                this.ageTextVisble = value;
            }
        }

        public string AgeTextSelect
        {
            get
            {
                if (this.AgeTextVisble != null && this.AgeTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string addVisble;

        public string AddVisble
        {
            get
            {
                return this.addVisble;
            }
            set
            {
                this.addVisble = value;
            }
        }

        public string AddSelect
        {
            get
            {
                if (this.AddVisble != null && this.AddVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string addTextVisble;

        public string AddTextVisble
        {
            get
            {
                return this.addTextVisble;
            }
            set
            {
                this.addTextVisble = value;
            }
        }

        public string AddTextSelect
        {
            get
            {
                if (this.AddTextVisble != null && this.AddTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

         private string sexImageVisble;

        public string SexImageVisble
        {
            get
            {
                return this.sexImageVisble;
            }
            set
            {
                this.sexImageVisble = value;
            }
        }

        public string SexImageSelect
        {
            get
            {
                if (this.SexImageVisble != null && this.SexImageVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string jobVisble;

        public string JobVisble
        {
            get
            {
                return this.jobVisble;
            }
            set
            {
                this.jobVisble = value;
            }
        }

        public string JobSelect
        {
            get
            {
                if (this.JobVisble != null && this.JobVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string jobTextVisble;

        public string JobTextVisble
        {
            get
            {
                return this.jobTextVisble;
            }
            set
            {
                this.jobTextVisble = value;
            }
        }

        public string JobTextSelect
        {
            get
            {
                if (this.JobTextVisble != null && this.JobTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string evaluationVisble;

        public string EvaluationVisble
        {
            get
            {
                return this.evaluationVisble;
            }
            set
            {
                this.evaluationVisble = value;
            }
        }

        public string EvaluationSelect
        {
            get
            {
                if (this.EvaluationVisble != null && this.EvaluationVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string evaluationTextVisble;

        public string EvaluationTextVisble
        {
            get
            {
                return this.evaluationTextVisble;
            }
            set
            {
                this.evaluationTextVisble = value;
            }
        }

        public string EvaluationTextSelect
        {
            get
            {
                if (this.EvaluationTextVisble != null && this.EvaluationTextVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string recordSchoolVisble;

        public string RecordSchoolVisble
        {
            get
            {
                return this.recordSchoolVisble;
            }
            set
            {
                this.recordSchoolVisble = value;
            }
        }

        public string RecordSchoolSelect
        {
            get
            {
                if (this.RecordSchoolVisble != null && this.RecordSchoolVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string jobExperienceTimeVisble;

        public string JobExperienceTimeVisble
        {
            get
            {
                return this.jobExperienceTimeVisble;
            }
            set
            {
                this.jobExperienceTimeVisble = value;
            }
        }

        public string JobExperienceTimeSelect
        {
            get
            {
                if (this.JobExperienceTimeVisble != null && this.JobExperienceTimeVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        private string createTimeVisble;

        public string CreateTimeVisble
        {
            get
            {
                return this.createTimeVisble;
            }
            set
            {
                this.createTimeVisble = value;
            }
        }

        public string CreateTimeSelect
        {
            get
            {
                if (this.CreateTimeVisble != null && this.CreateTimeVisble == "-1")
                {
                    return "";
                }
                else { return "none"; }
            }
        }

        /// <summary>
        /// Backing field for SexImage. BindResume writes it directly rather than through the
        /// property.
        /// </summary>
        private string sexImage;

        #endregion

        /// <summary>
        /// Set only while the list is being loaded from HRHelper, from the first résumé only, so
        /// one image serves the whole page. On a cache hit or an empty list it keeps its earlier
        /// value, which starts out null.
        /// </summary>
        public string SexImage
        {
            get
            {
                return this.sexImage;
            }
            set
            {
                this.sexImage = value;
            }
        }

        /// <summary>
        /// Only the exact value "Custom" switches to CustomCssClass; any other value is used as the
        /// class itself.
        /// </summary>
        public string CssClass
        {
            // A null MainCssClass is not "Custom", so it is returned as null.
            get
            {
                if (this.MainCssClass == "Custom")
                    return this.CustomCssClass;
                else
                    return this.MainCssClass;
            }
        }

        /// <summary>
        /// 页面加载信息.
        /// </summary>
        /// <param name="sender">事件数据源.</param>
        /// <param name="e">相关参数.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds on every request, postbacks included, so the pager event binds a second time
            // with the new page index.
            this.BindResume();

            // Hides the pager when a single page holds every record. This runs after BindResume,
            // which may already have set PagerDiv.Visible.
            if (HRPersonLeaguerPager.PageSize > HRPersonLeaguerPager.RecorderCount)
            {
                // Example: PageSize 0 gives the pager 10 rows; with paging on and 5 résumés,
                // BindResume shows PagerDiv because 5 > 0, and this check then hides it because 10
                // > 5. When paging is off or the list came from the cache, this control does not
                // set RecorderCount, so the test uses the pager's own value.
                this.PagerDiv.Visible = false;
            }

        }


        /// <summary>
        /// 绑定简历
        /// </summary>
        private void BindResume()
        {
            // Only the exact string "true" turns caching on.
            bool enableCache = base.CDHelper.Config.EnableCache == "true" ? true : false;
            // Stays null when caching is on, nothing is cached and the flag is not NoNull.
            List<HR_PersonalInformation> personalInformationList = null;

            if (enableCache)
            {
                // The cache is obtained on each bind.
                Jalterel.Cache.We7Cache cache = Jalterel.Cache.We7Cache.GetCacheService();
                // Starts as NoNull, so a missing flag entry allows a reload.
                Jalterel.Cache.We7Cache.CacheFlag flag = Jalterel.Cache.We7Cache.CacheFlag.NoNull;
                // The key includes the page index, so each page of the list is cached separately.
                string cacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.
                    Para_CDMODResumeListControl_PersonalInformationList, this.ID, this.HRPersonLeaguerPager.PageIndex);
                // The pager pages by PageSize (10 when it is 0 or less) for a list from the cache too.
                this.HRPersonLeaguerPager.PageSize = this.PageSize > 0 ? this.PageSize : 10;
                // Runs before the read so that any entry this check removes is not returned below.
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cache);
                // The "as" cast yields null when the entry is missing or holds another type, and
                // either case falls to the reload test below.
                personalInformationList = cache.RetrieveObject(cacheKey) as List<HR_PersonalInformation>;
                // The flag is stored under the key plus "flag". When it is absent, the flag stays
                // NoNull.
                object odtFlag = cache.RetrieveOriginObject(cacheKey + "flag");
                // A stored flag replaces the NoNull default.
                if (odtFlag != null)
                {
                    // This is a direct cast, so a stored object that is not a CacheFlag throws
                    // here instead of being ignored.
                    flag = (Jalterel.Cache.We7Cache.CacheFlag)odtFlag;
                }
                // Reloads only when nothing is cached and the flag is NoNull. With any other flag
                // the list stays null, and the DataList is bound to nothing.
                if (personalInformationList == null
                    && flag == Jalterel.Cache.We7Cache.CacheFlag.NoNull)
                {
                    // Replaced by the helper's result below; this empty list only stands until
                    // then.
                    List<HR_PersonalInformation> infos = new List<HR_PersonalInformation>();
                    // A PageSize of zero or less falls back to 10 rows.
                    if (!(this.PageSize > 0))
                        this.HRPersonLeaguerPager.PageSize = 10;
                    else
                        this.HRPersonLeaguerPager.PageSize = this.PageSize;
                    // "-1" turns paging on. The total count drives the pager, and the pager shows
                    // only when the count exceeds the configured PageSize, not the fallback of 10.
                    if (this.AllowPager != null && this.AllowPager == "-1")
                    {
                        // The total comes from GetResumeCount with no column filter, while the
                        // rows below come from GetAllResume, so both count over all résumés.
                        this.HRPersonLeaguerPager.RecorderCount = this.hrHelper.GetResumeCount();
                        // Example: PageSize 20 and 45 résumés show the pager; 20 résumés or fewer
                        // hide it.
                        this.PagerDiv.Visible = this.HRPersonLeaguerPager.RecorderCount > this.PageSize ? true : false;
                        // Begin is read only after PageSize and RecorderCount hold this request's
                        // values.
                        infos = this.hrHelper.GetAllResume(this.HRPersonLeaguerPager.Begin
                            , this.HRPersonLeaguerPager.PageSize);
                    }
                    else
                    {
                        // Without paging, the first PageSize rows are always shown, whatever the
                        // page index.
                        infos = this.hrHelper.GetAllResume(0, this.HRPersonLeaguerPager.PageSize);
                    }

                    // An empty result skips the links and leaves SexImage as it was.
                    if (infos.Count > 0)
                    {
                        // Changes the résumé objects themselves, so the links are stored in the
                        // cache with them.
                        foreach (HR_PersonalInformation personalInformation in infos)
                        {
                            // FullUrl is only set when a column is bound. Otherwise it keeps
                            // whatever HRHelper returned.
                            if (this.BindColumnID != null && this.BindColumnID != "")
                            {
                                // Example: if GetFullUrl returns "/jobs/", a résumé gets "/jobs/"
                                // followed by its formatted ID and ".html".
                                personalInformation.FullUrl = string.Format("{0}{1}"
                                    , this.ChannelHelper.GetFullUrl(BindColumnID)
                                    , VelleRix.Helper.GUIDToFormatString(personalInformation.ID) + ".html");
                            }

                        }

                        // Only the exact value "男" picks the man image. Any other value, including
                        // empty, picks the woman image.
                        if (infos[0].Sex == "男")
                        {
                            // One image for the whole page, taken from the first row only.
                            this.sexImage = "/cgi-bin/templates/controls/images/man.gif";
                        }
                        else
                        {
                            this.sexImage = "/cgi-bin/templates/controls/images/woman.gif";
                        }
                    }
                    // Rows from this branch keep the FullUrl set above, both for this bind and for
                    // later cache hits.
                    personalInformationList = infos;
                    // An empty list is cached as well. Because it is not null, later reads use it
                    // without querying again.
                    cache.AddObject(cacheKey, personalInformationList, true);
                }
            }
            else
            {
                // Same loading steps as the cached branch, but without storing the result.
                List<HR_PersonalInformation> infos = new List<HR_PersonalInformation>();
                // Repeats the fallback of 10 rows used in the cached branch.
                if (!(this.PageSize > 0))
                    this.HRPersonLeaguerPager.PageSize = 10;
                else
                    this.HRPersonLeaguerPager.PageSize = this.PageSize;
                // Paging is on only for the exact string "-1", as in the cached branch.
                if (this.AllowPager != null && this.AllowPager == "-1")
                {
                    // Set before Begin is read, as in the cached branch.
                    this.HRPersonLeaguerPager.RecorderCount = this.hrHelper.GetResumeCount();
                    // Compared against the configured PageSize, not the pager's fallback of 10.
                    this.PagerDiv.Visible = this.HRPersonLeaguerPager.RecorderCount > this.PageSize ? true : false;
                    // Reads the slice for the current page index.
                    infos = this.hrHelper.GetAllResume(this.HRPersonLeaguerPager.Begin
                        , this.HRPersonLeaguerPager.PageSize);
                }
                else
                {
                    // Every page index gives the same first rows.
                    infos = this.hrHelper.GetAllResume(0, this.HRPersonLeaguerPager.PageSize);
                }

                // An empty list binds an empty DataList and leaves SexImage unchanged.
                if (infos.Count > 0)
                {
                    foreach (HR_PersonalInformation personalInformation in infos)
                    {
                        // The formatted BindColumnID is read again for each row.
                        if (this.BindColumnID != null && this.BindColumnID != "")
                        {
                            personalInformation.FullUrl = string.Format("{0}{1}"
                                , this.ChannelHelper.GetFullUrl(BindColumnID)
                                , VelleRix.Helper.GUIDToFormatString(personalInformation.ID) + ".html");
                        }

                    }

                    // Only the first résumé decides the image, as in the cached branch.
                    if (infos[0].Sex == "男")
                    {
                        this.sexImage = "/cgi-bin/templates/controls/images/man.gif";
                    }
                    else
                    {
                        this.sexImage = "/cgi-bin/templates/controls/images/woman.gif";
                    }
                }
                // Not stored, so the next request queries HRHelper again.
                personalInformationList = infos;
            }

            // This list is the cached list, the freshly loaded one, or null when the cache flag
            // blocks a reload.
            this.ResumeDataList.DataSource = personalInformationList;
            // Each call rebinds the list, replacing what the previous bind in the same request
            // produced.
            this.ResumeDataList.DataBind();

        }

        /// <summary>
        /// 换页.
        /// </summary>
        /// <param name="sender">事件数据源.</param>
        /// <param name="e">相关参数.</param>
        protected void ArticlesPager_Fired(object sender, EventArgs e)
        {
            // Page_Load has already bound once on this postback. This binds again now that the
            // pager holds the new page index.
            this.BindResume();
        }
    }
}
