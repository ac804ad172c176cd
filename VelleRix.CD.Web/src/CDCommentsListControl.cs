/*
 * Shows the paged comments for one article and takes new comments for it. The article is the id
 * from the URL rewrite when that is non-empty, otherwise the "article" request value, and every
 * count, list query and save uses that same choice. bind fills the grid either from the cache,
 * keyed by article and page index, or through GetCommentsListFromDB, which also sets the pager's
 * record count and the count and empty-list labels. Page_Load binds on the first request,
 * Pager_Fired rebinds when the page changes, and SaveCommentBtn_Click stores a comment and then
 * rebinds.
 */
namespace VelleRix.CD.Web
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// 说明：CDCommentsListControl评论列表
    /// </summary>
    public class CDCommentsListControl : CDWebControl
    {
        private string mainCssClass;
        /// <summary>
        /// Resolves the class to use: only the exact, case-sensitive value "Custom" selects
        /// CustomCssClass; any other MainCssClass value, null included, is returned as it stands.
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
        /// This class never assigns these control fields, yet Page_Load, bind and the click
        /// handlers dereference them, so they must be set before Page_Load runs.
        /// </summary>
        protected System.Web.UI.WebControls.Label titleLabel;
        protected System.Web.UI.WebControls.Label CommentsList_lb;
        protected System.Web.UI.WebControls.Label CommentsCount_lb;
        protected System.Web.UI.WebControls.GridView CommentsList_Gv;
        protected VelleRix.Controls.Pager Pager;

        protected System.Web.UI.WebControls.TextBox Name_txt;
        protected System.Web.UI.WebControls.CheckBox name_check;
        protected System.Web.UI.WebControls.TextBox ContentTxt;
        protected System.Web.UI.WebControls.Button SaveCommentBtn;
        protected System.Web.UI.WebControls.Label Msglbl;

        //得到传来的文章id
        private string ArticleID
        {
            get
            {
                // The request indexer looks up the name "article"; an absent or zero-length value
                // becomes an empty string, so callers compare against "" instead of null.
                if (Request["article"] != null && Request["article"].Length>0)
                {
                    return Request["article"];
                }
                return string.Empty;
            }
        }

        //由Url重写传过来的文章的id
        private string ArticleIDByRedirect
        {
            get
            {
                // Not stored: each read calls the base method again, and bind,
                // GetCommentsListFromDB and the click handler each read it more than once.
                return GetArticleIDFromURL();
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The title label is filled only on the first request; SaveCommentBtn_Click later
            // copies its text into ArticleName.
            if (!IsPostBack)
            {
                bind();
                // Only the URL-rewrite id fetches a title; a request carrying only the "article"
                // value leaves titleLabel unchanged.
                if((ArticleIDByRedirect!=null) && ArticleIDByRedirect!="")
                {
                   string title= this.ArticleHelper.GetArticleName(ArticleIDByRedirect);
                   titleLabel.Text = title;
                }
            }
            // Runs on every request, after any bind. With PageSize 10 and RecorderCount 7 the
            // pager is hidden; with 10 and 10 it stays visible.
            if (Pager.PageSize > Pager.RecorderCount)
            {
                this.Pager.Visible = false;
            }
        }

        public void bind()
        {
            #region 处理缓存
            //将缓存的View写出到Page。
            bool enableCache = CDHelper.Config.EnableCache == "true";
            System.Collections.Generic.List<Comments> comments = null;
            if (enableCache)
            {
                Jalterel.Cache.We7Cache cache = Jalterel.Cache.We7Cache.GetCacheService();
                Jalterel.Cache.We7Cache.CacheFlag cacheValue = Jalterel.Cache.We7Cache.CacheFlag.ToDo;
                // The key combines the id, after RemoveBracket, with the pager's PageIndex, so
                // page 2 and page 3 of the same article are separate entries.
                string pureArticleID = VelleRix.Helper.RemoveBracket(!string.IsNullOrEmpty(ArticleIDByRedirect) ? ArticleIDByRedirect : ArticleID);
                string CacheKey = string.Format(Jalterel.Cache.CacheKeyConstants.Para_CDCommentsListControl_Comments, pureArticleID, Pager.PageIndex);
                // Runs before the lookup, so any removal it makes takes effect before
                // RetrieveObject reads the key.
                Jalterel.Cache.CachesFileMonitor.CheckAndRemoveCache(CacheKey, cache);
                comments = cache.RetrieveObject(CacheKey) as System.Collections.Generic.List<Comments>;
                object cf = cache.RetrieveOriginObject(CacheKey + "flag");
                if (cf != null)
                {
                    cacheValue = (Jalterel.Cache.We7Cache.CacheFlag)cf;
                }
                if (comments == null
                    && cacheValue == Jalterel.Cache.We7Cache.CacheFlag.ToDo)
                {
                    comments = GetCommentsListFromDB();
                    cache.AddObject(CacheKey, comments, true);
                }
                // A list from the cache shows the count the pager keeps for this page.
                else if (Pager.RecorderCount < 1)
                {
                    CommentsList_Gv.Visible = false;
                    CommentsCount_lb.Visible = false;
                    CommentsList_lb.Text = "没有相关评论";
                }
                else
                {
                    CommentsCount_lb.Text = "共有评论" + Pager.RecorderCount + "条";
                }
            }
            else
            {
                comments = GetCommentsListFromDB();
            }
            // The same binding serves all three paths; in the zero-comment cases the grid has
            // already been hidden.
            this.CommentsList_Gv.DataSource = comments;
            this.CommentsList_Gv.DataBind();
            #endregion
        }
        /// <summary>
        /// The order matters: RecorderCount is set first, then FreshMyself runs, and only after
        /// that are Pager.Begin and Pager.Count read for the page range.
        /// </summary>
        private System.Collections.Generic.List<Comments> GetCommentsListFromDB()
        {
            // This is the same id choice as the cache key: the URL-rewrite id when non-empty, else
            // the request value.
            if (ArticleIDByRedirect != "")
            {
                Pager.RecorderCount = this.CommentsHelper.ArticleIDQueryCommentsCount(ArticleIDByRedirect);
            }
            else
            {
                //取得总的评论数
                Pager.RecorderCount = this.CommentsHelper.ArticleIDQueryCommentsCount(ArticleID);

            }
            // With zero comments the grid and count label are hidden, the empty message is shown,
            // and the caller gets null.
            if (Pager.RecorderCount < 1)
            {
                CommentsList_Gv.Visible = false;
                CommentsCount_lb.Visible = false;
                CommentsList_lb.Text = "没有相关评论";
                return null;
            }

            Pager.FreshMyself();
            // Visible is set back to true because an earlier zero-count bind on this control may
            // have hidden the grid.
            CommentsList_Gv.Visible = true;
            CommentsList_lb.Text = "";
            //取得某一页的评论列表
            CommentsCount_lb.Text = "共有评论" + Pager.RecorderCount + "条";
            if (ArticleIDByRedirect!="")
            {
                return this.CommentsHelper.ArticleIDQueryComments(ArticleIDByRedirect, Pager.Begin, Pager.Count, null, true);
            }
            else
            {
                return this.CommentsHelper.ArticleIDQueryComments(ArticleID, Pager.Begin, Pager.Count, null, true);
            }
        }
        /// <summary>
        /// Each pager event rebinds, and with caching on it reads the entry for the new PageIndex.
        /// </summary>
        protected void Pager_Fired(object sender, EventArgs e)
        {
            bind();
        }
        protected void SaveCommentBtn_Click(object sender, EventArgs e)
        {
            //如果评论的内容为空，显示提示
            if ( ContentTxt.Text.Trim().Length < 1)
            {
                this.Msglbl.Text = "请输入评论内容";
                this.ContentTxt.Focus();
            }
            //文章评论功能
            else
            {
                this.Msglbl.Text = "";
                Comments cd = new Comments();
                DateTime dt = DateTime.Now;
                // This uses the same id choice as the list, so the comment attaches to the article
                // being shown.
                if (ArticleIDByRedirect != "")
                {
                    cd.ArticleID = ArticleIDByRedirect;
                }
                else
                {
                    cd.ArticleID = ArticleID;
                }
                // With comment auditing on, a new comment is saved in the Init state; otherwise it
                // is saved as Ready.
                if (this.CDHelper.Config.IsAuditComment)
                {
                    cd.State = ResObjectState.Init;
                }
                else
                {
                    cd.State = ResObjectState.Ready;
                }

                // A signed-in user is named from the account and linked through AccountID. An
                // anonymous poster gets the Name_txt text as author and an empty AccountID.
                if (IsSignin)
                {
                    string currentUserAccount = CurrentAccount;
                    // An empty account id is treated as the system administrator and given a fixed
                    // author name.
                    if (VelleRix.Helper.IsEmptyID(currentUserAccount))
                    {//系统管理员
                        var cdHelper = this.HelperFactory.GetHelper<CDHelper>();
                        cd.Author = "系统管理员";
                    }
                    else
                    {
                        var helper = this.HelperFactory.GetHelper<AccountHelper>();
                        var account = helper.GetAccount(CurrentAccount, new string[] { "FirstName", "LastName", "LoginName" });
                        // The author is last name, first name, then login in parentheses: LastName
                        // "X", FirstName "Y" and LoginName "xy" give "X Y(xy)".
                        cd.Author = string.Format("{0} {1}({2})", account.LastName, account.FirstName, account.LoginName);
                    }

                    cd.AccountID = currentUserAccount;
                }
                else
                {
                    cd.Author = Name_txt.Text;
                    cd.AccountID = "";
                }
                cd.Content = this.ContentTxt.Text;
                cd.Created = dt;
                // A new ID is created on each click, so every submission is stored as a separate
                // record, even when the content is the same.
                cd.ID = VelleRix.Helper.CreateNewID();
                // ArticleName comes from titleLabel, which Page_Load fills only from the
                // URL-rewrite id.
                cd.ArticleName = this.titleLabel.Text.Trim();
                this.CommentsHelper.AddComments(cd);
                // The inputs are cleared after the save, and then bind reloads the grid for the
                // current page.
                this.ContentTxt.Text = "";
                this.Name_txt.Text = "";
                this.Msglbl.Text = "评论成功";
                bind();
            }
        }

        protected void name_check_CheckedChanged(object sender, EventArgs e)
        {
          // The handler ignores Checked, so checking and unchecking the box both put the fixed
          // anonymous name into Name_txt.
          this.Name_txt.Text = "匿名网友";
        }
    }
}
