/*
 * Holds one work-history entry of a resume, tied to it through PersonalInfoID, with start and end
 * dates, company, department and duty text. HRHelper.AddJob gives it a new ID. GetJob lists a
 * resume's entries ordered by JobStartTime ascending, and DeleteJob removes one by ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// HRWorkExperience 的摘要说明
    /// </summary>
    [Serializable]
    public class HR_JobExperience
    {
        #region 属性

        /// <summary>
        /// 获取或设置 ID 编号
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 获取或设置 个人信息ID
        /// </summary>
        public string PersonalInfoID
        {
            // GetJob matches this value against the resume's ID, so it must be set before
            // insertion for the entry to appear with its resume.
            get { return personalInfoID; }
            set { personalInfoID = value; }
        }
        /// <summary>
        /// 获取或设置 工作开始时间
        /// </summary>
        public DateTime JobStartTime
        {
            // Unset dates read DateTime.MinValue, which sorts first under GetJob's ascending
            // order. No check relates JobEndTime to JobStartTime.
            get { return jobStartTime; }
            set { jobStartTime = value; }
        }

        /// <summary>
        /// 获取或设置 工作结束时间
        /// </summary>
        public DateTime JobEndTime
        {
            get { return jobEndTime; }
            set { jobEndTime = value; }
        }
        /// <summary>
        /// 获取或设置 公司
        /// </summary>
        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        /// <summary>
        /// 获取或设置 部门
        /// </summary>
        public string Department
        {
            get { return department; }
            set { department = value; }
        }
        /// <summary>
        /// 获取或设置 职责描述
        /// </summary>
        public string DutyDescribe
        {
            get { return dutyDescribe; }
            set { dutyDescribe = value; }
        }
        private string id;
        private string personalInfoID;
        private DateTime jobStartTime;
        private DateTime jobEndTime;
        private string company;
        private string department;
        private string dutyDescribe;
        #endregion
    }
}
