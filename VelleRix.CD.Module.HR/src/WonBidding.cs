/*
 * Holds one award notice: the project, the winning company, the notice content, the name of the
 * administrator who entered it and the entry time. Each private field sits right after its
 * property. FullUrl builds a page file name by passing ID through Helper.GUIDToFormatString and
 * appending ".html", separately from the stored LinkUrl.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// ForBidding 的摘要说明
    /// </summary>
    [Serializable]
    public class WonBidding
    {
        #region 属性

        /// <summary>
        /// 获取或设置 中标公司的ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        private string id;

        /// <summary>
        /// 获取或设置 中标信息录入的管理员姓名
        /// </summary>
        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        private string author;

        /// <summary>
        /// 获取或设置 中标项目
        /// </summary>
        public string Project
        {
            get { return project; }
            set { project = value; }
        }
        private string project;

        /// <summary>
        /// 获取或设置 中标公司
        /// </summary>
        public string Company
        {
            get { return company; }
            set { company = value; }
        }
        private string company;

        /// <summary>
        /// 获取或设置 中标信息的内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        private string content;

        /// <summary>
        /// 获取或设置 中标信息录入日期
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
        /// <summary>
        /// Initialized at construction, so a new notice carries the current local time before any
        /// caller assigns it.
        /// </summary>
        private DateTime createTime = DateTime.Now;

        /// <summary>
        /// 获取或设置 导航路径
        /// </summary>
        public string LinkUrl
        {
            get { return linkUrl; }
            // Only stored and returned; FullUrl does not use it.
            set { linkUrl = value; }
        }
        private string linkUrl;
        /// <summary>
        /// 获取完整的连接地址，包含文件名的部分
        /// </summary>
        public string FullUrl
        {
            get
            {
                // Derived on every read from ID alone, so setting LinkUrl does not change it.
                return Helper.GUIDToFormatString(ID) + ".html";
            }
        }
        #endregion

    }
}
