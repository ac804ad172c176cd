/*
 * Records one link between a person, a company and a recruiting post; HRHelper.AddGetResume
 * creates these rows from an account ID and a post. HRHelper reads the rows by CompanyInfoID to
 * find the people linked to a company. It checks company, person and post together to detect an
 * existing link.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// Bridge 的摘要说明
    /// </summary>
    [Serializable]
    public class Bridge
    {
        #region 属性

        /// <summary>
        /// 获取或设置 ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 获取或设置 人员ID
        /// </summary>
        public string HR_PersonalInformationID
        {
            // HRHelper.AddGetResume stores an account ID here. HRHelper's company queries match
            // this value against HR_PersonalInformation.AccountID, not against the resume's ID.
            get { return hR_PersonalInformationID; }
            set { hR_PersonalInformationID = value; }
        }

        /// <summary>
        /// 获取或设置 公司ID
        /// </summary>
        public string CompanyInfoID
        {
            get { return companyInfoID; }
            set { companyInfoID = value; }
        }

        /// <summary>
        /// 获取或设置 创建日期
        /// </summary>
        public DateTime CreateTime
        {
            // CreateTime is set to the current time by AddGetResume; an instance built elsewhere
            // without it reads DateTime.MinValue.
            get { return createTime; }
            set { createTime = value; }
        }

        /// <summary>
        /// 获取或设置 招聘ID
        /// </summary>
        public string RecruitingID
        {
            get { return recruitingID; }
            set { recruitingID = value; }
        }


        private string id;
        private string hR_PersonalInformationID;
        private string companyInfoID;
        private DateTime createTime;
        private string recruitingID;
        #endregion
    }
}
