/*
 * Displays one article inside a page. The article is chosen by a bound column, by an article ID in
 * the URL or by the URL's channel, and can show title, date, author, source, editor and attachment
 * lines, plus product attribute controls built in Browse mode. The zero-based position within the
 * column is kept in the CountLabel hidden input, so previous/next clicks step through articles
 * across postbacks. BuildArticleString fills the public text fields from the chosen article;
 * BindingRemark then splits the content at a page-break marker and shows one piece per pager page.
 * Page_PreRender decides last which navigation buttons are visible, and option properties treat
 * the text "-1" as switched on.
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

using VelleRix.CD;
using VelleRix.CD.Module.Product;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 文章显示控件。
    /// 方便在网页的任意 DIV 里面使用。
    /// </summary>
    public partial class CDArticleViewControl : CDWebControl
    {
        #region 属性传值


        /// <summary>
        ///数据处理类
        /// </summary>
        protected ProductAttributeHelper ProductAttributeHelper
        {
            // A helper is requested from HelperFactory on every read of this property.
            get { return HelperFactory.GetHelper<ProductAttributeHelper>(); }
        }
        private string bindColumnID;
        /// <summary>
        /// 绑定的网站栏目的ID
        /// </summary>
        public string BindColumnID
        {
            // The raw value goes through FormatChannelGUID on every read; that result both selects
            // the article and, in Page_PreRender, picks the column that is counted.
            get { return FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }
        /// <summary>
        /// 当前栏目id
        /// </summary>
        /// <value>The channel ID.</value>
        public string ChannelID
        {
            get {

                return GetChannelIDFromURL();//比如栏目列表页会从url里提取栏目列表就为栏目列表页中栏目为ID
            }

        }
        /// <summary>
        /// 当前文章id
        /// </summary>
        /// <value>The article ID.</value>
        public string ArticleID
        {
            get
            {
                return GetArticleIDFromURL();
            }

        }

        /// <summary>
        /// 附件显示的附件条数
        /// </summary>
        private string attachmentNum;
        public string AttachmentNum
        {
            get { return attachmentNum; }
            set { attachmentNum = value; }
        }

        /// <summary>
        /// 附件显示
        /// </summary>
        private string attachmentViewStyle;
        public string AttachmentViewStyle
        {
            get { return attachmentViewStyle; }
            set { attachmentViewStyle = value; }
        }


        /// <summary>
        /// 显示标题
        /// </summary>
        private string showTitle;
        public string ShowTitle
        {
            get { return showTitle; }
            set { showTitle = value; }
        }
        /// <summary>
        /// 显示日期
        /// </summary>
        private string showDate;
        public string ShowDate
        {
            get { return showDate; }
            set { showDate = value; }
        }

        /// <summary>
        /// 标题日期格式
        /// </summary>
        private string dateFormat;
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }



        /// <summary>
        /// 显示作者
        /// </summary>
        private string showAuthor;
        public string ShowAuthor
        {
            get { return showAuthor; }
            set { showAuthor = value; }
        }

        /// <summary>
        /// 显示副标题
        /// </summary>
        private string showSubTitle;
        public string ShowSubTitle
        {
            get { return showSubTitle; }
            set { showSubTitle = value; }
        }
        /// <summary>
        /// 显示摘要
        /// </summary>
        private string showDiggest;
        public string ShowDiggest
        {
            get { return showDiggest; }
            set { showDiggest = value; }
        }

        /// <summary>
        /// 显示来源
        /// </summary>
        private string showSource;
        public string ShowSource
        {
            get { return showSource; }
            set { showSource = value; }
        }

        /// <summary>
        /// 显示提交者
        /// </summary>
        private string showSubmiter;
        public string ShowSubmiter
        {
            get { return showSubmiter; }
            set { showSubmiter = value; }
        }

        /// <summary>
        /// 是否不分页
        /// </summary>
        private string allowPager;
        public string AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }

        /// <summary>
        /// 显示工具菜单栏
        /// </summary>
        private string showTools;
        public string ShowTools
        {
            get { return showTools; }
            set { showTools = value; }
        }


        /// <summary>
        /// 自动提取下一栏目栏目
        /// </summary>
        private string autoNextClass;
        public string AutoNextClass
        {
            get { return autoNextClass; }
            set { autoNextClass = value; }
        }

        /// <summary>
        /// 方案里边提取的css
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

        private string autoNextTitle;
        public string AutoNextTitle
        {
            get { return autoNextTitle; }
            set { autoNextTitle = value; }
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

        /// <summary>
        /// 标题
        /// </summary>
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// 子标题
        /// </summary>
        private string subTitle;
        public string SubTitle
        {
            get { return subTitle; }
            set { subTitle = value; }
        }
        /// <summary>
        /// 摘要
        /// </summary>
        private string summary;
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        private string createDate;
        public string CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        /// <summary>
        /// 作者
        /// </summary>
        private string author;
        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        /// <summary>
        /// 来源
        /// </summary>
        private string source;
        public string Source
        {
            get { return source; }
            set { source = value; }
        }
        /// <summary>
        /// 提交者
        /// </summary>
        private string submiter;
        public string Submiter
        {
            get { return submiter; }
            set { submiter = value; }
        }
        /// <summary>
        /// 文章内容
        /// </summary>
        private string contents;
        public string Contents
        {
            get { return contents; }
            set { contents = value; }
        }
        /// <summary>
        /// 菜单栏
        /// </summary>
        private string tool;
        public string Tool
        {
            get { return tool; }
            set { tool = value; }
        }
        /// <summary>
        /// 文章附件
        /// </summary>
        private string attachmentHtml;
        public string AttachmentHtml
        {
            get { return attachmentHtml; }
            set { attachmentHtml = value; }
        }

        

        #endregion
        #region webcontrol method

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // With AutoNextTitle "-1", only the back block is hidden on the first request and
                // shown again on postbacks; with any other value both blocks stay hidden.
                if (this.AutoNextTitle != null && this.AutoNextTitle =="-1")
                {
                    this.BtnBac.Style["display"] = "none";
                }
                else
                {
                   this.BtnBac.Style["display"] = "none";
                   this.BtnForward.Style["display"] = "none";
                }
            }
            else
            {
                if (this.AutoNextTitle != null && this.AutoNextTitle == "-1")
                {
                    this.BtnBac.Style["display"] = "";
                }
                else
                {
                    this.BtnBac.Style["display"] = "none";
                    this.BtnForward.Style["display"] = "none";
                }
            }
              // ToolDiv is only ever made visible here; with any other ShowTools value it keeps
              // whatever display it already has.
              if (this.ShowTools != null && this.ShowTools=="-1")
              {
                  this.ToolDiv.Style["display"] = "";
              }
            //构造文章列表
            BuildArticleString();
            // BuildArticleString runs on every request, so Contents is filled before any postback
            // event. The content paging is bound here only on the first request, because on
            // postbacks the pager and the previous/next handlers call BindingRemark themselves.
            if (!IsPostBack)
            {
                BindingRemark();
            }
        }

        /// <summary>
        /// 上一篇、下一篇按钮按点击之后的当前信息数显示
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            //隐藏前进按钮
            int CurArticleCount;
            // CountLabel is a hidden input that carries the zero-based position of the shown
            // article between postbacks; int.Parse throws if it is empty or not a number. Previous
            // is offered only past position 0.
            string strCurCount = CountLabel.Value;
            int curCount = int.Parse(strCurCount);
            if (curCount > 0)
            {
                this.AheadLinkButton.Visible = true;
                CurArticleCount = curCount;
            }
            else
            {
                this.AheadLinkButton.Visible = false;
                CurArticleCount = 0;
            }
            //当前栏目下的信息数量
            int ArticleCount;
            // Next is offered while at least one article follows. With 5 articles in the column,
            // position 3 gives 3 < 4 and shows it; position 4 hides it. The count uses
            // BindColumnID when set, else the URL channel.
            ArticleCount = ArticleHelper.QueryArticleCount(Helper.IsEmptyID(this.BindColumnID) ? ChannelID : this.BindColumnID, true);
            this.NextLinkButton.Visible = CurArticleCount < ArticleCount - 1;

        }

        #endregion
        /// <summary>
        /// 从自己的“视图XML”属性中指定的视图模板
        /// 构造输出的 Html
        /// </summary>
        /// <returns></returns>
        private void BuildArticleString()
        {
            //当前信息数
            int CurArticleCount;
            string strCurCount = CountLabel.Value;
            int curCount = int.Parse(strCurCount);
            // Negative positions are clamped to 0, so stepping back past the start shows the first
            // article again.
            if (curCount >= 0)
            {
                CurArticleCount = curCount;
            }
            else
            {
                CurArticleCount = 0;
            }
            Article article = null;
            List<Article> list;
            // Priority: a bound column picks the article at the current position; otherwise an
            // article ID in the URL is shown directly, ignoring the position; otherwise the URL
            // channel is used like the bound column. Each column query is called with the position
            // and 1, and only the first result is taken.
            if (!Helper.IsEmptyID(BindColumnID))
            {
                list = ArticleHelper.QueryArticles(BindColumnID, CurArticleCount, 1, null, true);
                if (list.Count > 0)
                    article = list[0];
            }
            else
                if (!Helper.IsEmptyID(ArticleID))
                {
                    article = ArticleHelper.GetArticle(ArticleID);
                }

                else if (!Helper.IsEmptyID(ChannelID))
                {
                    list = ArticleHelper.QueryArticles(ChannelID, CurArticleCount, 1, null, true);
                    if (list.Count >0 )
                    article = list[0];//当前是第几条新闻
                }

           
            if (article != null)
            {
                // The fields are reset because BuildArticleString can run twice in one request (in
                // Page_Load and again in a previous/next handler), and every value not chosen
                // below must end up empty.
                title = string.Empty;
                subTitle = string.Empty;
                summary = string.Empty;
                createDate = string.Empty;
                author = string.Empty;
                source = string.Empty;
                submiter = string.Empty;
                contents = string.Empty;
                tool = string.Empty;
                attachmentHtml = string.Empty;

                // Unlike the other Show flags, "-1" here empties the title; any other value shows
                // it.
                if (this.ShowTitle != null && this.ShowTitle == "-1")
                    title = "";
                else
                    title = article.Title;
                if (this.ShowDate != null && this.ShowDate == "-1")
                {

                    // The date shown is the article's Updated time; a null DateFormat gives
                    // DateTime's default format.
                    createDate = article.Updated.ToString(this.DateFormat);
                }
                if (this.ShowSubTitle != null && this.ShowSubTitle == "-1")
                    subTitle = article.SubTitle;
                // Author and source lines are added only when enabled and when the article has a
                // non-empty value, so no bare label appears.
                if (this.ShowAuthor != null && this.ShowAuthor == "-1" && article.Author!=null&&article.Author.Length>0)
                    author = "作者：" + article.Author;
                if (this.ShowSource != null && this.ShowSource == "-1" && article.Source != null && article.Source.Length > 0)
                    source = "来源：" + article.Source;
                if (this.ShowDiggest != null && this.ShowDiggest == "-1")
                    summary = article.Description;
                if (this.ShowSubmiter != null && this.ShowSubmiter == "-1")
                {
                    // An empty account ID is shown with the administrator label. An account that
                    // cannot be found leaves the name empty, though the editor prefix is still
                    // added. The name is FirstName then LastName, with no separator.
                    if (Helper.IsEmptyID(article.AccountID))
                        submiter = "管理员";
                    else
                    {
                        Account account = AccountHelper.GetAccount(article.AccountID);
                        if (account != null)
                            submiter = account.FirstName+account.LastName;
                    }
                    submiter = "编辑：" + submiter;
                }
                   
                if (this.AttachmentNum != null && this.AttachmentNum.Length > 0 &&
                    this.AttachmentNum != "0")
                {

                    // AttachmentNum must be integer text or Convert.ToInt32 throws. The loop shows
                    // at most that many attachments: "5" with 3 attachments gives 3 links, and a
                    // negative number gives none.
                    int i = System.Convert.ToInt32(this.AttachmentNum);
                    string attachmentHtmlString = string.Empty;
                    List<Attachment> attachments = AttachmentHelper.GetAttachments(article.ID);
                    if (attachments.Count > 0)
                    {



                        if (attachments.Count < i)
                            i = attachments.Count;
                        for (int j = 0; j < i; j++)
                        {
                            // The file name is URL-encoded for the download link and HTML-encoded
                            // for display. AttachmentViewStyle is a composite format string that
                            // may use {0} for the name, {1} for the size and {2} for the type.
                            string downUrl = "/go/AttachmentDownload.aspx?id="
                            + attachments[j].ArticleID
                            + "&type=" + attachments[j].FileType
                            + "&fileName=" + Context.Server.UrlEncode(attachments[j].FileName);
                            string viewURL = string.Format(
                   this.AttachmentViewStyle,
                   HttpUtility.HtmlEncode(attachments[j].FileName),
                   attachments[j].FileSize,
                   attachments[j].FileType)
              ;
                            attachmentHtmlString += "<div><a class='url' href='";

                            attachmentHtmlString += downUrl + "'>";
                            attachmentHtmlString += viewURL + "</a></div>";

                        }
                        attachmentHtml = attachmentHtmlString;
                    }
                    else
                    {
                        attachmentHtml = string.Empty;
                    }
                }
                else
                {
                    attachmentHtml = string.Empty;
                }
                contents = article.Content;
                #region 根据当前的文章对象生成产品属性列表
                // The container goes to InitControl through the local c, so a ref reassignment
                // cannot replace the AttributesDiv field. Browse mode and DataXml are set first,
                // so the controls are built from this article's model XML.
                Control c = AttributesDiv;
                string xml = "";
                if (article.ModelXml != null)
                {
                    xml = article.ModelXml;
                    ProductAttributeHelper.AppMode = ProductAttributeHelper.ProductAttrMode.Browse;
                    if (xml != null && xml != "")
                    {
                        ProductAttributeHelper.DataXml = xml;
                        ProductAttributeHelper.InitControl(ref c);
                    }

                    
                }
                #endregion

            }
            else
            {
                //如果当前是新闻兵的文章编辑文章并当该栏目下没有文章时。需要重定向到
                if (Helper.IsEmptyID(ArticleID) && AutoNextClass != null && AutoNextClass == "-1")
                {
                    if (!Helper.IsEmptyID(ChannelID))
                    {
                        RedirectToNextClass();

                    }
                }
            }
        }

        /// <summary>
        /// 绑定文章中的文章分页内容
        /// </summary>
        private void BindingRemark()
        {
            string content = this.Contents;
            if (content != null && content != "")
            {
                // With AllowPager "-1", the page-break markers are removed and the whole text is
                // shown with the pager hidden.
                if (AllowPager != null && AllowPager == "-1")
                {
                    content = content.Replace("【分页符】", "");
                    RemarkTextLable.Text = content;
                    PagerDiv.Visible = false;
                }
                else
                {
                    //如果是分页符就分页
                    if (content.Contains("【分页符】"))
                    {
                        // RemoveEmptyEntries drops the empty pieces left by leading, trailing or
                        // doubled markers: "A【分页符】B【分页符】" yields two pages, A and B.
                        string[] temp = content.Split(new string[] { "【分页符】" }, StringSplitOptions.RemoveEmptyEntries);

                        //总记录数
                        int RecorderCount = temp.Length;
                        Pager.RecorderCount = RecorderCount;

                        //每页总数
                        Pager.PageSize = 1;


                        //修改起始点
                        if (Pager.Count < 0)
                            Pager.PageIndex = 0;

                        //处理分页并重新显示已当前的夜数为依据
                        Pager.FreshMyself();
                        // With one piece per page, Pager.Begin is the index of the piece to show
                        // in temp.
                        if (Pager.Count > 0)
                        {

                            RemarkTextLable.Text = temp[Pager.Begin];
                            //只有一页不显示
                            if (Pager.PageSize > Pager.RecorderCount)
                            {
                                PagerDiv.Visible = false;
                            }
                        }
                        else
                        {
                            RemarkTextLable.Text = "";
                        }
                    }
                    else
                    {
                        // Text without markers is shown whole and needs no pager.
                        RemarkTextLable.Text = content;
                        PagerDiv.Visible = false;
                    }
                }

            }
        }
        /// <summary>
        /// 翻页之后重新绑定文章内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Pager_Fired(object sender, EventArgs e)
        {
            // Page_Load has already rebuilt Contents for this postback, so rebinding reads the
            // current article at the pager's new page.
            BindingRemark();
        }
        /// <summary>
        /// 重定向到包含当前栏目的第二个栏目下
        /// </summary>
        private void RedirectToNextClass()
        {
            // Nothing happens when GetFirstChannel finds no channel; the page then renders with
            // the article fields left empty.
            Channel channel=ChannelHelper.GetFirstChannel(ChannelID);
            if (channel != null)
            {
               string currentUrl =channel.FullUrl;
                Response.Redirect(currentUrl);
            }
        }

        protected void AheadLinkButton_Click(object sender, EventArgs e)
        {
            // The position is stepped down, and the article and its paging are rebuilt here
            // because Page_Load ran before this handler with the old position. Page_PreRender then
            // recomputes which buttons are visible.
            string strCurCount = CountLabel.Value;
            int curCount = int.Parse(strCurCount);
            curCount = curCount - 1;
            CountLabel.Value = curCount.ToString();
            BuildArticleString();
            BindingRemark();

        }
        protected void NextLinkButton_Click(object sender, EventArgs e)
        {
            // The position is stepped up and written back to CountLabel, so it travels to the next
            // postback; Page_PreRender hides NextLinkButton once the last article is reached.
            string strCurCount = CountLabel.Value;
            int curCount = int.Parse(strCurCount);
             curCount = curCount + 1;
             CountLabel.Value = curCount.ToString();
             BuildArticleString();
             BindingRemark();

        }
    }
}
