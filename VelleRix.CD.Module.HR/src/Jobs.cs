/*
 * Holds one job title entry with a sequence number for ordering and a description, each a plain
 * get/set over a private field. Account_Expansion repeats these same job fields alongside its
 * JobsID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// Jobs 的摘要说明
    /// </summary>
    [Serializable]
    public class Jobs
    {
        #region 属性

        /// <summary>
        ///  获取或设置 ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 获取或设置 职务排序
        /// </summary>
        public int JobsSequence
        {
            // An int defaulting to 0 when unset; nothing here sorts by it.
            get { return jobsSequence; }
            set { jobsSequence = value; }
        }

        /// <summary>
        /// 获取或设置 职务
        /// </summary>
        public string JobsName
        {
            get { return jobsName; }
            set { jobsName = value; }
        }
        /// <summary>
        /// 获取或设置 职务描述
        /// </summary>
        public string JobsDescription
        {
            get { return jobsDescription; }
            set { jobsDescription = value; }
        }

        private string id;
        private int jobsSequence;
        private string jobsName;
        private string jobsDescription;
        #endregion
    }
}
