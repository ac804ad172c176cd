/*
 * Renders a channel navigation bar as an HTML list. It draws text links, or image links that swap
 * on hover when ImageMenu is "-1". Render picks the builder. Both builders take their channels
 * from GetChannelsByChannelID, which lists the children of ParentID, of an ancestor chosen by
 * Level, or of the current channel from the URL. Both mark the current channel and its ancestors
 * as active through IsActiveChannel. With caching enabled, each builder stores its finished HTML
 * per control ID and current channel. Page_Load registers the image-swap script include for image
 * menus, and PreloadImages registers the preload call while an image menu is built.
 */
namespace VelleRix.CD.Web
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.UI.WebControls;
    using VelleRix;
    using VelleRix.CD;

    /// <summary>
    /// 说明：CDNavigationControl 导航条
    /// </summary>
    public class CDNavigationControl : CDWebControl
    {
        /// <summary>
        /// The raw value is stored here; the ParentID getter formats it on each read.
        /// </summary>
        private string parentID;
        //默认情况下是不显示父栏目
        private string displayParentChannel;
        /// <summary>
        /// Read from the URL on every access. It feeds the cache keys, serves as the default parent
        /// in GetChannelsByChannelID, and is the reference point for active marking.
        /// </summary>
        public string ChannelID
        {
            get { return GetChannelIDFromURL(); }
        }

        private string AccountID
        {
            get { return Request["accountID"]; }
        }
        /// <summary>
        /// Each read passes the stored value through FormatChannelGUID. A non-empty result takes
        /// precedence over Level and the current channel when choosing which parent to list.
        /// </summary>
        public string ParentID
        {
            get { return FormatChannelGUID(parentID); }
            set { parentID = value; }
        }

        /// <summary>
        /// Only "-1" has an effect. When the chosen parent has no normal-state children,
        /// GetChannelsByChannelID moves up a level: with ParentID and Level unset and current
        /// channel C under B, it lists B's children, so C and its siblings.
        /// </summary>
        public string DisplayParentChannel
        {
            get { return displayParentChannel; }
            set { displayParentChannel = value; }
        }
        /// <summary>
        /// 当前栏目位于几级栏目下
        /// </summary>
        private string level;

        /// <summary>
        /// GetParentIDByLevel parses this with Convert.ToInt32, so it must be a whole number
        /// whenever ParentID is empty and the current channel id is not.
        /// </summary>
        public string Level
        {
            get { return level; }
            set { level = value; }
        }
        /// <summary>
        /// 获取指定TAG的子栏目
        /// </summary>
        private string tag;

        /// <summary>
        /// When non-empty, only channels carrying a tag whose Identifier equals this value exactly
        /// are rendered, in both menu styles.
        /// </summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// 排序
        /// OrderIndex="-1"代表按照名称排序
        /// </summary>
        private string orderIndex;

        /// <summary>
        /// Any value other than "-1" keeps the default ordering by the Index column.
        /// </summary>
        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }
        /// <summary>
        /// imageMenu="-1"代表图片导航
        /// </summary>
        private string imageMenu;

        /// <summary>
        /// Render and Page_Load both test for exactly "-1"; any other value, null included, gives
        /// the text menu.
        /// </summary>
        public string ImageMenu
        {
            get { return imageMenu; }
            set { imageMenu = value; }
        }
        /// <summary>
        /// 图片格式  如果是图片菜单，可以指定“.jpg”和“.gif”
        /// </summary>
        private string imageFormat;

        /// <summary>
        /// The value is used only when it starts with a dot. ".jpg" is taken, but "jpg" falls back
        /// to ".gif".
        /// </summary>
        public string ImageFormat
        {
            get { return imageFormat; }
            set { imageFormat = value; }
        }

        private int titleMaxLength = 0;//由标题长度构造的菜单，超过指定长度，超过部分显示省略号

        /// <summary>
        /// Applies only to the text menu, and the default 0 means no truncation. With 5, the name
        /// "Products" becomes "Produ...".
        /// </summary>
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }

        private string showToolTip;

        /// <summary>
        /// With "-1", each text link's title attribute carries the full channel name, captured
        /// before truncation; otherwise the title is empty.
        /// </summary>
        public string ShowToolTip
        {
            get { return showToolTip; }
            set { showToolTip = value; }
        }

        /// <summary>
        /// CssClass的后缀
        /// </summary>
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
        /// Any casing of "custom" selects CustomCssClass, and the result is appended to
        /// "conmmon_menu_" in the wrapper div's class. MainCssClass must be non-null whenever this
        /// is read, because ToLower is called on it.
        /// </summary>
        public string CssClass
        {
            get
            {
                if (MainCssClass.ToLower() == "custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }

        /// <summary>
        /// With ChannelName "news" and no ImageFormat, this gives TemplateUrlPath +
        /// "/images/news.gif".
        /// </summary>
        private string SourceImageUrl(Channel ch)
        {
            string imagePath = Constants.TemplateUrlPath + "/images/";
            string format = ".gif";
            if (ImageFormat != null && ImageFormat.Length > 0 && ImageFormat.StartsWith("."))
            {
                format = ImageFormat;
            }
            return imagePath + ch.ChannelName + format;
        }
        /// <summary>
        /// This is the same path with "_up" before the extension, for example news_up.gif. It is
        /// the hover image, and also the normal image of an active channel.
        /// </summary>
        private string HoverImageUrl(Channel ch)
        {
            string imagePath = Constants.TemplateUrlPath + "/images/";
            string format = ".gif";
            if (ImageFormat != null && ImageFormat.Length > 0 && ImageFormat.StartsWith("."))
            {
                format = ImageFormat;
            }
            return imagePath + ch.ChannelName + "_up" + format;
        }
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // The base output is written first, so the menu markup follows whatever the base
            // control renders.
            base.Render(writer);
            if (ImageMenu != null && ImageMenu == "-1")
            {
                writer.Write(BuildImageMenuString());
            }
            else
            {
                writer.Write(BuildNavString());
            }
        }

        /// <summary>
        /// Builds one li per channel that passes the Tag filter, inside the menu div. The cached
        /// and uncached branches produce the same markup.
        /// </summary>
        private string BuildNavString()
        {
            #region 处理缓存
            //将缓存的View写出到Page。
            bool enableCache = CDHelper.Config.EnableCache == "true";
            string htmlString = null;
            Jalterel.Cache.We7Cache cache = null;
            Jalterel.Cache.We7Cache.CacheFlag cacheValue = Jalterel.Cache.We7Cache.CacheFlag.NoCache;
            string CacheKey = "";
            if (enableCache)
            {
                cache = Jalterel.Cache.We7Cache.GetCacheService();
                cacheValue = Jalterel.Cache.We7Cache.CacheFlag.ToDo;
                // The key holds only the control ID and the current channel. Properties such as
                // Tag, Level, OrderIndex or TitleMaxLength do not change which entry is read.
                CacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.Para_CDNavigationControl_BuildNavString, ID, ChannelID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(CacheKey, cache);
                htmlString = cache.RetrieveObject(CacheKey) as string;
                object flagObject = cache.RetrieveOriginObject(CacheKey + "flag");
                if (flagObject != null)
                {
                    cacheValue = (Jalterel.Cache.We7Cache.CacheFlag)flagObject;
                }
                if (htmlString == null
                    && cacheValue == Jalterel.Cache.We7Cache.CacheFlag.ToDo)
                {
                    StringBuilder sb = new StringBuilder();

                    List<Channel> channels = GetChannelsByChannelID(ChannelID);
                    sb.Append("<div class=\"conmmon_menu_"+CssClass+"\"><ul>");
                    for (int i = 0; i < channels.Count; i++)
                    {
                        Channel channel = channels[i];
                        string toolTip = "";
                        // The tooltip is taken before truncation, so the title attribute shows the
                        // whole name.
                        if (ShowToolTip != null && ShowToolTip == "-1")
                            toolTip = channel.Name;
                        if (TitleMaxLength > 0 && channel.Name.Length > TitleMaxLength)
                        {
                            // This changes Name on the channel object itself. It runs before the
                            // Tag check, so channels that are then skipped are still truncated.
                            channel.Name = channel.Name.Substring(0, TitleMaxLength) + "...";
                        }
                        // Each channel gets its own GetTags call, and a channel is skipped unless
                        // one of its tag identifiers equals Tag.
                        if (Tag != null && Tag.Length > 0)
                        {
                            //判断是否包含相应的Tag
                            List<ChannelTag> tags = ChannelHelper.GetTags(channel.ID);
                            List<string> tagIdentifiers = new List<string>();
                            foreach (ChannelTag item in tags)
                            {
                                tagIdentifiers.Add(item.Identifier);
                            }
                            if (!tagIdentifiers.Contains(Tag))
                                continue;
                        }
                        sb.Append("<li>");
                        // The current channel or one of its ancestors gets its text wrapped in a
                        // span with class "active".
                        if (IsActiveChannel(channel.ID))
                        {
                            // The name and tooltip are HTML-encoded, while RealUrl is inserted as
                            // it stands.
                            sb.Append(string.Format("<a href=\"{0}\"  title=\"{2}\"  ><span class=\"active\">{1}</span></a>", channel.RealUrl, HttpUtility.HtmlEncode(channel.Name), HttpUtility.HtmlEncode(toolTip)));
                        }
                        else
                        {
                            sb.Append(string.Format("<a href=\"{0}\" title=\"{2}\"  >{1}</a>", channel.RealUrl, HttpUtility.HtmlEncode(channel.Name), HttpUtility.HtmlEncode(toolTip)));
                        }
                        sb.Append("</li>");
                    }
                    sb.Append("</ul></div>");
                    htmlString = sb.ToString();
                    cache.AddObject(CacheKey, htmlString, true);
                }
            }
            else
            {
                // This is the uncached path, producing the same markup as above but rebuilt on
                // every render.
                StringBuilder sb = new StringBuilder();

                List<Channel> channels = GetChannelsByChannelID(ChannelID);
                sb.Append("<div class=\"conmmon_menu_" + CssClass + "\"><ul>");
                for (int i = 0; i < channels.Count; i++)
                {
                    Channel channel = channels[i];
                    string toolTip = "";
                    if (ShowToolTip != null && ShowToolTip == "-1")
                        toolTip = channel.Name;
                    if (TitleMaxLength > 0 && channel.Name.Length > TitleMaxLength)
                    {
                        channel.Name = channel.Name.Substring(0, TitleMaxLength) + "...";
                    }
                    if (Tag != null && Tag.Length > 0)
                    {
                        //判断是否包含相应的Tag
                        List<ChannelTag> tags = ChannelHelper.GetTags(channel.ID);
                        List<string> tagIdentifiers = new List<string>();
                        foreach (ChannelTag item in tags)
                        {
                            tagIdentifiers.Add(item.Identifier);
                        }
                        if (!tagIdentifiers.Contains(Tag))
                            continue;
                    }
                    sb.Append("<li>");
                    if (IsActiveChannel(channel.ID))
                    {
                        sb.Append(string.Format("<a href=\"{0}\"  title=\"{2}\"  ><span class=\"active\">{1}</span></a>", channel.RealUrl, HttpUtility.HtmlEncode(channel.Name), HttpUtility.HtmlEncode(toolTip)));
                    }
                    else
                    {
                        sb.Append(string.Format("<a href=\"{0}\" title=\"{2}\"  >{1}</a>", channel.RealUrl, HttpUtility.HtmlEncode(channel.Name), HttpUtility.HtmlEncode(toolTip)));
                    }
                    sb.Append("</li>");
                }
                sb.Append("</ul></div>");
                htmlString = sb.ToString();
            }
            #endregion
            return htmlString;
        }
        /// <summary>
        /// Channels come from GetChannels, which filters by Tag up front, so the index i counts
        /// only rendered items. Three matching channels get image names Image0, Image1 and Image2.
        /// </summary>
        private string BuildImageMenuString()
        {
            #region 处理缓存
            //将缓存的View写出到Page。
            bool enableCache = CDHelper.Config.EnableCache == "true";
            string htmlString = null;
            Jalterel.Cache.We7Cache cache = null;
            Jalterel.Cache.We7Cache.CacheFlag cacheValue = Jalterel.Cache.We7Cache.CacheFlag.NoCache;
            string CacheKey = "";
            if (enableCache)
            {
                cache = Jalterel.Cache.We7Cache.GetCacheService();
                cacheValue = Jalterel.Cache.We7Cache.CacheFlag.ToDo;
                // This uses its own key constant, so the text and image menus of the same control
                // and channel are stored separately.
                CacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.Para_CDNavigationControl_BuildImageMenuString, ID, ChannelID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(CacheKey, cache);
                htmlString = cache.RetrieveObject(CacheKey) as string;
                object flagObject = cache.RetrieveOriginObject(CacheKey + "flag");
                if (flagObject != null)
                {
                    cacheValue = (Jalterel.Cache.We7Cache.CacheFlag)flagObject;
                }
                if (htmlString == null
                    && cacheValue == Jalterel.Cache.We7Cache.CacheFlag.ToDo)
                {
                    List<Channel> channels = GetChannels(Tag);
                    // The preload script is registered only when the HTML is built here, not when
                    // the HTML comes from the cache.
                    PreloadImages(channels);
                    // The placeholders are {0} the link URL, {1} the image shown at rest, {2} the
                    // hover image, {3} the item index for the image name, and {4} the encoded name
                    // used as alt text.
                    string format = "<a href='{0}' onMouseOut=\"MM_swapImgRestore()\" onMouseOver=\"MM_swapImage('Image{3}','','{2}',1)\"><img src=\"{1}\" name=\"Image{3}\"  border=\"0\" alt=\"{4}\"></a>";
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<div class=\"conmmon_menu_" + CssClass + "\"><ul>");
                    for (int i = 0; i < channels.Count; i++)
                    {
                        sb.Append("<li>");
                        // An active channel uses the hover image both at rest and on hover, so its
                        // picture does not change when the mouse passes over it.
                        if (!IsActiveChannel(channels[i].ID))
                        {
                            sb.Append(string.Format(format, channels[i].FullUrl,
                                SourceImageUrl(channels[i]),
                                HoverImageUrl(channels[i]), i, HttpUtility.HtmlEncode(channels[i].Name)));
                        }
                        else
                        {
                            sb.Append(string.Format(format, channels[i].FullUrl,
                                HoverImageUrl(channels[i]),
                                HoverImageUrl(channels[i]), i, HttpUtility.HtmlEncode(channels[i].Name)));
                        }
                        sb.Append("</li>");
                    }
                    sb.Append("</ul></div>");
                    htmlString = sb.ToString();
                    cache.AddObject(CacheKey, htmlString, true);
                }
            }
            else
            {
                // This is the uncached path, with the same markup and preload registration as
                // above, run on every render.
                List<Channel> channels = GetChannels(Tag);
                PreloadImages(channels);
                string format = "<a href='{0}' onMouseOut=\"MM_swapImgRestore()\" onMouseOver=\"MM_swapImage('Image{3}','','{2}',1)\"><img src=\"{1}\" name=\"Image{3}\"  border=\"0\" alt=\"{4}\"></a>";
                StringBuilder sb = new StringBuilder();
                sb.Append("<div class=\"conmmon_menu_" + CssClass + "\"><ul>");
                for (int i = 0; i < channels.Count; i++)
                {
                    sb.Append("<li>");
                    if (!IsActiveChannel(channels[i].ID))
                    {
                        sb.Append(string.Format(format, channels[i].FullUrl,
                            SourceImageUrl(channels[i]),
                            HoverImageUrl(channels[i]), i, HttpUtility.HtmlEncode(channels[i].Name)));
                    }
                    else
                    {
                        sb.Append(string.Format(format, channels[i].FullUrl,
                            HoverImageUrl(channels[i]),
                            HoverImageUrl(channels[i]), i, HttpUtility.HtmlEncode(channels[i].Name)));
                    }
                    sb.Append("</li>");
                }
                sb.Append("</ul></div>");
                htmlString = sb.ToString();
            }
            #endregion
            return htmlString;
        }

        /// <summary>
        /// Builds a quoted, comma-separated list of hover image URLs. Two channels a and b give
        /// MM_preloadImages('…/a_up.gif','…/b_up.gif'), and an empty list gives MM_preloadImages().
        /// </summary>
        private void PreloadImages(List<Channel> channels)
        {
            string format = "<script type=text/javascript> MM_preloadImages({0});</script>";
            StringBuilder sbImages = new StringBuilder();
            for (int i = 0; i < channels.Count; i++)
            {
                sbImages.Append("'");
                sbImages.Append(HoverImageUrl(channels[i]));
                sbImages.Append("'");
                // The comma is left off after the last item.
                if (i != channels.Count - 1)
                    sbImages.Append(",");
            }
            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            format = string.Format(format, sbImages.ToString());
            // The script is registered under the key "ImageMenuPreload".
            if (!cs.IsStartupScriptRegistered("ImageMenuPreload"))
                cs.RegisterStartupScript(this.GetType(), "ImageMenuPreload", format);
        }

        /// <summary>
        /// A null or empty tag returns the list unfiltered. Otherwise it keeps, in their original
        /// order, the channels whose tags include an Identifier equal to tag.
        /// </summary>
        private List<Channel> GetChannels(string tag)
        {

            List<Channel> list = GetChannelsByChannelID(this.ChannelID);
            if (tag != null && tag.Length > 0)
            {
                List<Channel> filteredResult = new List<Channel>();
                for (int i = 0; i < list.Count; i++)
                {
                    Channel channel = list[i];
                    //判断是否包含相应的Tag
                    List<ChannelTag> tags = ChannelHelper.GetTags(channel.ID);
                    List<string> tagIdentifiers = new List<string>();
                    foreach (ChannelTag item in tags)
                    {
                        tagIdentifiers.Add(item.Identifier);
                    }
                    if (!tagIdentifiers.Contains(tag))
                        continue;
                    filteredResult.Add(channel);
                }
                return filteredResult;
            }
            return list;
        }

        /// <summary>
        /// Lists normal-state channels under one parent, ordered by Index, or by Name when
        /// OrderIndex is "-1". The parent is ParentID when set, else the ancestor chosen by Level
        /// when the current channel id is not empty, else channelID. When none applies, only the
        /// state condition is used.
        /// </summary>
        private List<Channel> GetChannelsByChannelID(string channelID)
        {
            Thinkment.Data.Criteria criteria = new Thinkment.Data.Criteria(Thinkment.Data.CriteriaType.None);
            Thinkment.Data.Order[] orders = new Thinkment.Data.Order[] { new Thinkment.Data.Order("Index") };
            criteria.Add(Thinkment.Data.CriteriaType.Equal, "State", (int)ChannelStates.Normal);

            //如果同时设置了Level属性和ParentID属性，则ParentID的绑定有效
            if (ParentID != null && ParentID.Length > 0)
            {
                criteria.Add(Thinkment.Data.CriteriaType.Equal, "ParentID", ParentID);
            }
            else if (Level != null && Level.Length > 0 && !VelleRix.Helper.IsEmptyID(ChannelID))
            {
                // The ancestor is chosen by GetParentIDByLevel, counting levels from the root.
                criteria.Add(Thinkment.Data.CriteriaType.Equal, "ParentID", GetParentIDByLevel(channelID, Level));
            }
            else if (channelID != null && channelID.Length > 0)
            {
                criteria.Add(Thinkment.Data.CriteriaType.Equal, "ParentID", channelID);
            }
            if (OrderIndex != null && OrderIndex == "-1")
            {
                orders = new Thinkment.Data.Order[] { new Thinkment.Data.Order("Name") };
            }
            // Because of short-circuiting, the Count query runs only when DisplayParentChannel is
            // "-1". A zero count then looks up channelID's own record and recurses with its parent
            // id.
            if (DisplayParentChannel != null
                && DisplayParentChannel == "-1"
                && ChannelHelper.Assistant.Count<Channel>(criteria) <= 0)
            {
                Thinkment.Data.Criteria findCriteria = new Thinkment.Data.Criteria(Thinkment.Data.CriteriaType.Equal, "ID", channelID);
                //查找父栏目的父栏目
                List<Channel> parentChannel = ChannelHelper.Assistant.List<Channel>(findCriteria, null);
                if (parentChannel != null && parentChannel.Count > 0)
                {
                    string targetParentID = parentChannel[0].ParentID;
                    // A channel whose parent is EmptyGUID has no upper level, so the code falls
                    // through and returns the empty result of the original criteria.
                    if (targetParentID != Helper.EmptyGUID)
                        return GetChannelsByChannelID(parentChannel[0].ParentID);
                }
            }
            return ChannelHelper.Assistant.List<Channel>(criteria, orders);
        }

        /// <summary>
        /// Collects the path from channelID up to the root, appends EmptyGUID, and counts back from
        /// the root end. For C under B under root A, the list is [C,B,A,Empty]. Level 1 gives Empty
        /// (top level), 2 gives A, 3 gives B, and 5 is clamped to 4 and gives C. Level 0 would
        /// index one past the end, so Level must be 1 or more.
        /// </summary>
        private string GetParentIDByLevel(string channelID, string level)
        {
            List<string> parentIDs = new List<string>();
            Channel ch = ChannelHelper.GetChannel(channelID, new string[] { "ID", "ParentID" });
            int iLevel = Convert.ToInt32(level);
            parentIDs.Add(channelID);
            // When the first lookup returns null, the loop is skipped and the path is just
            // [channelID, EmptyGUID].
            while ((ch != null) && ch.ParentID != Helper.EmptyGUID)
            {
                ch = ChannelHelper.GetChannel(ch.ParentID, new string[] { "ID", "ParentID" });
                parentIDs.Add(ch.ID);
            }
            parentIDs.Add(Helper.EmptyGUID);
            if (parentIDs.Count < iLevel)
            {
                iLevel = parentIDs.Count;
            }
            return parentIDs[parentIDs.Count - iLevel];
        }

        /// <summary>
        /// Returns true when channelID is the current channel or any of its ancestors. It walks up
        /// from the current channel comparing each ParentID, one GetChannel call per level, and
        /// runs for every rendered item.
        /// </summary>
        private bool IsActiveChannel(string channelID)
        {
            if (ChannelID == channelID)
            {
                return true;
            }
            else
            {
                if (!VelleRix.Helper.IsEmptyID(ChannelID))
                {
                    Channel ch = ChannelHelper.GetChannel(ChannelID, new string[] { "ID", "ParentID" });
                    if (ch != null)
                    {
                        // The walk stops at a channel whose parent is EmptyGUID, so the root
                        // marker itself is never matched.
                        while (ch.ParentID != Helper.EmptyGUID)
                        {
                            if (ch.ParentID == channelID)
                            {
                                return true;
                            }
                            ch = ChannelHelper.GetChannel(ch.ParentID, new string[] { "ID", "ParentID" });
                        }
                    }
                }
                return false;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The image menu's inline calls to MM_swapImage, MM_swapImgRestore and
            // MM_preloadImages need script on the page. ImageMenu.js from ControlUrlPath is
            // registered for the image style only, once under the key "ImageMenu_js".
            if (ImageMenu != null && ImageMenu == "-1")
            {
                System.Web.UI.ClientScriptManager cs = Page.ClientScript;
                string url = Constants.ControlUrlPath + "/js/ImageMenu.js";
                if (!cs.IsClientScriptIncludeRegistered("ImageMenu_js"))
                    cs.RegisterClientScriptInclude(this.GetType(), "ImageMenu_js", url);
            }
        }
    }
}
