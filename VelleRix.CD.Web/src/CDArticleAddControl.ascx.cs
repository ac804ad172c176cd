/*
 * Lets a user post a new article into a chosen channel and then attach files to it. On first load
 * the channel dropdown is filled and the attachment panel conbox is hidden. SubmitBtn_Click saves
 * the article and keeps the returned ID in view state, and ArticleID reads it back. The upload and
 * delete handlers use that ID to link attachments, and the attachment folder is built from
 * whatever channel the dropdown shows at that moment. Submitting must come before uploading, since
 * ArticleID is the empty string until then.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Collections.Generic;
using Thinkment.Data;
using System.IO;
using VelleRix;

namespace VelleRix.CD.Web
{
    public partial class CDArticleAddControl : CDWebControl
    {
        private string channelTag;
        public string ArticleID
        {
            // Reads the ID that SubmitBtn_Click stored in view state, so it survives postbacks of
            // this control; it is the empty string before any article has been saved.
            get
            {
                string articleId = "";
                if (this.ViewState["articleConboxID"] != null)
                    articleId = this.ViewState["articleConboxID"].ToString();
                return articleId;
            }
        }
        public string ChannelTag
        {
            get { return channelTag; }
            set { channelTag = value; }

        }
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
        /// "Custom" selects CustomCssClass; any other value, null included, is returned as the
        /// class itself.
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

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request fills the dropdown and hides the attachment panel. On
            // postbacks the bound items come back from view state, and the handlers below set
            // display back to empty to show the panel.
            if (!Page.IsPostBack)
            {
                LoadChannel();
                conbox.Style["display"] = "none";
            }
        }

        /// <summary>
        /// 加载所有的栏目信息
        /// </summary>
        private void LoadChannel()
        {
            List<Channel> channels;
            // A null or empty ChannelTag passes null to the query, not the empty string.
            if (this.ChannelTag != null && this.ChannelTag.Length > 0)
            {
                channels = ChannelHelper.QueryChannelByTag(this.ChannelTag);
            }
            else
            {
                channels = ChannelHelper.QueryChannelByTag(null);
            }
            DDLChannel.DataSource = channels;
            DDLChannel.DataTextField = "Name";
            DDLChannel.DataValueField = "ID";
            DDLChannel.DataBind();
        }

        protected void SubmitBtn_Click(object sender, EventArgs e)
        {
            // With no channel to choose there is no OwnerID, so the click only writes an alert
            // script into the response and saves nothing.
            if (DDLChannel.Items.Count < 1)
            {
                Response.Write("<script>alert('没有任何可选的栏目，请于管理员联系，谢谢！');</script>");
                return;
            }
            else
            {
                Article newArticle = new Article();
                newArticle.OwnerID = DDLChannel.SelectedItem.Value;
                newArticle.Title = TxtTitle.Text;
                newArticle.Author = TxtAuthor.Text;
                newArticle.Content = TxtContent.Value;
                // Expiry is 90 days after the moment of submission.
                newArticle.Overdue = DateTime.Now.AddDays(90);
                newArticle.AllowComments =1;  
                newArticle.IsDeleted = 0; //未删除
                newArticle.IsImage = 0;   //非图片
                newArticle.AccountID = CurrentAccount;  //当前用户

                Article saveResult = ArticleHelper.AddArticles(newArticle);
                // The saved article's ID becomes ArticleID for every later attachment upload, list
                // and delete on this control.
                this.ViewState["articleConboxID"] = saveResult.ID;

                conbox.Style["display"] = "";

            }
        }


        /// <summary>
        /// 附件上传，数据库保存的路径，前面带一个'\'符号
        /// </summary>
        private void ArticleAttachmentFileUpload()
        {
            if (AttachmentFileUpload.FileName.Length < 1)
            {
                Messages.ShowError("附件不能为空!");
                return;
            }

            if (!CDHelper.CanUploadAttachment(AttachmentFileUpload.FileName))
            {
                Messages.ShowError("不支持上传该类型的文件。");
                return;
            }

            // GenerateFileName returns a full physical path whose name was free when checked, so
            // SaveAs does not overwrite a file that was already there.
            string fileName = GenerateFileName(Path.GetFileName(AttachmentFileUpload.FileName));//文件新名称是唯一的
            try
            {
                AttachmentFileUpload.SaveAs(fileName);//上传文件
            }
            catch (IOException ex)
            {
                Messages.ShowError("附件上传失败!" + ex.Message);
                return;
            }

            Attachment attachment = new Attachment();
            // Only the bare name is stored, and FilePath holds the virtual folder rather than the
            // physical path that SaveAs used.
            attachment.FileName = Path.GetFileName(fileName);
            attachment.FilePath = GetAttachmentPath();
            attachment.FileSize = AttachmentFileUpload.PostedFile.ContentLength;
            attachment.FileType = Path.GetExtension(fileName);
            attachment.ArticleID = this.ArticleID;

            AttachmentHelper.AddAttachment(attachment);
        }

        /// <summary>
        /// 产生文件的唯一名称
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string GenerateFileName(string fileName)
        {
            // Maps the virtual attachment folder to disk and creates it on first use, so SaveAs
            // has a folder to write into.
            string savePath = Server.MapPath(GetAttachmentPath());
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            string filePath = Path.Combine(savePath, fileName);//完整的路径名 

            string extension = Path.GetExtension(filePath);//获取扩展
            string fileBase = Path.GetFileNameWithoutExtension(filePath);//文件名
            int index = 1;
            // Appends a counter until the name is free. For example, if a.jpg and a(1).jpg exist,
            // the result is a(2).jpg in the same folder.
            while (File.Exists(filePath))
            {
                filePath = Path.Combine(savePath, string.Format("{0}({1}){2}", fileBase, index++, extension));//循环直到不存在该文件名
            }

            return filePath;
        }

        /// <summary>
        /// 显示附件列表
        /// </summary>
        private void BindAttachmentList()
        {
            List<Attachment> attachments = AttachmentHelper.GetAttachments(ArticleID);
            DataGridView.DataSource = attachments;
            DataGridView.DataBind();
        }

        private string GetAttachmentPath()
        {
            string[] columns ={ "ChannelFolder" };
            string channelId = DDLChannel.SelectedValue;
            Channel channel = ChannelHelper.GetChannel(channelId, columns);

            string path = string.Format("{0}", Constants.ChannelPath);

            // For example, ChannelFolder news gives Constants.ChannelPath followed by
            // /news/Attachment; the channel is the dropdown's current selection, not the saved
            // article's.
            return path = string.Format("{0}/{1}/Attachment", path, channel.ChannelFolder);

        }

        protected void AttachmentUpload_ServerClick(object sender, EventArgs e)
        {
            // Uploads, then rebinds so the grid lists the new file, and shows the panel again.
            ArticleAttachmentFileUpload();
            BindAttachmentList();
            conbox.Style["display"] = "";
        }

        protected void DeleteAttachmentButton_Click(object sender, EventArgs e)
        {
            string attachmentID = AttachmentIDTextBox.Text;

            // Deletes only when the typed ID is among the current article's attachments, so IDs of
            // other articles' attachments are ignored; the grid is rebound either way.
            if (AttachmentHelper.GetAttachments(ArticleID).Exists(a => a.ID == attachmentID))
                AttachmentHelper.DeleteAttachment(attachmentID);

            BindAttachmentList();
        }

    }
}
