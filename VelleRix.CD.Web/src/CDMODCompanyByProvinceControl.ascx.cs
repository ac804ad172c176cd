/*
 * Renders a four-column HTML table of provinces read from ~/Config/Dictionary/provinces.xml. Each
 * cell links to the bound channel's URL, with the province as the address query value and a
 * bracketed company count. Render writes the base output, then the string from BuildOutputString.
 * BuildOutputString resolves the optional industry number and the channel URL once, then calls one
 * of the two GetProductCount overloads for each province. When CDHelper.Config.EnableCache is
 * "true", every lookup follows the same cache pattern: read the cached value and its "flag" entry,
 * and query the helper and store the result only on a miss whose flag is Normal.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using VelleRix;
using VelleRix.UserEnumLibrary;
using VelleRix.CD;
using VelleRix.CD.Module.Product;
using VelleRix.CD.Module.CompanyInfo;

namespace VelleRix.CD.Web
{
    public class CDMODCompanyByProvinceControl : CDWebControl
    {       
        /// <summary>
        /// Raw channel id; read it through BindColumnID, which first passes it through
        /// FormatChannelGUID.
        /// </summary>
        private string bindColumnID;
        private int selectType = 0;
        private string industryType;
        private string mainCssClass;
        private string customCssClass;

        #region Properties Setting

        /// <summary>
        /// 栏目类型绑定
        /// </summary>
        public string BindColumnID
        {
            get { return FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }
        /// <summary>
        /// 数据统计类型：
        /// 0：产品总共数量；
        /// 1：本月发布的数量
        /// 2：产品的最大点击量
        /// </summary>
        public int SelectType
        {
            get { return selectType; }
            set { selectType = value; }
        }
        /// <summary>
        /// 行业类型，制定某个行业下的子行业列表
        /// </summary>
        public string IndustryType
        {
            get { return industryType; }
            set { industryType = value; }
        }
        /// <summary>
        /// 控件外观类型
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }
        /// <summary>
        /// 自定义的外观类型
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        /// <summary>
        /// 系统内部使用的控件的CSS类型
        /// </summary>
        public string CssClass
        {
            get 
            { 
                // The match is exact and case-sensitive: MainCssClass "Custom" with CustomCssClass
                // "blue" yields "blue", and any other value, including null, is returned as is.
                if(MainCssClass=="Custom")
                   return CustomCssClass;
                else
                   return MainCssClass;
            }           
        }
        #endregion
        #region Helper属性
        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            // Fetched from HelperFactory on every access; the control keeps no reference of its
            // own.
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }
        protected IndustryHelper IndustryHelper
        {
            get { return HelperFactory.GetHelper<IndustryHelper>(); }
        }
        #endregion

        #region 绑定数据
        protected override void Render(HtmlTextWriter writer)
        {
            // Base output comes first, so the province table always follows whatever the base
            // control renders.
            base.Render(writer);
            writer.Write(BuildOutputString());
        }        
        /// <summary>
        /// 构建HTML
        /// </summary>
        /// <returns></returns>
        private string BuildOutputString()
        {
            string count = "0";
            // Server.MapPath turns the application-relative folder into a physical path; the file
            // name joined to it is fixed.
            string path = HttpContext.Current.Server.MapPath("~/Config/Dictionary");
            string fullFilePath = Path.Combine(path, "provinces.xml");
            XmlDocument xmlDoc = new XmlDocument();


           // Only the exact string "true" turns caching on; "True", any other text or null leave
           // it off.
           bool EnableCache = (CDHelper.Config.EnableCache == "true");
            if (File.Exists(fullFilePath))
            {
                xmlDoc.Load(fullFilePath);
                // Each child of the provinces root becomes one cell. Its first attribute is used
                // both as the link's address value and as the visible text, so every child needs
                // at least one attribute.
                XmlNode root = xmlDoc.SelectSingleNode("provinces");

                // Stays empty when IndustryType is null or empty; that same test also selects the
                // address-only links and counts in the loop below.
                string industryId = "";
                if (IndustryType != null && IndustryType != "")
                {
                    //-----------------附加缓存机制缓存“行业编号”数据----------------------
                    string industryNo = null;
                    if (EnableCache)
                    {
                        Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();
                        Jalterel.Cache.We7Cache.CacheFlag cacheFlag = Jalterel.Cache.We7Cache.CacheFlag.Normal;
                        // The key is formatted with this control's ID only, so a cached industry
                        // number follows the ID rather than the current IndustryType value.
                        string key = string.Format(
                            Jalterel.Cache.CacheKeyConstants.Para_CDMODCompanyByProvinceControl_IndustryID,
                            this.ID);

                        // Runs before the read, so the lookup below sees the cache after any
                        // removal this check makes.
                        Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(key, cacheService);
                        industryNo = cacheService.RetrieveObject(key) as string;
                        // The flag lives under the same key plus "flag"; when it is absent,
                        // cacheFlag keeps its Normal default.
                        object cacheFlagObject = cacheService.RetrieveOriginObject(key + "flag");
                        if (cacheFlagObject != null)
                        {
                            cacheFlag = (Jalterel.Cache.We7Cache.CacheFlag)cacheFlagObject;
                        }
                        // The helper is queried and the result stored only on a miss with a Normal
                        // flag; with any other flag, a missing value stays null and is used as
                        // such.
                        if (industryNo == null && cacheFlag == Jalterel.Cache.We7Cache.CacheFlag.Normal)
                        {
                            // Trim removes surrounding whitespace before the lookup, on both the
                            // cached and the uncached path.
                            industryNo = IndustryHelper.GetIndustryNO(IndustryType.Trim());
                            cacheService.AddObject(key, industryNo, true);
                        }
                    }
                    else
                    {
                        industryNo = IndustryHelper.GetIndustryNO(IndustryType.Trim());
                    }
                    industryId = industryNo;
                }
                //-----------------附加缓存机制缓存“栏目URL”数据----------------------
                string channelUrl = null;
                if (EnableCache)
                {
                    Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();
                    Jalterel.Cache.We7Cache.CacheFlag cacheFlag = Jalterel.Cache.We7Cache.CacheFlag.Normal;
                    // Also keyed by control ID alone, so the cached URL is tied to the ID, not to
                    // BindColumnID.
                    string key = string.Format(
                        Jalterel.Cache.CacheKeyConstants.Para_CDMODCompanyByProvinceControl_ChannelUrl,
                        this.ID);

                    Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(key, cacheService);
                    channelUrl = cacheService.RetrieveObject(key) as string;
                    object cacheFlagObject = cacheService.RetrieveOriginObject(key + "flag");
                    if (cacheFlagObject != null)
                    {
                        cacheFlag = (Jalterel.Cache.We7Cache.CacheFlag)cacheFlagObject;
                    }
                    if (channelUrl == null && cacheFlag == Jalterel.Cache.We7Cache.CacheFlag.Normal)
                    {
                        // This URL is the prefix to which every cell appends its own query string.
                        channelUrl = ChannelHelper.GetFullUrl(BindColumnID);
                        cacheService.AddObject(key, channelUrl, true);
                    }
                }
                else
                {
                    channelUrl = ChannelHelper.GetFullUrl(BindColumnID);
                }

                StringBuilder outputString = new StringBuilder();
                // CssClass becomes a suffix of the wrapper's class: MainCssClass "red" gives
                // modcompanybyprovince_list_red.
                outputString.Append(string.Format(@"<div class=""modcompanybyprovince_list_{0}"">", CssClass));
                outputString.Append(@"<table class=""tabClass"">");
                // With no children the table is emitted with no rows at all.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    // j is the 1-based position that the row-opening and row-closing tests below
                    // work on.
                    int j = i + 1;

                    // Only the first cell opens a row here; every later row is opened in the same
                    // append that closes the previous one.
                    if (j == 1)
                    {
                        outputString.Append(@"<tr class=""trClass"">");
                    }

                    outputString.Append(@"<td class=""tdClass"">");
                    string link = "";
                    if (IndustryType != null && IndustryType != "")
                    {
                        // With an industry set, both the link and the count are narrowed to that
                        // industry as well as the province.
                        link = channelUrl+ string.Format(@"?address={0}&industryid={1}", root.ChildNodes[i].Attributes[0].Value, industryId);
                        count = GetProductCount(root.ChildNodes[i].Attributes[0].Value, industryId).ToString();
                    }
                    else
                    {
                        link = channelUrl + string.Format(@"?address={0}", root.ChildNodes[i].Attributes[0].Value);
                        count = GetProductCount(root.ChildNodes[i].Attributes[0].Value).ToString();
                    }
                    outputString.Append(string.Format(@"<a class=""tdClass"" href=""{0}"">{1}[{2}]</a>", link, root.ChildNodes[i].Attributes[0].Value, count));
                    outputString.Append(@"</td>");

                    // After every fourth cell that is not the last, the row is closed and the next
                    // one opened. The final cell never takes this branch, because j < Count fails
                    // there.
                    if (j % 4 == 0 && j != 1 && j < root.ChildNodes.Count)
                    {
                        outputString.Append(@"</tr><tr class=""trClass"">");
                    }
                    else if (j == root.ChildNodes.Count)
                    {
                        // Pads the last row to four cells. With 10 provinces, x is 2 and two empty
                        // cells are added. With 8, the eighth cell skips the branch above, x is 0,
                        // and (4 - 0) % 4 adds none.
                        int x = j % 4;
                        for (int k = 0; k < (4 - x) % 4; k++)
                        {
                            outputString.Append(@"<td class=""tdClass""></td>");
                        }
                        outputString.Append(@"</tr>");
                    }
                }
                outputString.Append(@"</table>");
                outputString.Append(@"</div>");

                return outputString.ToString();
            }
            else
            {
                // Without the dictionary file, nothing follows the base output.
                return "";
            }
        }

        /// <summary>
        /// 根据Address取出对应的分类统计数字
        /// </summary>
        /// <param name="address">参数：地址</param>
        /// <returns>统计数字</returns>
        private int GetProductCount(string address)
        {           
            //-----------------附加缓存机制缓存“地址对应的分类统计数字”数据----------------------
            string count = null;
            // Same cache pattern as in BuildOutputString, but keyed by address alone, so every
            // instance of this control shares these counts.
            bool EnableCache = (CDHelper.Config.EnableCache == "true");
            if (EnableCache)
            {
                Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag cacheFlag = Jalterel.Cache.We7Cache.CacheFlag.Normal;
                string key = string.Format(
                    Jalterel.Cache.CacheKeyConstants.Para_CDMODCompanyByProvinceControl_Count, address);

                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(key, cacheService);
                count = cacheService.RetrieveObject(key) as string;
                object cacheFlagObject = cacheService.RetrieveOriginObject(key + "flag");
                if (cacheFlagObject != null)
                {
                    cacheFlag = (Jalterel.Cache.We7Cache.CacheFlag)cacheFlagObject;
                }
                if (count == null && cacheFlag == Jalterel.Cache.We7Cache.CacheFlag.Normal)
                {
                    // The count is cached as a string and parsed back: a helper result of 17 is
                    // stored as "17" and returned as 17.
                    count = CompanyBaseInfoHelper.GetCompanyCountByAddress(address).ToString();
                    cacheService.AddObject(key, count, true);
                }
            }
            else
            {
                count = CompanyBaseInfoHelper.GetCompanyCountByAddress(address).ToString();
            }
            return Int32.Parse(count);
        }
        /// <summary>
        /// 根据Address+行业类型取出对应的分类统计数字
        /// </summary>
        /// <param name="address">参数：地址</param>
        /// <param name="industryID">参数：行业</param>
        /// <returns>统计数字</returns>
        private int GetProductCount(string address,string industryID)
        {
            //-----------------附加缓存机制缓存“地址对应的分类统计数字”数据----------------------
            string count = null;
            bool EnableCache = (CDHelper.Config.EnableCache == "true");
            if (EnableCache)
            {
                Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag cacheFlag = Jalterel.Cache.We7Cache.CacheFlag.Normal;
                // Only the cache key uses the RemoveBracket form of the id; the helper call below
                // receives industryID unchanged.
                string strIndustryID = VelleRix.Helper.RemoveBracket(industryID);
                string key = string.Format(
                    Jalterel.Cache.CacheKeyConstants.Para_CDMODCompanyByProvinceControl_ProductCount, address, strIndustryID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(key, cacheService);
                count = cacheService.RetrieveObject(key) as string;
                object cacheFlagObject = cacheService.RetrieveOriginObject(key + "flag");
                if (cacheFlagObject != null)
                {
                    cacheFlag = (Jalterel.Cache.We7Cache.CacheFlag)cacheFlagObject;
                }
                if (count == null && cacheFlag == Jalterel.Cache.We7Cache.CacheFlag.Normal)
                {
                    count = CompanyBaseInfoHelper.GetCompanyCountByAddress(address, industryID).ToString();
                    cacheService.AddObject(key, count, true);
                }
            }
            else
            {
                count = CompanyBaseInfoHelper.GetCompanyCountByAddress(address, industryID).ToString();
            }
            return Int32.Parse(count);
        }
        #endregion
    }
}
