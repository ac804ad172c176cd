/*
 * Shows a paged list of advice for one bound type, with search by serial number or title and a
 * password step that unlocks matching entries. The filter lives in an AdviceQuery that
 * CurrentQuery keeps in ViewState, or rebuilds from defaults and the search boxes when none is
 * stored. LoadAdvice sizes the pager from the query's count, fetches one page, gives each item a
 * link under the URL channel and binds the grid. The search and password buttons mark the query
 * with IsShow 9999, which LoadAdvice takes as the cue to hide the grid and show the password
 * panel. Binding, GetAccountsName and GetRemark render an entry's processing history as HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    public partial class CDAdviceListControl : CDWebControl
    {

        private string bindColumnID;
        /// <summary>
        /// 绑定的网站栏目的ID
        /// </summary>
        public string BindColumnID
        {
            get { return bindColumnID; }
            set { bindColumnID = value; }
        }


        private int pageSize;
        /// <summary>
        /// 页面大小
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        private int allowPager;
        /// <summary>
        /// 是否允许分页
        /// </summary>
        public int AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }


        private string myAdvice;
        /// <summary>
        /// 对别人的咨询的一个回复
        /// </summary>
        public string MyAdvice
        {
            get { return myAdvice; }
            set { myAdvice = value; }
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
        public string CssClass
        {
            get { if (MainCssClass == "Custom")
                return CustomCssClass;
            else
                       return MainCssClass; }
        }




        #region webcontrol method

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or non-positive PageSize becomes 1, so the pager never receives zero or a
            // negative size.
            if (PageSize <= 0)
                this.PageSize = 1;//默认为一条信息
            if (!IsPostBack)
            {

                LoadAdvice();
            }

        }
        /// <summary>
        /// 当前栏目id
        /// </summary>
        /// <value>The channel ID.</value>
        public string ChannelID
        {
            get {

                return GetChannelIDFromURL();
            }

        }

        #endregion

        protected void AdvicePager_Fired(object sender, EventArgs e)
        {
            LoadAdvice();
        }

        /// <summary>
        /// 最终显示响应联view
        /// </summary>
        private void LoadAdvice()
        {
            // These calls run the CurrentQuery getter, which also fills the query field that the
            // IsShow test below reads; on a first request that field is null until the getter has
            // run, so the test must stay after them.
            AdvicePager.RecorderCount = AdviceHelper.QueryAdviceCountByAll(CurrentQuery);//需要从查询条件获取
            AdvicePager.PageSize = PageSize;
            AdvicePager.FreshMyself();

            List<Advice> advicelist = null;
            advicelist = AdviceHelper.GetAdviceByQuery(CurrentQuery, AdvicePager.Begin, AdvicePager.Count);
            // 9999 is the marker set by the search and password buttons; while it is set, the grid
            // is still bound but hidden, and the password panel is shown.
            if(query.IsShow==9999)
            {
                AdviceListGridView.Style["display"] = "none";
                pwdDiv.Style["display"] = "";
            }

            foreach (Advice ad in advicelist)
            {
                // Each item's link is the URL channel's full URL plus the formatted GUID of the
                // advice and ".html".
                ad.AdviceUrl = ChannelHelper.GetFullUrl(ChannelID) + Helper.GUIDToFormatString(ad.ID) + ".html";

            }
            //绑定咨询列表
            AdviceListGridView.DataSource = advicelist;
            AdviceListGridView.DataBind();
        }

        private AdviceQuery query = null;
        /// <summary>
        ///设置查询条件
        /// </summary>
        /// <value>The current query.</value>
        private AdviceQuery CurrentQuery
        {
            get
            {
                // A query kept in ViewState wins. Otherwise a fresh one is built on each read from
                // the defaults (type BindColumnID, state 0, IsShow 1) and the search boxes, with
                // SN used only when it parses as an int. Changes to a query that was never stored
                // back through the setter are lost on the next read.
                query = (AdviceQuery)ViewState[ID + "CurrentQuery"];
                
                if (query == null)
                {
                    query = new AdviceQuery();
                    query.AdviceTypeID = BindColumnID;
                    query.State = 0;
                    query.IsShow = 1;
                    int sn;
                    if (int.TryParse(SearchSNTextBox.Text, out sn))
                    {
                        query.SN = sn;
                    }
                    if (SearchTitleTextBox.Text != null && SearchTitleTextBox.Text != "")
                    {
                        query.Title = SearchTitleTextBox.Text;
                    }
                }
                return query;
            }
            set { ViewState[ID + "CurrentQuery"] = value; }
        }
        /// <summary>
        /// 查询密码确认，确认后显示列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SubButton_Click(object sender, EventArgs e)
        {
            // Storing the query first makes later reads return that same object, so the password
            // and the 9999 marker set next stick and are kept across postbacks.
            CurrentQuery = CurrentQuery;
            CurrentQuery.MyQueryPwd = PwdTextBox.Text;
            CurrentQuery.IsShow = 9999;
            // A count above zero is taken as a correct password. The page is fetched with the
            // pager's current Begin and Count, without refreshing the pager.
            if (AdviceHelper.QueryAdviceCountByAll(CurrentQuery) > 0)
            {
                AdviceListGridView.Style["display"] = "";
                pwdDiv.Style["display"] = "none";
                List<Advice> advicelist = null;
                advicelist = AdviceHelper.GetAdviceByQuery(CurrentQuery, AdvicePager.Begin, AdvicePager.Count);
                foreach (Advice ad in advicelist)
                {
                    ad.AdviceUrl = ChannelHelper.GetFullUrl(ChannelID) + Helper.GUIDToFormatString(ad.ID) + ".html";

                }
                //绑定咨询列表
                AdviceListGridView.DataSource = advicelist;
                AdviceListGridView.DataBind();

            }
            else
            {
                AdviceListGridView.Style["display"] = "none";
                pwdDiv.Style["display"] = "";
                ErrorLable.Text = "对不起，请输入正确的查询密码!";
            }
        }
        /// <summary>
        /// 查询的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void QueryButton_ServerClick(object sender, EventArgs e)
        {
            string sn = SearchSNTextBox.Text;
            string title =SearchTitleTextBox.Text;
            // Removing the stored query makes the getter rebuild it from the current search boxes;
            // it is then stored and marked 9999, as in SubButton_Click.
            ViewState.Remove(ID + "CurrentQuery");//每次查询按新输入的条件
            CurrentQuery = CurrentQuery;
            CurrentQuery.IsShow = 9999;
            // The list reloads when a title or an SN was entered; with both empty, nothing is
            // rebound.
            if (title != null && title != "")
            {
                LoadAdvice();
            }
            if (sn != null && sn != "")
            {
                LoadAdvice();
            }
    
        }

        /// <summary>
        /// 绑定处理历程
        /// </summary>
        /// <param name="AdviceID"></param>
        /// <returns></returns>
        public string Binding(string AdviceID)
        {
            // Each history entry's processing text depends on the layer number of the entry after
            // it, and the last entry uses "0". With three entries, entry 1 uses entry 2's
            // CurLayerNO, entry 2 uses entry 3's, and entry 3 uses "0". Entries are numbered from
            // 1 and joined with <br />; an empty history gives the empty string.
            string text = "";
            ProcessHistory[] ent = ArticleProcessHistoryHelper.GetArticleProcessHistorys(AdviceID);
            int count = ent.Length;

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i == count - 1)
                        ent[i].ProcessingText = ent[i].GetProcessingText("0");
                    else
                        ent[i].ProcessingText = ent[i].GetProcessingText(ent[i + 1].CurLayerNO);
                    ent[i].ItemNum = i + 1;
                    // GetAccountsName and GetRemark each fetch the history record again by its ID,
                    // so every entry costs two more lookups.
                    text += ent[i].ItemNum + "." + ent[i].ProcessingText + ":"
                        + GetAccountsName(ent[i].ID) + "于" + ent[i].UpdateDate + "完成动作："
                    + ent[i].ProcessDirectionText + ent[i].ProcessText
                    + GetRemark(ent[i].ID)
                    + "<br />";
                }
                return text;
            }
            else
                return text;
        }
        /// <summary>
        /// 绑定对流程历程回复的paccount
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetAccountsName(string id)
        {
            string accountName;
            // An empty account ID is shown with the administrator label; a lookup that returns
            // null or empty text falls back to the unknown-user label.
            string accountId=ArticleProcessHistoryHelper.GetArticleProcessHistory(id).ProcessAccountID ;
            if (Helper.IsEmptyID(accountId))
                accountName = "管理员";
            else
                accountName = AccountHelper.GetAccountLastName(accountId);
            if (accountName == null||accountName=="")
            {
                accountName = "未知用户";
            }
            return accountName;
        }
        /// <summary>
        /// 绑定对流程历程回复
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetRemark(string id)
        {
            string remark;
          remark= ArticleProcessHistoryHelper.GetArticleProcessHistory(id).Remark;
          // A non-empty remark gets the opinion prefix; an empty one adds nothing to the line.
          if (remark != "")
              remark = "，并发表意见：" + remark;
          return remark;

        }
    }
}
