/*
 * Shows one person's resume, identified by the ID that GetArticleIDFromURL reads from the URL, in
 * the PerInfoRp repeater. Nested Job_Rp and Education_Rp repeaters are filled for each item during
 * ItemDataBound. Each of the three lists comes from HRHelper, either directly or, when the
 * config's EnableCache is exactly true, through We7Cache under a key built from the control ID and
 * the resume ID. The export button renders the repeater's current items into the response as a
 * spreadsheet download and ends the request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jalterel;
using Jalterel.Cache;
using VelleRix.CD.Module.HR;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 简历详细列表
    /// </summary>
    public partial class CDMODResumeDetailControl : CDWebControl
    {
        #region 控件
        /// <summary>
        /// 个人个人信息
        /// </summary>
        protected System.Web.UI.WebControls.Repeater PerInfoRp;

        /// <summary>
        /// 导出Word文档按钮
        /// </summary>
        protected System.Web.UI.WebControls.Button ExportsBtn;

        /// <summary>
        /// 返回超链
        /// </summary>
        protected System.Web.UI.WebControls.HyperLink ReturnHyperLink;

        /// <summary>
        /// 返回图片
        /// </summary>
        protected System.Web.UI.WebControls.Image ReturnImage;
        #endregion

        #region 变量
        /// <summary>
        /// 默认的css样式
        /// </summary>
        private string mainCssClass;

        /// <summary>
        /// 定义的css样式
        /// </summary>
        private string customCssClass;
        #endregion

        #region 属性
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
                // The literal Custom selects CustomCssClass; any other value is used as the class
                // directly.
                if (this.MainCssClass == "Custom")
                    return this.CustomCssClass;
                else
                    return this.MainCssClass;
            }
        }

        /// <summary>
        /// 人事帮助类
        /// </summary>
        private HRHelper HRHelper
        {
            get {
                // Resolved from HelperFactory on every access rather than held in a field.
                return this.HelperFactory.GetHelper<HRHelper>();
            }
        }

        /// <summary>
        /// 获取ID
        /// </summary>
        public string id
        {
            // Lowercase id is the resume ID and is separate from the control's own ID; both go
            // into the cache keys.
            get { return GetArticleIDFromURL(); }
        }
        #endregion

        #region 事件响应
        /// <summary>
        /// 执行首次加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {               
                BindPerInfo_Rp();
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 绑定个人信息数据
        /// </summary>
        private void BindPerInfo_Rp()
        {
            // Caching is on only for the exact string true; values such as True or 1 leave it off.
            var caching = CDHelper.Config.EnableCache == "true";

            List<HR_PersonalInformation> list = null;
            if (caching)
            {
                //获取缓存
                We7Cache cacheService = We7Cache.GetCacheService();
                //保存数据源状态的变量,用变量来判断是否有缓存权限
                Jalterel.Cache.We7Cache.CacheFlag flag = We7Cache.CacheFlag.CacheState;
                // The key combines this control's ID with the resume ID, so each control instance
                // and each resume get their own entry.
                string cacheKey = string.Format(CacheKeyConstants.Para_CDMODResumeDetailControl_GetPerInfo, ID, id);

                // CheckAndRemoveCache runs before the read, so an entry it drops is handled as a
                // miss below.
                CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                list = cacheService.RetrieveObject(cacheKey) as List<HR_PersonalInformation>;
                // A companion object stored under the key plus flag can replace the default
                // CacheState; when it holds any other flag value, a miss is not refilled, list
                // stays null and the repeater binds nothing.
                object objCacheFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (objCacheFlag != null)
                {
                    flag = (Jalterel.Cache.We7Cache.CacheFlag)objCacheFlag;
                }

                // Only a miss with the CacheState flag reaches HRHelper, and its result is written
                // back under the same key.
                if (list == null && flag == We7Cache.CacheFlag.CacheState)
                {
                   list=  this.HRHelper.GetPerInfo(id);
                    cacheService.AddObject(cacheKey, list, true);
                }
            }
            else
            {
                list =  this.HRHelper.GetPerInfo(id);
            }
            this.PerInfoRp.DataSource =list;
            this.PerInfoRp.DataBind();

        }
        #endregion

        #region 事件
        /// <summary>
        /// 绑定项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void PerInfoRp_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no nested repeaters, so only data items are
            // filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // The item template must contain repeaters named Job_Rp and Education_Rp; both
                // casts and the later DataSource assignments depend on them.
                Repeater rpJob = (Repeater)e.Item.FindControl("Job_Rp");
                Repeater rpEducation = (Repeater)e.Item.FindControl("Education_Rp");

                var caching = CDHelper.Config.EnableCache == "true";


				List<HR_Education> educationList=null;
				List<HR_JobExperience> jobList=null;


                if (caching)
                {
                    //获取缓存
                    We7Cache cacheService = We7Cache.GetCacheService();
                    //保存数据源状态的变量,用变量来判断是否有缓存权限
                    Jalterel.Cache.We7Cache.CacheFlag flag = We7Cache.CacheFlag.CacheState;
                    // Education and job lists use separate keys built from the same ID pair, and
                    // each one is looked up and refilled on its own.
                    string cacheKey = string.Format(CacheKeyConstants.Para_CDMODResumeDetailControl_GetEducation, ID, id);

                    CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                    educationList = cacheService.RetrieveObject(cacheKey) as List<HR_Education>;
                    object objCacheFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                    if (objCacheFlag != null)
                    {
                        flag = (Jalterel.Cache.We7Cache.CacheFlag)objCacheFlag;
                    }

                    if (educationList == null && flag == We7Cache.CacheFlag.CacheState)
                    {
                        educationList= this.HRHelper.GetEducation(id);
                        cacheService.AddObject(cacheKey, educationList, true);
                    }

                    cacheKey = string.Format(CacheKeyConstants.Para_CDMODResumeDetailControl_GetJob, ID, id);
                    jobList = cacheService.RetrieveObject(cacheKey) as List<HR_JobExperience>;
                     // The flag is reset before the job entry's flag is read, so a value read for
                     // the education entry never carries over to the job lookup.
                     flag = We7Cache.CacheFlag.CacheState;
                     objCacheFlag = cacheService.RetrieveOriginObject(cacheKey + "flag");
                    if (objCacheFlag != null)
                    {
                        flag = (Jalterel.Cache.We7Cache.CacheFlag)objCacheFlag;
                    }

                    if (jobList== null && flag == We7Cache.CacheFlag.CacheState)
                    {
                        jobList= this.HRHelper.GetJob(id);
                        cacheService.AddObject(cacheKey, jobList, true);
                    }

                }
                else
                {
                    educationList= this.HRHelper.GetEducation(id);
                    jobList= this.HRHelper.GetJob(id);
                }

                // Either list may be null here when the cache flag blocked a refill; binding null
                // leaves that nested repeater empty.
                rpJob.DataSource = jobList;
                rpJob.DataBind();
                rpEducation.DataSource =educationList;
                rpEducation.DataBind();
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        protected void ExportsBtn_Click(object sender, EventArgs e)
        {
            // Passes the spreadsheet MIME type and a Chinese file name; the content written is the
            // repeater's HTML markup.
            Export("application/ms-xls", "个人简历.xls");
        }

        private void Export(string FileType, string FileName)
        {
            // A page without a resume (an article's) has nothing to export.
            if (this.PerInfoRp.Items.Count == 0)
            {
                return;
            }
            ((Image)this.PerInfoRp.Items[0].FindControl("Image2")).Visible = false;

            // Image2 in the first item has just been hidden, which keeps it out of the file; the
            // response is then set to GB2312, and the file name is URL-encoded as UTF-8 so the
            // non-ASCII name survives in the Content-Disposition header.
            Response.Charset = "GB2312";
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(FileName, System.Text.Encoding.UTF8).ToString());
            Response.ContentType = FileType;

            EnableViewState = false;

            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            // Rendering into a StringWriter captures only the repeater's markup, and Response.End
            // then stops the page, so nothing else from the page follows it into the download.
            this.PerInfoRp.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }
      
        #endregion
    }
}
