/*
 * Holds one company's base details, its contact person and its status as a single flat,
 * serializable object, so one joined record can be passed between the data layer and the pages.
 * Every property is a plain get/set over a private field, with no checks or conversions. The
 * exception is AuditText, which is read-only and built from EnumState. Until they are set, strings
 * are null, ints are 0, and both timestamps hold the moment the object was built.
 */
using System;
using Thinkment.Data;

namespace VelleRix.CD.Module.CompanyInfo
{
    ///<summary>
    ///类CompanyAllInfo实现了对应数据库中CompanyInfo模型中的CompanyBaseInfo，
    ///CompanyContact，CompanyExtendInfo的实体映射。
    ///类内字段和属性和数据库中字段一一对应。
    ///方便实体联合查询，便于前台用户调用页面展示, 实现数据在业务层和界面层之间的传递
    ///</summary>
    [Serializable()]
    public class CompanyAllInfo
    {        
        /// <summary>
        /// Set to local time at construction, so a new instance never carries DateTime.MinValue. A
        /// loader or caller that assigns Created or Updated replaces these values.
        /// </summary>
        private DateTime created = DateTime.Now;
        private DateTime updated = DateTime.Now;  
        /// <summary>
        /// Account fields kept alongside the company fields so that one object can show who owns
        /// the company record.
        /// </summary>
        private string accountID;
        private string loginName;
        /// <summary>
        /// An int that defaults to 0 until assigned, so an object that was never loaded reads as
        /// the 0 case described on CompanyState.
        /// </summary>
        private int companyState;          
        /// <summary>
        /// Backs the ID property, not a property called CompanyID, so code that binds or maps by
        /// name must use ID.
        /// </summary>
        private string companyID;
        private string companyName;
        /// <summary>
        /// The founding date is stored as free text, so nothing here parses or checks it as a date.
        /// </summary>
        private string companyFound;
        private string companyLicenceCard;
        /// <summary>
        /// Registered capital is kept as a string, so no numeric range or format is enforced.
        /// </summary>
        private string companyRegisterBankroll;
        private string companyCorporation;
        private string iSO;
        /// <summary>
        /// Defaults to 0 when the source has no value, so 0 cannot be told apart from "not set".
        /// </summary>
        private int companyEmployeeNumber;
        private string address;
        private string distinction;
        private string internet;
        private string postCord;
        private string remark;
        private string companyIcon;
        /// <summary>
        /// State and enumState are separate fields; AuditText reads only enumState, so changing
        /// State never changes the displayed status text.
        /// </summary>
        private string state;
        private string linkUrl;
        private string provideUrl;
        private string productUrl;
        private string enumState;
        /// <summary>
        /// Fields from here on mirror the contact person's record and are independent of the
        /// base-info fields above.
        /// </summary>
        private string companyUserID;
        private string name;
        private string department;
        private string post;
        private string companyTel;
        private string companyFax;
        private string email;
        private string phone;
       
        /// <summary>
        /// Does nothing; all defaults come from the field initialisers above.
        /// </summary>
        public CompanyAllInfo()
        {           
           
        }

        #region CompanyBaseInfo属性
        /// <summary>
        /// 用户ID
        /// </summary>
        public string AccountID
        {
            get
            {
                return accountID;
            }
            set
            {
               accountID = value;
            }
        }
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName
        {
            get
            {
                return loginName;
            }
            set
            {
                loginName = value;
            }
        }
        /// <summary>
        /// 是否审核通过，=0:未通过，=1:通过
        /// </summary>
        public int CompanyState
        {
            get
            {
                return companyState;
            }
            set
            {
               companyState=value;
            }
        }
        /// <summary>
        /// CompanyId
        /// </summary>
        public string ID
        {
            // Reads and writes companyID, which is the company's key when this object is matched
            // back to its stored record.
            get
            {
                return companyID;
            }
            set
            {
                companyID = value;
            }
        }
        /// <summary>
        /// 单位全称
        /// </summary>
        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }
        /// <summary>
        /// 成立时间
        /// </summary>
        public string CompanyFound
        {
            get
            {
                return companyFound;
            }
            set
            {
                companyFound = value;
            }
        }
        /// <summary>
        /// 营业执照号
        /// </summary>
        public string CompanyLicenceCard
        {
            get
            {
                return companyLicenceCard;
            }
            set
            {
                companyLicenceCard = value;
            }
        }
        /// <summary>
        /// 注册资金
        /// </summary>
        public string CompanyRegisterBankroll
        {
            get
            {
                return companyRegisterBankroll;
            }
            set
            {
                companyRegisterBankroll = value;
            }
        }
        /// <summary>
        /// 法人代表
        /// </summary>
        public string CompanyCorporation
        {
            get
            {
                return companyCorporation;
            }
            set
            {
                companyCorporation = value;
            }
        }
        /// <summary>
        /// iso认证
        /// </summary>
        public string ISO
        {
            get
            {
                return iSO;
            }
            set
            {
                iSO = value;
            }
        }
        /// <summary>
        /// 员工人数
        /// </summary>
        public int CompanyEmployeeNumber
        {
            get
            {
                return companyEmployeeNumber;
            }
            set
            {
                companyEmployeeNumber = value;
            }
        }
        /// <summary>
        /// 公司的地址
        /// </summary>
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }
        /// <summary>
        /// 经营范围
        /// </summary>
        public string Distinction
        {
            get
            {
                return distinction;
            }
            set
            {
                distinction = value;
            }
        }
        /// <summary>
        /// 公司的域名地址
        /// </summary>
        public string Internet
        {
            get
            {
                return internet;
            }
            set
            {
                internet = value;
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCord
        {
            get
            {
                return postCord;
            }
            set
            {
                postCord = value;
            }
        }
        /// <summary>
        /// 公司备注
        /// </summary>
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
               remark = value;
            }
        }
        /// <summary>
        /// 单位形象图片
        /// </summary>
        public string CompanyIcon
        {
            get
            {
                return companyIcon;
            }
            set
            {
                companyIcon = value;
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Created
        {
            get
            {
                return created;
            }
            // Replaces the construction-time default, for example with the stored creation time
            // when a record is loaded.
            set
            {
               created = value;
            }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime Updated
        {
            get
            {
                return updated;
            }
            // Like Created, this only stores the value; nothing here refreshes it when other
            // properties change.
            set
            {
               updated=value;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
        /// <summary>
        /// 友情链接网址
        /// </summary>
        public string LinkUrl
        {
            get
            {
                return linkUrl;
            }
            set
            {
                linkUrl = value;
            }
        }
        /// <summary>
        /// 公司信息网址
        /// </summary>
        public string ProvideUrl
        {
            get
            {
                return provideUrl;
            }
            set
            {
                provideUrl = value;
            }
        }
        /// <summary>
        /// 公司产品信息网址
        /// </summary>
        public string ProductUrl
        {
            get
            {
                return productUrl;
            }
            set
            {
                productUrl = value;
            }
        }
        /// <summary>
        /// 公司启用状态，
        /// <para>
        /// "01000000000000000000"：“已启用”，"02000000000000000000"： ”推荐到网站首页”
        /// “03000000000000000000”： “推荐到招聘首页”，其他值，“已禁用”
        /// </para>
        /// </summary>
        public string EnumState
        {
            get
            {
                return enumState;
            }
            set
            {
                enumState = value;
            }
        }
        /// <summary>
        /// 公司启用状态文本，
        /// <para>"01000000000000000000"：“已启用”，"02000000000000000000"： ”推荐到网站首页”
        /// “03000000000000000000”： “推荐到招聘首页”，其他值，“已禁用” </para>
        /// </summary>
        public string AuditText
        {
            get
            {
                // Switches on the EnumState property rather than the field, so any logic later
                // added to that getter also changes this text. The string match is exact and
                // case-sensitive, so a code with padding or different letter case falls through to
                // default.
                switch (EnumState)
                {
                    case "01000000000000000000":
                        // The result is HTML font markup, so pages must write it without encoding;
                        // if encoded, the tags would appear as literal text.
                        return "<font color=green>已启用</font>";

                    // Both recommended states use red markup, while the enabled and default cases
                    // use green.
                    case "02000000000000000000":
                         return "<font color=red>已推荐到网站首页</font>";
                    case "03000000000000000000":
                        return "<font color=red>已推荐到招聘首页</font>";
                    // Catches null, the empty string and every value not listed above, so an
                    // object whose EnumState was never set shows this text.
                    default:
                        return "<font color=green>已禁用</font>";
                }
            }
        }
        #endregion
        #region CompanyContact属性

        /// <summary>
        /// 企业对外联系ID
        /// </summary>
        public string CompanyUserID
        {
            // The identifier of the contact record, kept separate from ID, which holds the company
            // key.
            get
            {
                return companyUserID;
            }
            set
            {
                companyUserID = value;
            }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// 部门信息
        /// </summary>
        public string Department
        {
            get
            {
                return department;
            }
            set
            {
                department = value;
            }
        }
        /// <summary>
        /// 职务
        /// </summary>
        public string Post
        {
            get
            {
                return post;
            }
            set
            {
                post = value;
            }
        }
        /// <summary>
        /// 办公电话
        /// </summary>
        public string CompanyTel
        {
            get
            {
                return companyTel;
            }
            set
            {
                // Office phone and the fields after it are plain strings with no format check;
                // Phone holds the mobile number, separate from CompanyTel.
                companyTel = value;
            }
        }
        /// <summary>
        /// 传真
        /// </summary>
        public string CompanyFax
        {
            get
            {
                return companyFax;
            }
            set
            {
                companyFax = value;
            }
        }
        /// <summary>
        /// E-mail
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }
        /// <summary>
        /// 手机
        /// </summary>
        public string Phone
        {
            get
            {
                return phone;
            }
            set
            {
                phone = value;
            }
        }
        #endregion
    }
}
