/*
 * Holds one tender announcement: the issuing company, project details, bidder conditions, contact
 * data and release time, each as a plain property over a private field. Two read-only properties,
 * FullUrl and BidCompanyUrl, build page file names by passing ID and BidCompanyID through
 * Helper.GUIDToFormatString and appending ".html". The same record therefore links both to its own
 * page and to the issuing company's page. Most values are strings, including BidTime; ReleaseTime
 * is the only DateTime.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// HRBidding 的摘要说明
    /// </summary>
    [Serializable]
    public class Bidding
    {
        #region 属性

        /// <summary>
        /// 招标消息ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        ///  获取或设置 招标公司ID
        /// </summary>
        public string BidCompanyID
        {
            get { return bidCompanyID; }
            set { bidCompanyID = value; }
        }
        /// <summary>
        /// 获取或设置 招标公司
        /// </summary>
        public string BidCName
        {
            get { return bidCName; }
            set { bidCName = value; }
        }
        /// <summary>
        ///  获取或设置 工程建设需要的项目类型
        /// </summary>
        public string BidProjectType
        {
            get { return bidProjectType; }
            set { bidProjectType = value; }
        }
        /// <summary>
        /// 项目编号
        /// </summary>
        public string BidID
        {
            get { return bidID; }
            set { bidID = value; }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string BidTitle
        {
            get { return bidTitle; }
            set { bidTitle = value; }
        }
        /// <summary>
        /// 招标时间
        /// </summary>
        public string BidTime
        {
            // BidTime is text rather than a DateTime. Whatever date format a caller stores comes
            // back verbatim, and it cannot be compared chronologically without parsing.
            get { return bidTime; }
            set { bidTime = value; }
        }
        /// <summary>
        /// 建设规模
        /// </summary>
        public string ProjectDescription
        {
            get { return projectDescription; }
            set { projectDescription = value; }
        }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string BidContent
        {
            get { return bidContent; }
            set { bidContent = value; }
        }

        /// <summary>
        /// 投标条件
        /// </summary>
        public string BiddersConditions
        {
            get { return biddersConditions; }
            set { biddersConditions = value; }
        }

        /// <summary>
        /// 资质要求、业绩与信誉等
        /// </summary>
        public string BidInformation
        {
            get { return bidInformation; }
            set { bidInformation = value; }
        }
        /// <summary>
        /// 联系人电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }
        /// <summary>
        /// 获取或设置 招标联系人
        /// </summary>
        public string Contact
        {
            get { return contact; }
            set { contact = value; }
        }
        /// <summary>
        /// 获取或设置 发布日期
        /// </summary>
        public DateTime ReleaseTime
        {
            // ReleaseTime has no initializer, so an instance whose time was never assigned reads
            // DateTime.MinValue.
            get { return releaseTime; }
            set { releaseTime = value; }
        }

        /// <summary>
        /// 获取或设置 导航路径
        /// </summary>
        public string LinkUrl
        {
            // LinkUrl is only stored and returned. FullUrl does not read it, so setting LinkUrl
            // leaves FullUrl unchanged.
            get { return linkUrl; }
            set { linkUrl = value; }
        }

        /// <summary>
        /// 获取完整的连接地址，包含文件名的部分
        /// </summary>
        public string FullUrl
        {
            get
            {
                // Computed from ID on every read and never cached, so changing ID changes the
                // result at once. The text before ".html" is whatever Helper.GUIDToFormatString
                // returns for ID.
                return Helper.GUIDToFormatString(ID) + ".html";
            }
        }
        /// <summary>
        /// 获取完整的招标公司连接地址，包含文件名的部分
        /// </summary>
        public string BidCompanyUrl
        {
            get
            {
                // Built the same way as FullUrl but keyed by BidCompanyID, so it points at the
                // issuing company's page rather than this announcement's page.
                return Helper.GUIDToFormatString(BidCompanyID) + ".html";
            }
        }

        private string id;
        private string bidCompanyID;
        private string bidCName;
        private string bidProjectType;
        private string bidID;
        private string bidTitle;
        private string bidTime;
        private string projectDescription;
        private string bidContent;
        private string biddersConditions;
        private string bidInformation;
        private string phone;
        private string contact;
        private DateTime releaseTime;
        private string linkUrl;
        #endregion
    }
}
