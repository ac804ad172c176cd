/*
 * Holds one account's extended profile as a serializable set of get/set properties. Each property
 * is backed by a private field with no checks or conversion, so whatever is assigned comes back
 * unchanged. Identifiers sit next to their display text, such as DepartmentID with DepartmentName
 * and JobsID with JobsName. It carries the same job fields as Jobs (sequence, name and
 * description), so a caller can copy a job's values onto an account without another lookup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// AccountExpansion 的摘要说明
    /// </summary>
    [Serializable]
    public class Account_Expansion
    {
        #region 属性

        /// <summary>
        /// 获取或设置 账户扩展ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }
        /// <summary>
        /// 获取或设置 部门编号
        /// </summary>
        public string DepartmentID
        {
            get { return departmentID; }
            set { departmentID = value; }
        }

        /// <summary>
        /// 获取或设置 部门名称
        /// </summary>
        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        /// <summary>
        /// 获取或设置 职务排序
        /// </summary>
        public int JobsSequence
        {
            // JobsSequence is an int, so an instance whose value was never set reads 0. Nothing in
            // this class sorts or compares by it.
            get { return jobsSequence; }
            set { jobsSequence = value; }
        }

        /// <summary>
        /// 职务编号
        /// </summary>
        public string JobsID
        {
            get { return jobsID; }
            set { jobsID = value; }
        }

        /// <summary>
        /// 获取或设置 中文名
        /// </summary>
        public string Name
        {
            // Name and the contact properties below are plain strings, and no format check is
            // applied to phone numbers or email. Any validation has to happen before assignment.
            get { return name; }
            set { name = value; }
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
        /// <summary>
        /// 获取或设置 办公电话
        /// </summary>
        public string OfficeTel
        {
            get { return officeTel; }
            set { officeTel = value; }
        }
        /// <summary>
        /// 获取或设置 手机
        /// </summary>
        public string MobilePhone
        {
            get { return mobilePhone; }
            set { mobilePhone = value; }
        }
        /// <summary>
        /// 获取或设置 邮箱
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        /// <summary>
        /// 获取或设置 个人简介
        /// </summary>
        public string Other
        {
            get { return other; }
            set { other = value; }
        }
        /// <summary>
        /// Because the class is marked Serializable, runtime serialization writes and restores
        /// these private fields, not the properties. Renaming a field changes the serialized form.
        /// </summary>
        private string id;
        private string accountID;
        private string departmentID;
        private string departmentName;
        private int jobsSequence;
        private string name;
        private string jobsID;
        private string jobsName;
        private string jobsDescription;
        private string officeTel;
        private string mobilePhone;
        private string email;
        private string other;
        #endregion
    }
}
