/*
 * For each title in the full-width-comma-separated ChannelTitle, renders a link button followed by
 * that channel's article count, all inside one new panel added to AddControl. Page_Load rebuilds
 * these controls on every request, postbacks included, because ASP.NET can only raise Click on a
 * dynamic button that exists again when the postback is processed. A click reads the channel ID
 * back from the button's control ID and redirects to that channel's full URL. Only the full-width
 * comma "，" separates titles, so ASCII commas stay inside a title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 栏目文章数量统计控件
    /// </summary>
    public partial class CDMODChannelStatisticsControl : CDWebControl
    {
        #region 属性

        private string mainCssClass;
        private string customCssClass;
        private string channelTitle;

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
                // The comparison is exact and case-sensitive, so "custom" or null falls through
                // and MainCssClass is returned as is.
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }
        public string ChannelTitle
        {
            get
            {
                return channelTitle;
            }
            set
            {
                channelTitle = value;
            }
        }

        /// <summary>
        /// Resolved through HelperFactory on every access; the control keeps no reference of its
        /// own.
        /// </summary>
        protected ChannelHelper ChannelHelper
        {
            get { return HelperFactory.GetHelper<VelleRix.CD.ChannelHelper>(); }
        }
        #endregion
        #region 方法

        protected void Page_Load(object sender, EventArgs e)
        {
            this.BindingControls();
        }
        private void BindingControls()
        {
            // A null or empty ChannelTitle adds nothing, so AddControl stays empty.
            if(ChannelTitle!=null && ChannelTitle!=""){
                int rescount=0;
                // RemoveEmptyEntries drops blanks from doubled or trailing separators:
                // "News，，Events，" yields two titles. Split never returns null, so the check below
                // passes whenever this line is reached.
                string [] temp=channelTitle.Split(new string[]{"，"},StringSplitOptions.RemoveEmptyEntries);
                if(temp != null){
                    Panel addpanel=new Panel();
                    addpanel.ID=Helper.CreateNewID();
                    addpanel.CssClass="firstCurrent";

                    for(int i=0;i<temp.Length;i++){
                        string tempStr=temp[i];
                        string channelID=this.ChannelHelper.GetChannelIDByTitle(tempStr);

                        LinkButton firstbtn = new LinkButton();

                        // The channel ID doubles as the control ID, which LinkButton_Click reads
                        // back. Two titles that resolve to the same channel would give two
                        // controls the same ID inside one panel.
                        firstbtn.ID=channelID;
                        firstbtn.Text=tempStr;
                        firstbtn.CssClass="firstButtonCurrent";
                        // The handler is attached on every rebuild, which is what lets the
                        // recreated button dispatch its Click on postback.
                        firstbtn.Click += new EventHandler(LinkButton_Click);
                        addpanel.Controls.Add(firstbtn);

                        Label countlabel=new Label();
                        rescount=base.ArticleHelper.GetArticleCountByOwnerID(channelID);
                        StringBuilder resBuffer= new StringBuilder();
                        resBuffer.Append("(");
                        resBuffer.Append(rescount.ToString());
                        // A channel with 12 articles produces the text "(12)&nbsp;&nbsp;&nbsp;".
                        // The Label writes these entities unencoded, so they render as three
                        // spaces.
                        resBuffer.Append(")&nbsp;&nbsp;&nbsp;");
                        countlabel.Text=resBuffer.ToString();
                        countlabel.CssClass="countLabelCss";
                        addpanel.Controls.Add(countlabel);
                        // The separator goes only between items: with three titles it follows the
                        // first and second, never the last.
                        if(i != temp.Length-1){
                            Label label=new Label();
                            label.Text="|\uE5E5";
                            label.CssClass="lableCss";
                            addpanel.Controls.Add(label);
                        }
                    }
                    this.AddControl.Controls.Add(addpanel);
                }
            }
        }
        /// <summary>
        /// LinkButton_Click
        /// </summary>
        public void LinkButton_Click(Object sender,EventArgs e){
            // The cast assumes the handler is wired only to the LinkButtons built in
            // BindingControls.
            LinkButton btn=(LinkButton)sender;
            string buttonID=btn.ID.ToString();
            string path = this.ChannelHelper.GetFullUrl(buttonID);
            // Response.Redirect ends the current response, so nothing after it in this request
            // runs.
            Response.Redirect(path);
        }

        #endregion
    }
}
