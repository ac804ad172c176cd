/*
 * Shows one article's details. On every load it fetches the article whose ID comes from the URL,
 * fills the labels and the public ResourceImage, Contents and Values fields, then calls DataBind
 * so binding expressions in the markup can read those fields. Values receives one text per
 * exhibition-detail node, in node order.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 展会资源值
    /// </summary>
    public partial class CDMODResourceValuesControl : CDWebControl
    {
        #region 属性

        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// 获取或设置头型样式名, 如果是自定义类型，则使用CustomCssClass属性制定的自定义类型名称
        /// </summary>
        public string MainCssClass
        {
            get
            {
                return mainCssClass;
            }
            set
            {
                mainCssClass = value;
            }
        }

        /// <summary>
        /// 自定义CSS类型，当MainCssClass设定为Custom时启用
        /// </summary>
        public string CustomCssClass
        {
            get
            {
                return customCssClass;
            }
            set
            {
                customCssClass = value;
            }
        }

        /// <summary>
        /// 实际的CSS类型，由HtmlTitleType的设定确定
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

        protected VelleRix.CD.ArticleModelHelper ArticleModelHelper
        {
            get
            {
                return HelperFactory.GetHelper<VelleRix.CD.ArticleModelHelper>();
            }
        }
        /// <summary>
        /// 文章的ArticleID
        /// </summary>
        public string ArticleID
        {
            // The ID is re-read from the URL on each access, so GetInfo resolves it twice.
            get
            {
                return GetArticleIDFromURL();
            }
        }

        #endregion

        #region 方法

        protected void Page_Load(object sender, EventArgs e)
        {
            this.GetInfo();
            // DataBind runs after GetInfo so the binding expressions see the filled fields. In the
            // reverse order they would bind the empty defaults.
            this.DataBind();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void GetInfo()
        {
            Article article = this.ArticleHelper.GetArticle(this.ArticleID);
            if (article != null)
            {
                this.ChannelNameLabel.Text = article.ChannelName;
                UpdateTimeLabel.Text = article.Updated.ToString();
                ResourceImage = article.Thumbnail;
                Contents = article.Content;
                CountLabel.Text = article.Clicks.ToString();
                // Both CountLabel and NumberLabel show the click count.
                NumberLabel.Text = article.Clicks.ToString();

                XmlNodeList xmlnodeList = ArticleModelHelper.GetExhibitionDetail(this.ArticleID);
                int i = 0;
                foreach (XmlNode xmlnode in xmlnodeList)
                {
                    // Each node contributes the text of the first child of its third child, so a
                    // node with fewer than three children throws here. Slots are filled from index
                    // 0, and slots not reached stay null.
                    Values[i] = xmlnode.ChildNodes[2].ChildNodes[0].InnerText;
                    i++;
                }
            }
        }
        public string[] Values = new string[8];
        /// <summary>
        /// ResourceImage and Contents start as empty strings, so a missing article binds empty text
        /// rather than null.
        /// </summary>
        public string ResourceImage = "";
        public string Contents="";

        #endregion
    }
}
