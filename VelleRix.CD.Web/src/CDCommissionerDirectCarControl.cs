/*
 * Lists the current account's advice records (complaints and suggestions) in a paged grid and
 * handles the buttons around that grid. LoadAdvices asks AdviceHelper for the account's total,
 * gives it to the pager, and then binds either nothing or the current page's slice. It runs on the
 * first load, on every page change and after a delete. Delete gathers the checked row IDs from the
 * grid's templates through GetIDs. The new, browse and edit buttons put a Sequence mode and an
 * AdviceID into session and then redirect to the URL of PublishColumnID; they do nothing while
 * that column is unset.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VelleRix.CD.Module.HR;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 投诉建议显示
    /// </summary>
    public partial class CDCommissionerDirectCarControl : CDWebControl
    {
        #region 控件
        /// <summary>
        /// 列表1面板
        /// </summary>
        protected System.Web.UI.WebControls.Panel ListOnePanel;
        /// <summary>
        /// 删除超链
        /// </summary>
        protected System.Web.UI.WebControls.HyperLink DeleteHyperLink;
        /// <summary>
        /// 删除图片
        /// </summary>
        protected System.Web.UI.WebControls.Image DeleteImage;
        /// <summary>
        /// 撰写新建议超链
        /// </summary>
        protected System.Web.UI.WebControls.HyperLink StartHyperLink;
        /// <summary>
        /// 撰写新建议图片
        /// </summary>
        protected System.Web.UI.WebControls.Image StartImage;
        /// <summary>
        /// 列表2面板
        /// </summary>
        protected System.Web.UI.WebControls.Panel ListTwoPanel;
        /// <summary>
        /// 显示面板
        /// </summary>
        protected System.Web.UI.WebControls.GridView DataGridView;
        /// <summary>
        /// 分页控件
        /// </summary>
        protected VelleRix.Controls.Pager Pager;
        /// <summary>
        /// 反馈面板
        /// </summary>
        protected System.Web.UI.WebControls.Panel MessagePanel;
        /// <summary>
        /// 反馈图片
        /// </summary>
        protected System.Web.UI.WebControls.Image WarningImage;
        /// <summary>
        /// 反馈
        /// </summary>
        protected System.Web.UI.WebControls.Label MessageLabel;
        /// <summary>
        /// 删除按钮
        /// </summary>
        protected System.Web.UI.WebControls.Button DeleteBtn;
        /// <summary>
        /// 撰写新建议按钮
        /// </summary>
        protected System.Web.UI.WebControls.Button StartButton;
        /// <summary>
        /// 浏览按钮
        /// </summary>
        protected System.Web.UI.WebControls.Button BrowseButton;
        /// <summary>
        /// 修改按钮
        /// </summary>
        protected System.Web.UI.WebControls.Button EditButton;
        /// <summary>
        /// 建议ID
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputText TypeText;
        #endregion

        #region 变量
        /// <summary>
        /// 发布选择栏目
        /// </summary>
        private string publishColumnID;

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
        /// 发布选择栏目
        /// </summary>
        public string PublishColumnID
        {
            get { return publishColumnID; }
            set { publishColumnID = value; }
        }       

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
        #endregion

        #region 事件响应
        /// <summary>
        /// 执行首次加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request loads the list; on postbacks, the handlers below call
            // LoadAdvices themselves when the list must change.
            if (!IsPostBack)
            {
                LoadAdvices();
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 加载建议类别
        /// </summary>
        private void LoadAdvices()
        {
            // CurrentAccount comes from the base control; a null account sets the record count to
            // 0 instead of querying AdviceHelper.
            var accountID = CurrentAccount;  
            Pager.RecorderCount = accountID == null ? 0 : AdviceHelper.GetAdviceCountByAccount(accountID);

            // A negative Count resets PageIndex to 0 before FreshMyself, so the pager is refreshed
            // from the first page.
            if (Pager.Count < 0)
            {
                Pager.PageIndex = 0;
            }
            Pager.FreshMyself();

            // Count is read after FreshMyself; when it is zero or less the grid is bound to null,
            // which clears rows from any earlier bind, and otherwise Begin and Count choose the
            // slice of the account's advices.
            if (Pager.Count <= 0)
            {
                DataGridView.DataSource =null;
                DataGridView.DataBind();
            }
            else
            {
                DataGridView.DataSource = AdviceHelper.GetAdvicesByAccount(accountID, Pager.Begin, Pager.Count);
                DataGridView.DataBind();
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 翻页
        /// </summary>
        protected void Pager_Fired(object sender, EventArgs e)
        {
            // Paging reuses the full load path, so the total is queried again on every page
            // change.
            this.LoadAdvices();
        }

        /// <summary>
        /// 获取ID值
        /// </summary>
        private List<string> GetIDs()
        {
            // Walks every grid row and keeps the lblID text of each row whose chkItem box is
            // checked; each row must contain both template controls, because a missing one makes
            // the cast or property access throw. With no boxes checked the list comes back empty.
            List<string> ids = new List<string>();
            for (int i = 0; i < this.DataGridView.Rows.Count; i++)
            {
                if (((CheckBox)this.DataGridView.Rows[i].FindControl("chkItem")).Checked == true)
                {
                    ids.Add(((Label)this.DataGridView.Rows[i].FindControl("lblID")).Text);
                }
            }
            return ids;
        }

        /// <summary>
        /// 删除删除按钮响应事件 
        /// </summary>
        protected void DeleteBtn_Click(object sender, EventArgs e)
        {
            List<string> ids = GetIDs();
            // An empty selection only shows a message; nothing is passed to DeleteAdvice.
            if (ids.Count < 1)
            {
                MessageLabel.Text = "你没有选择任何一条记录";
                MessagePanel.Visible = true;
            }
            else
            {
                // All selected IDs go to DeleteAdvice in a single call; the message reports how
                // many were sent (three checked rows give 您已经成功删除3条记录), and LoadAdvices then
                // rebinds the grid and pager from the current data.
                AdviceHelper.DeleteAdvice(ids);
                MessageLabel.Text = string.Format("您已经成功删除{0}条记录", ids.Count.ToString());
                MessagePanel.Visible = true;
                LoadAdvices();
            }
        }

        /// <summary>
        /// 撰写新资讯按钮响应事件
        /// </summary>
        protected void StartButton_Click(object sender, EventArgs e)
        {
            // For a new entry both keys are set to empty strings, which clears any mode or ID left
            // by an earlier browse or edit; the session has to be written before
            // Response.Redirect, because that call ends the current request.
            if (PublishColumnID != null && PublishColumnID.Length > 0)
            {
                Session["Sequence"] = "";
                Session["AdviceID"] = "";
                Response.Redirect(ChannelHelper.GetFullUrl(PublishColumnID));
            }
        }

        /// <summary>
        /// 浏览按钮响应事件
        /// </summary>
        protected void BrowseButton_Click(object sender, EventArgs e)
        {
            if (PublishColumnID != null && PublishColumnID.Length > 0)
            {
                // Browse stores mode 0 as an int, together with whatever TypeText holds, passed
                // as-is.
                Session["Sequence"] = 0;//浏览
                Session["AdviceID"] = TypeText.Value;
                Response.Redirect(ChannelHelper.GetFullUrl(PublishColumnID));
            }
        }

        /// <summary>
        /// 修改按钮响应事件
        /// </summary>
        protected void EditButton_Click(object sender, EventArgs e)
        {
            if (PublishColumnID != null && PublishColumnID.Length > 0)
            {
                // Edit differs from browse only in storing mode 1.
                Session["Sequence"] = 1;//修改
                Session["AdviceID"] = TypeText.Value;
                Response.Redirect(ChannelHelper.GetFullUrl(PublishColumnID));
            }
        }
        #endregion
    }
}
