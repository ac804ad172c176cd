/*
 * Holds one team entry grouped under a TypeID, with a title, content, photo address, sort position
 * and creation time. FullUrl builds a page file name by passing ID through
 * Helper.GUIDToFormatString and appending ".html". LinkUrl is a separate stored value that FullUrl
 * does not use. CreateTime defaults to the moment of construction.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// EnterpriseTeam 的摘要说明
    /// </summary>
    [Serializable]
    public class EnterpriseTeam
    {
        #region 属性
        /// <summary>
        /// 获取或设置 企业团队类型ID
        /// </summary>
        public string TypeID
        {
            get { return typeID; }
            set { typeID = value; }
        }

        /// <summary>
        /// 团队ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// 获取或设置 具体内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// 照片地址
        /// </summary>
        public string PhotoUrl
        {
            // PhotoUrl is stored as given, with no default picture; this differs from
            // HR_PersonalInformation.ImageAddress.
            get { return photoUrl; }
            set { photoUrl = value; }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        /// <summary>
        /// 获取或设置 导航路径
        /// </summary>
        public string LinkUrl
        {
            get { return linkUrl; }
            set { linkUrl = value; }
        }

        /// <summary>
        /// 获取或设置 排序
        /// </summary>
        public int SequenceIndex
        {
            // SequenceIndex is an int defaulting to 0, so entries never given a position all share
            // 0.
            get { return sequenceIndex; }
            set { sequenceIndex = value; }
        }
        /// <summary>
        /// 获取完整的连接地址，包含文件名的部分
        /// </summary>
        public string FullUrl
        {
            get
            {
                // Computed from ID on every read, never from LinkUrl, so updating LinkUrl does not
                // change this address.
                return Helper.GUIDToFormatString(ID) + ".html";
            }
        }

        private string id;
        private string title;
        private string content;
        private string photoUrl;
        /// <summary>
        /// Set when the object is constructed, so a freshly built entry already has the current
        /// local time before any save.
        /// </summary>
        private DateTime createTime = DateTime.Now;
        private string linkUrl;
        private int sequenceIndex;
        private string typeID;
        #endregion
    }
}
