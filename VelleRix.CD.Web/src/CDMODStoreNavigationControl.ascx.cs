/*
 * Renders a shop's channel menu as an HTML list, written after the control's own markup. Render
 * calls BuildNavString, which gets channel entries from GetShopSetting. GetShopSetting reads
 * Configuration\ShopManage\ChannelTag.xml under the site root, either on every call or through a
 * per-control cache, and keeps only items whose informationName attribute is empty or equals
 * InformationName. Each entry becomes a link to /shop/{channel}/{formatted company ID}.html. The
 * entry whose name equals the channel name taken from the current URL is wrapped in an "active"
 * span. The company ID comes from the URL's article ID unless an accountID request value overrides
 * it.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;
using System.Text;

namespace VelleRix.CD.Web
{
    public partial class CDMODStoreNavigationControl : CDWebControl
    {

        /// <summary>
        /// 店铺名
        /// </summary>
        public string ShopName
        {
            get
            {
                return GetChannelNameFromURL();
            }
        }
        /// <summary>
        /// 文章ID 公司ID
        /// </summary>
        public string CompanyID
        {
            // A non-null accountID request value takes precedence over the article ID parsed from
            // the URL. The value is resolved anew on every access, which means once per menu item
            // in BuildNavString.
            get
            {
                string articleID = GetArticleIDFromURL();

                if (Request["accountID"] != null)
                {
                    articleID = Request["accountID"].ToString();
                }

                return articleID;
            }
        }
        private string informationName;

        public string InformationName
        {
            get { return informationName; }
            set { informationName = value; }
        }
        /// <summary>
        /// Zero or a negative value disables shortening of the menu text.
        /// </summary>
        private int titleMaxLength = 0;

        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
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

        /// <summary>
        /// Used as the suffix of the wrapper's store_menu_ class, so an unset value yields the bare
        /// class "store_menu_".
        /// </summary>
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
        /// The child markup is written first, so the menu always follows it. GetShopSetting runs on
        /// every render, together with any XML load or cache lookup it performs.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write(BuildNavString());
        }

        /// <summary>
        ///  获取店铺设置顺序及其他
        /// </summary>
        /// <returns></returns>
        private List<ShopSetting> GetShopSetting()
        {
            // 缓存设置
            bool enableCache = CDHelper.Config.EnableCache == "true";

            // 加载文章列表
            List<ShopSetting> shopSettings = null;

            //如果开启了缓存
            if (enableCache)
            {
                // Caching is used only when the EnableCache setting is exactly "true", compared
                // case-sensitively. The cached list is already filtered by InformationName, yet
                // the key varies only by control ID (and, as every cache entry, by the page URL).
                Jalterel.Cache.We7Cache cacheService = Jalterel.Cache.We7Cache.GetCacheService();

                // NormalObject is the default when no flag entry is stored. Only in that state is
                // a missing list rebuilt; a stored flag with any other value skips the rebuild and
                // leaves shopSettings null.
                Jalterel.Cache.We7Cache.CacheFlag flag = Jalterel.Cache.We7Cache.CacheFlag.NormalObject;

                //分析缓存key
                string cacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.Para_CDMODStoreNavigationControl_Shop, this.ID);

                // Called before the lookup, so any entry it removes is rebuilt from the XML on
                // this same request.
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheService);

                //从缓存中获取已经设置好的信息
                shopSettings = cacheService.RetrieveObject(cacheKey) as List<ShopSetting>;
                // The flag lives under the list's cache key with "flag" appended and is read with
                // RetrieveOriginObject, not RetrieveObject.
                object flagObject = cacheService.RetrieveOriginObject(cacheKey + "flag");
                if (flagObject != null)
                {
                    flag = (Jalterel.Cache.We7Cache.CacheFlag)flagObject;
                }
                //如果缓存失效，那么重新生成缓存
                if (shopSettings == null && flag == Jalterel.Cache.We7Cache.CacheFlag.NormalObject)
                {
                    List<ShopSetting> entity = new List<ShopSetting>();

                    XmlDocument xmlDoc = new XmlDocument();

                    // MapPath("/") maps the site root, so the file read is
                    // <root>\Configuration\ShopManage\ChannelTag.xml.
                    string xmlPath = Path.Combine(Server.MapPath("/"), @"Configuration\ShopManage");//先取文件夹的目录

                    string filename = Path.Combine(xmlPath, "ChannelTag.xml");//在取文件夹下的xml文件

                    xmlDoc.Load(filename);

                    // Only item elements directly under the configuration root are read. Each item
                    // must carry channelname, index and informationName attributes, because a
                    // missing one makes the indexer return null and .Value throw. The index value
                    // must also parse as an int.
                    XmlNodeList NodeList = xmlDoc.SelectNodes("/configuration/item");

                    foreach (XmlNode items in NodeList)
                    {
                        ShopSetting setting = new ShopSetting();
                        string channelName = items.Attributes["channelname"].Value; ;
                        int index = int.Parse(items.Attributes["index"].Value);
                        string informationName = items.Attributes["informationName"].Value;
                        // An empty informationName puts the item in every menu. Otherwise the item
                        // appears only where InformationName matches exactly, case included.
                        // Entries keep the order they have in the file.
                        if (informationName == "" || informationName == InformationName)
                        {
                            // The full name goes into the link and the active-channel comparison;
                            // BuildNavString shortens only the text shown to TitleMaxLength.
                            setting.ChannelName = channelName;
                            setting.Index = index;
                            entity.Add(setting);
                        }
                    }
                    shopSettings = entity;
                    // Only this branch stores the list. With caching off, the list is rebuilt on
                    // every render.
                    cacheService.AddObject(cacheKey, shopSettings, true);
                }
            }
            else //缓存未开启则每次都重新加载
            {
                // Repeats the cached branch's parsing and filtering. A change to one copy needs
                // the same change in the other, or the two modes produce different menus.
                List<ShopSetting> entity = new List<ShopSetting>();

                XmlDocument xmlDoc = new XmlDocument();

                string xmlPath = Path.Combine(Server.MapPath("/"), @"Configuration\ShopManage");//先取文件夹的目录

                string filename = Path.Combine(xmlPath, "ChannelTag.xml");//在取文件夹下的xml文件

                xmlDoc.Load(filename);

                XmlNodeList NodeList = xmlDoc.SelectNodes("/configuration/item");

                foreach (XmlNode items in NodeList)
                {
                    ShopSetting setting = new ShopSetting();
                    string channelName = items.Attributes["channelname"].Value; ;
                    int index = int.Parse(items.Attributes["index"].Value);
                    string informationName = items.Attributes["informationName"].Value;
                    if (informationName == "" || informationName == InformationName)
                    {
                        setting.ChannelName = channelName;
                        setting.Index = index;
                        entity.Add(setting);
                    }
                }
                shopSettings = entity;
            }
            return shopSettings;
        }

        /// <summary>
        ///  构建菜单
        /// </summary>
        /// <returns></returns>
        private string BuildNavString()
        {
            // The wrapper div and ul are emitted even when no setting survives the filter, giving
            // an empty list.
            StringBuilder buffer = new StringBuilder();

            List<ShopSetting> settings = GetShopSetting();

            buffer.Append("<div class=\"store_menu_" + CssClass + "\">");
            buffer.Append("<ul>");

            foreach (ShopSetting item in settings)
            {
                buffer.Append("<li>");

                // HtmlAttributeEncode only escapes the URL for the attribute and applies no URL
                // path encoding. The channel name therefore enters the path exactly as written in
                // the XML.
                string href = HttpUtility.HtmlAttributeEncode("/shop/" + item.ChannelName + "/" + VelleRix.Helper.GUIDToFormatString(this.CompanyID) + ".html");
                // With a maximum of 4, "products" is shown as "prod...".
                string channelText = item.ChannelName;
                if (TitleMaxLength > 0 && channelText.Length > TitleMaxLength)
                {
                    channelText = channelText.Substring(0, TitleMaxLength) + "...";
                }
                // Encoding follows truncation, so the cut can never split an entity such as &amp;,
                // and the "..." is added to the raw text.
                channelText = HttpUtility.HtmlEncode(channelText);
                // The title attribute always carries the full, untruncated name, so a shortened
                // entry still shows the whole name as its tooltip.
                string channelTitle = HttpUtility.HtmlAttributeEncode(item.ChannelName);

                // Matching uses the full name and not the shortened text, and ShopName is read
                // from the URL again for each item.
                if (IsActiveChannel(item.ChannelName))
                {
                    buffer.Append(
                        String.Format(@"<a href=""{0}""  title=""{2}""  ><span class=""active"">{1}</span></a>",
                        href,
                        channelText, channelTitle
                    ));
                }
                else
                {
                    buffer.Append(
                        String.Format(@"<a href=""{0}"" title=""{2}""  >{1}</a>",
                        href, channelText, channelTitle
                    ));
                }
                buffer.Append("</li>");
            }
            buffer.Append("</ul>");
            buffer.Append("</div>");

            return buffer.ToString();
        }


        /// <summary>
        /// 判断是否为当前活动channel
        /// </summary>
        private bool IsActiveChannel(string shopName)
        {
            // Plain string equality: ordinal and case-sensitive, so "Shoes" does not match
            // "shoes".
            if (ShopName == shopName)
            {
                return true;
            }
            return false;
        }
    }
}
