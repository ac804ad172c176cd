/*
 * Carries one member's personal record as plain serializable properties, with no validation or
 * normalization on any setter. Created and Updated start at DateTime.Now, local time, when the
 * object is constructed, so a new instance already carries timestamps. Code that loads a stored
 * record overwrites them through the setters. AccountID ties the member to an account, but nothing
 * here checks that the account exists.
 */
using System;

namespace VelleRix.CD.Module.CompanyInfo
{
    #region PersonLeaguer 会员实体类
    /// <summary>
    /// 用户实体类。
    /// </summary>
    [Serializable()]
    public class PersonLeaguer
    {
        private string id;
        private string accountID;
        private string name;
        private string sex;
        private string email;
        private string address;
        private string phone;
        /// <summary>
        /// Each initializer reads the clock separately, so on a new instance Created and Updated
        /// can differ by a few ticks. Compare them with a tolerance rather than for equality.
        /// </summary>
        private DateTime created = DateTime.Now;
        private DateTime updated = DateTime.Now;


        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 用户ID。
        /// </summary>
        public string AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }
        /// <summary>
        /// 联系人名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            get { return sex; }
            set { sex = value; }
        }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        /// <summary>
        /// 家庭住址
        /// </summary>
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }
        /// <summary>
        ///  创建时间。
        /// </summary>
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }
        /// <summary>
        /// 最后更新时间。
        /// </summary>
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }
    }
    #endregion
}
