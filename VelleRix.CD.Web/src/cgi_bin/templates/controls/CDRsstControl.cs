/*
 * Shows an RSS icon link whose target is built on the first load from the bound column ID, tag,
 * ShowAtHome and page size set on the control. ImagePath writes straight through to the image
 * control, while BindColumnID is normalised by FormatChannelGUID each time it is read. On
 * postbacks SetUrl is not called again, so the link is not rebuilt.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace VelleRix.CD.Web.cgi_bin.templates.controls
{
    /// <summary>
    /// 显示 RSS 订阅图标，点击该图标后弹出要连接(订阅)的 RSS 源
    /// </summary>
    public partial class CDRsstControl : CDWebControl
    {
        #region 控件
        /// <summary>
        /// 链接到要连接(订阅)的 RSS 源
        /// </summary>
        protected System.Web.UI.WebControls.HyperLink RssHyperLink;

        /// <summary>
        /// 显示 RSS 订阅图标
        /// </summary>
        protected System.Web.UI.WebControls.Image RssImage;
        #endregion

        #region 变量
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// 绑定的栏目ID
        /// </summary>
        private string bindColumnID;
        /// <summary>
        /// 过滤Tag
        /// </summary>
        private string tag;
        private string showAtHome;
        /// <summary>
        /// PageSize and TopN start at 0 when markup does not set them.
        /// </summary>
        private int pageSize = 0;
        private int topN = 0;
        #endregion

        #region 事件
        /// <summary>
        /// 执行首次访问
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                this.SetUrl();
        }

        /// <summary>
        /// Public so the URL can be rebuilt after properties change; Page_Load calls it only on the
        /// first request.
        /// </summary>
        public void SetUrl()
        { 
            // Values go into the query string exactly as the properties return them; a null Tag or
            // ShowAtHome becomes an empty parameter, and an unset PageSize appears as 0.
            this.RssHyperLink.NavigateUrl = string.Format("~/Go/Rss.aspx?ColoumnID={0}&Tag={1}&ShowAtHome={2}&PageSize={3}",
                this.BindColumnID, this.Tag, this.ShowAtHome, this.PageSize);
        }
            
        #endregion

        #region 属性
        /// <summary>
        /// 显示的图片
        /// </summary>
        public string ImagePath
        {
            // There is no backing field: the path lives on RssImage, so it can only be set once
            // that child control exists.
            get { return this.RssImage.ImageUrl; }
            set { this.RssImage.ImageUrl = value; }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public int ImageWidth
        {
            get { return this.imageWidth; }
            set { this.imageWidth = value; }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int ImageHeight
        {
            get { return this.imageHeight; }
            set { this.imageHeight = value; }
        }
        /// <summary>
        /// 页大小
        /// </summary>
        public int PageSize
        {
            get { return this.pageSize; }
            set { this.pageSize = value; }
        }

        /// <summary>
        /// topN大小
        /// </summary>
        public int TopN
        {
            get { return this.topN; }
            set { this.topN = value; }
        }
        /// <summary>
        /// 绑定的栏目ID
        /// </summary>
        public string BindColumnID
        {
            // Every read passes the stored value through FormatChannelGUID, so SetUrl receives the
            // formatted form rather than the raw input given to the setter.
            get { return this.FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }

        /// <summary>
        /// 过滤Tag
        /// </summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// 首页过滤
        /// </summary>
        public string ShowAtHome
        {
            get { return showAtHome; }
            set { showAtHome = value; }
        }
        #endregion
    }
}
