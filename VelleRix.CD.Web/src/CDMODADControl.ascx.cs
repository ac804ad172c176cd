/*
 * Resolves the JavaScript path of an ad zone for the current page and hands it out through JSPath.
 * GetJSPath turns the request path into a file name and pairs it with Tag in a cache key. It calls
 * AdHelper.GetADZoneJSPath only when caching is off, or when the cache holds neither content nor a
 * flag. Any exception is swallowed and the result becomes an empty string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Jalterel.Cache;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
	public class CDMODADControl : VelleRix.CD.CDWebControl
	{
	    #region 控件属性
		private string tag;
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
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
			get { 
                // The value "Custom" selects CustomCssClass; any other value, null included, is
                // returned as MainCssClass itself.
                if (MainCssClass == "Custom") return CustomCssClass; else return MainCssClass;
            }
		}

        public string JSPath
        {
            get {
                // Computed on every read, so each use in the markup repeats the cache lookup or
                // the helper call.
                return GetJSPath();
            }
        }

        #region 属性

        protected AdHelper AdHelper
        {
            get { return HelperFactory.GetHelper<AdHelper>(); }
        }
        #endregion
		#endregion


		#region 页面加载

		/// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// 取得广告的js路径
        /// </summary>
        /// <returns></returns>
        private string GetJSPath()
        {
            string jsPath = "";
            try
            {
                bool enableCache = CDHelper.Config.EnableCache == "true";
                // Each slash becomes an underscore, e.g. "/news/index.aspx" gives
                // "_news_index.aspx", so the cache key differs per page and per Tag.
                string filename = this.Context.Request.Path.Replace('/', '_');
                string fileContent = null;

                if (enableCache)
                {
                    We7Cache cacheProvider = We7Cache.GetCacheService();
                    We7Cache.CacheFlag flag = We7Cache.CacheFlag.None;
                    string cacheKey = string.Format(CacheKeyConstants.Para_CDMODADControl_Ad, filename, tag);

                    CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheProvider);
                    fileContent = cacheProvider.RetrieveObject(cacheKey) as string;
                    object flagObj = cacheProvider.RetrieveOriginObject(cacheKey + "flag"); //flag 有个标记为None的缓存 用来标记实际上没有内容的情况

                    if (flagObj != null)
                    {
                        flag = (We7Cache.CacheFlag)flagObj;
                    }

                    // When a flag other than None exists but no content is cached, no query is
                    // made and the method returns null rather than an empty string.
                    if (fileContent == null && flag == We7Cache.CacheFlag.None)
                    {
                        string siteID = this.CDHelper.GetSiteID();
                        string curPath = this.Request.ApplicationPath;
                        jsPath = this.AdHelper.GetADZoneJSPath(siteID, filename, curPath, Tag);
                        fileContent = jsPath;
                        // Stores the result under the key so that later lookups for the same page
                        // and Tag can return it without calling the helper.
                        cacheProvider.AddObject(cacheKey, fileContent, true);
                    }
                }
                else
                {
                    string siteID = this.CDHelper.GetSiteID();
                    string curPath = this.Request.ApplicationPath;
                    jsPath = this.AdHelper.GetADZoneJSPath(siteID, filename, curPath, Tag);
                    fileContent = jsPath;
                }
                return fileContent;
            }
            catch (Exception)
            {
               
            }
            return "";
        }
	}
}
