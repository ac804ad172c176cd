/*
 * Holds one education entry of a resume, linked to it through PersonalInfoID, with start and end
 * dates, school, subject, study mode and remarks. HRHelper.AddEducation assigns its ID.
 * GetEducation returns a resume's entries ordered by StartTime ascending, and DeleteEducation
 * removes one entry by ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// HREducation 的摘要说明
    /// </summary>
    [Serializable]
    public class HR_Education
    {
        #region 属性

        /// <summary>
        /// 编号 ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 个人信息ID
        /// </summary>
        public string PersonalInfoID
        {
            // Holds the ID of the owning HR_PersonalInformation. GetEducation filters on this
            // value, so it must be set before insertion for the entry to be listed with its
            // resume.
            get { return personalInfoID; }
            set { personalInfoID = value; }
        }
        /// <summary>
        /// 获取或设置 开始日期
        /// </summary>
        public DateTime StartTime
        {
            // Both dates are DateTime fields without initializers, so unset values read
            // DateTime.MinValue. Nothing here checks that EndTime falls after StartTime.
            get { return startTime; }
            set { startTime = value; }
        }

        /// <summary>
        /// 获取或设置 结束日期
        /// </summary>
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        /// <summary>
        /// 获取或设置 学校
        /// </summary>
        public string School
        {
            get { return school; }
            set { school = value; }
        }

        /// <summary>
        /// 获取或设置 专业
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        /// <summary>
        /// 获取或设置 学习方式
        /// </summary>
        public string LearningStyle
        {
            // LearningStyle is free text; no set of allowed values is enforced here.
            get { return learningStyle; }
            set { learningStyle = value; }
        }

        /// <summary>
        /// 获取或设置 备注
        /// </summary>
        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }

        private string id;
        private string personalInfoID;
        private DateTime startTime;
        private DateTime endTime;
        private string school;
        private string subject;
        private string learningStyle;
        private string remarks;

        #endregion
    }
}
