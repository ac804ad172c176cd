/*
 * Builds an HTML fragment of linked title images for the channels that
 * ChannelHelper.QueryTopPhotos returns for Tag and ImagesCount. Each channel with a non-empty
 * TitleImage becomes a link to its FullUrl, showing the image from the img folder under its
 * ChannelFolder inside Constants.ChannelPath. ShowStyle "-1" puts each image in its own table row;
 * any other value emits bare cells. With caching enabled, the finished fragment is stored per
 * control ID, and BuildSpecialPhotoString returns it to its caller.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using VelleRix.CD;
namespace VelleRix.CD.Web
{
    /// <summary>
    /// 描述：专题文章类控件
    /// </summary>
    public class CDSpecialTopicControl : CDWebControl
    {
        /// <summary>
        /// The value is passed unchanged to QueryTopPhotos as the selection tag.
        /// </summary>
        private string tag;

        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
        private string showStyle;

        /// <summary>
        /// Only the exact value "-1" switches to one table row per image; null or anything else
        /// gives cells for a single row.
        /// </summary>
        public string ShowStyle
        {
            get
            {
                return showStyle;
            }
            set
            {
                showStyle = value;
            }
        }
        private int adWidth;

        public int AdWidth
        {
            get
            {
                return adWidth;
            }
            set
            {
                adWidth = value;
            }
        }
        private int imagesCount;

        /// <summary>
        /// Passed to QueryTopPhotos as the count. Channels without a title image are skipped
        /// afterwards, so fewer images than this may appear.
        /// </summary>
        public int ImagesCount
        {
            get
            {
                return imagesCount;
            }
            set
            {
                imagesCount = value;
            }
        }
        private int adHeight;

        public int AdHeight
        {
            get
            {
                return adHeight;
            }
            set
            {
                adHeight = value;
            }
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
        /// Only the exact, case-sensitive value "Custom" selects CustomCssClass; any other
        /// MainCssClass value is returned unchanged.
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
        /// The fragment always starts with an empty cell. htmlString begins as null, and adding a
        /// string to null gives that string, so a call with no images returns
        /// "&lt;td&gt;&lt;/td&gt;".
        /// </summary>
        public string BuildSpecialPhotoString()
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
                // The key holds only the control ID. Changes to Tag, ImagesCount or ShowStyle do
                // not change which cached fragment is read.
                CacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.Para_CDSpecialTopicControl_Photo, ID);
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(CacheKey, cache);
                htmlString = cache.RetrieveObject(CacheKey) as string;
                object cf = cache.RetrieveOriginObject(CacheKey + "flag");
                if (cf != null)
                {
                    cacheValue = (Jalterel.Cache.We7Cache.CacheFlag)cf;
                }
                if (htmlString == null
                    && cacheValue == Jalterel.Cache.We7Cache.CacheFlag.ToDo)
                {
                    string tdFormat = "<td></td>";
                    // With no format arguments, string.Format returns the text unchanged.
                    htmlString += string.Format(tdFormat);
                    System.Collections.Generic.List<Channel> Channels = ChannelHelper.QueryTopPhotos(Tag, ImagesCount);
                    for (int i = 0; i < Channels.Count; i++)
                    {
                        // Channels with a null or empty TitleImage add nothing.
                        if (Channels[i].TitleImage != null
                            && Channels[i].TitleImage != "")
                        {
                            // With folder "news" and image "a.jpg", this gives ChannelPath +
                            // "/news/img/a.jpg".
                            string strPic = $"{Constants.ChannelPath}/{Channels[i].ChannelFolder}/img/{Channels[i].TitleImage}";
                            // With "-1", each image gets its own row, and the rows follow the
                            // leading empty cell as written.
                            if (ShowStyle != null && ShowStyle == "-1")
                            {
                                string imgFormat = "<tr><td><a href='{0}'><img src='{1}'></a></td></tr>";
                                htmlString += string.Format(imgFormat, Channels[i].FullUrl, strPic);
                            }
                            else
                            {
                                string imgFormat = "<td><a href='{0}'><img src='{1}'></a></td>";
                                htmlString += string.Format(imgFormat, Channels[i].FullUrl, strPic);
                            }
                        }
                    }
                    cache.AddObject(CacheKey, htmlString, true);
                }
            }
            else
            {
                // This is the uncached path, producing the same fragment but querying and building
                // it on every call.
                string tdFormat = "<td></td>";
                htmlString += string.Format(tdFormat);
                System.Collections.Generic.List<Channel> Channels = ChannelHelper.QueryTopPhotos(Tag, ImagesCount);
                for (int i = 0; i < Channels.Count; i++)
                {
                    if (Channels[i].TitleImage != null
                        && Channels[i].TitleImage != "")
                    {
                        string strPic = $"{Constants.ChannelPath}/{Channels[i].ChannelFolder}/img/{Channels[i].TitleImage}";
                        if (ShowStyle != null && ShowStyle == "-1")
                        {
                            string imgFormat = "<tr><td><a href='{0}'><img src='{1}'></a></td></tr>";
                            htmlString += string.Format(imgFormat, Channels[i].FullUrl, strPic);
                        }
                        else
                        {
                            string imgFormat = "<td><a href='{0}'><img src='{1}'></a></td>";
                            htmlString += string.Format(imgFormat, Channels[i].FullUrl, strPic);
                        }
                    }
                }
            }

            #endregion

            return htmlString;
        }
    }
}
