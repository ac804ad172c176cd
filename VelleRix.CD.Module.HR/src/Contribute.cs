/*
 * Holds one submitted contribution: title, body, an attached file name, and the author's name,
 * email and phone. Each is a plain get/set over a private field. CreateTime is stamped when the
 * object is constructed, so a new instance already carries the current local time unless the
 * caller overwrites it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// MyContribute 的摘要说明
    /// </summary>
    [Serializable]
    public class Contribute
    {
        #region 属性

        /// <summary>
        /// 编号
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            // FileName is stored exactly as given. Nothing here checks that the file exists or
            // strips a path from the name.
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Contact
        {
            get { return contact; }
            set { contact = value; }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }


        private string id;
        private string title;
        private string content;
        private string fileName;
        private string author;
        private string email;
        private string contact;
        /// <summary>
        /// The initializer runs at construction, so the value is the moment the object was built,
        /// not when it is saved. DateTime.Now is the server's local time.
        /// </summary>
        private DateTime createTime = DateTime.Now;
        #endregion
    }
}
