/*
 * Lets the signed-in user write or view one advice entry, with the entry's ID and the mode kept in
 * the session. Page_Load shows the edit table when Sequence is set and not "0", and the view table
 * otherwise. ShowAdviceItem fills the view labels for Sequence "0", or the edit fields for "1",
 * from the advice named by AdviceID. SaveButton_Click inserts a new advice when no ID is stored,
 * or else updates only the Title and Content of the existing one. It then shows a confirmation and
 * clears the form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VelleRix.CD.Web
{
    public partial class CDUpdateCommissionerDirectCarControl : CDWebControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A missing Sequence counts as view mode. In edit mode the advice is loaded only
                // when an AdviceID exists, so a new entry starts blank.
                if (Session["Sequence"] != null && Session["Sequence"].ToString() != "0")
                {
                    // 显示填写页
                    StartHyperLink.Visible = true;
                    EditTable.Style["display"] = "";
                    if (Session["AdviceID"] != null && Session["AdviceID"].ToString() != "")
                    {
                        ShowAdviceItem();
                    }
                }
                else
                {
                    // 显示查看页
                    LookTable.Style["display"] = "";
                    ShowAdviceItem();
                }
            }
        }

        /// <summary>
        /// 显示具体信息
        /// </summary>
        private void ShowAdviceItem()
        {
           string adviceID = "";
            if (Session["AdviceID"] != null && Session["AdviceID"].ToString() != "")
            {
                adviceID = Session["AdviceID"].ToString();

                Advice ad = this.AdviceHelper.GetAdvice(adviceID);
                if (ad == null)
                    return;

                // A Sequence other than "0" or "1", such as "2", loads the advice but fills
                // nothing.
                if (Session["Sequence"] != null && Session["Sequence"].ToString() == "0")
                {
                    ShowTitle.Text = ad.Title;
                    ShowOver.Text = ad.CreateDate.ToString();
                    ShowEditor.Value = ad.Content;
                }
                if (Session["Sequence"] != null && Session["Sequence"].ToString() == "1")
                {
                    TitleTextBox.Text = ad.Title;
                    TxtContent.Value = ad.Content;
                }
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            //获取当前登录用户
            string aID = CurrentAccount;
            Advice ad = new Advice();
            ad.Title = TitleTextBox.Text;
            ad.Content = TxtContent.Value;

            // 判断是添加还是修改
            if (Session["AdviceID"] == null || Session["AdviceID"].ToString() == "")
            {
                // A new entry gets State -1, IsShow 1, a fresh SN from CreateArticleSN, and equal
                // CreateDate and Updated values.
                ad.UserID = aID;
                ad.State = -1;
                ad.IsShow = 1;
                ad.SN = this.AdviceHelper.CreateArticleSN();
                ad.CreateDate = DateTime.Now;
                ad.Updated = ad.CreateDate;
                this.AdviceHelper.AddAdvice(ad);//添加
            }
            if (Session["AdviceID"] != null && Session["AdviceID"].ToString() != "")
            {
                string adviceID = Session["AdviceID"].ToString();
                ad.ID = adviceID;
                // Only Title and Content are written, so the owner, state and dates of the stored
                // advice stay as they were.
                this.AdviceHelper.UpdateAdvice(ad, new string[] { "Title", "Content" });
            }
            
            MessageLabel.Text = string.Format("您已经成功保存1条记录");//显示提示框 
            MessagePanel.Visible = true;

            // Runs after every save, edits included. It also blanks fields that the save never
            // reads.
            CleanText();

        }

        /// <summary>
        /// 保存成功后 暂时清空内容
        /// </summary>
        private void CleanText()
        {
            TextBox1.Text = "";
            TextBox2.Text = "";
            TextBox3.Text = "";
            TextBox4.Text = "";
            TitleTextBox.Text = "";
            DescriptionTextBox.Text = "";
            CirclesLeave.Text = "";
            Parties.Text = "";
            Address.Text = "";
            PosCode.Text = "";
            Phone.Text = "";
            TxtContent.Value = "";
        }






    }
}
