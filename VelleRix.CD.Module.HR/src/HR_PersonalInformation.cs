/*
 * Holds one resume: personal details, education summary, contact data, languages, job wishes and
 * workflow state, mostly as plain string properties over private fields. A few properties add
 * behaviour. ImageAddress substitutes a default picture path for null or empty input. LinkUrl
 * derives a page file name from ID, and AuditText turns EnumState into a colored HTML label.
 * HRHelper stores and queries these objects: AddResume stamps CreateTime and sets EnumState,
 * UpdateEnumState changes the state, and the list methods sort by CreateTime and filter on
 * AccountID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using Thinkment.Data;

namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// HR 的摘要说明
    /// </summary>
    [Serializable]
    public class HR_PersonalInformation
    {
        #region 属性

        /// <summary>
        /// 个人信息ID
        /// </summary>
        public string ID
        {
            // ID is the key. DeleteResume, GetPerInfo and UpdateEnumState select by it, education
            // and job rows reference it through PersonalInfoID, and LinkUrl is derived from it.
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 账户ID
        /// </summary>
        public string AccountID
        {
            // Ties the resume to its owner. HRHelper filters on it for a person's own list and
            // matches Bridge person IDs against it for a company's list.
            get { return accountID; }
            set { accountID = value; }
        }

        /// <summary>
        /// 第一志愿
        /// </summary>
        public string FirstCandidate
        {
            // FirstCandidate and SecondCandidate hold two preferred choices as text. Nothing here
            // ties them to a recruiting post ID.
            get { return firstCandidate; }
            set { firstCandidate = value; }
        }

        /// <summary>
        /// 第二志愿
        /// </summary>
        public string SecondCandidate
        {
            get { return secondCandidate; }
            set { secondCandidate = value; }
        }

        /// <summary>
        /// 获取或设置 人员姓名
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 获取或设置 人员性别
        /// </summary>
        public string Sex
        {
            get { return sex; }
            set { sex = value; }
        }

        /// <summary>
        /// 获取或设置 出生日期
        /// </summary>
        public DateTime BirthDate
        {
            // BirthDate and Age are stored separately, and nothing here derives one from the
            // other. An unset BirthDate reads DateTime.MinValue and an unset Age reads 0.
            get { return birthDate; }
            set { birthDate = value; }
        }

        /// <summary>
        /// 获取或设置 人员身高
        /// </summary>
        public string Height
        {
            // Height and Weight are strings, so units and number formats are whatever the caller
            // stores.
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// 获取或设置 政治面貌
        /// </summary>
        public string Political
        {
            get { return political; }
            set { political = value; }
        }

        /// <summary>
        /// 获取或设置 国籍
        /// </summary>
        public string National
        {
            get { return national; }
            set { national = value; }
        }

        /// <summary>
        /// 获取或设置 体重
        /// </summary>
        public string Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        /// <summary>
        /// 获取或设置 婚姻状况
        /// </summary>
        public string MaritalStatus
        {
            get { return maritalStatus; }
            set { maritalStatus = value; }
        }

        /// <summary>
        /// 获取或设置 健康状态
        /// </summary>
        public string HealthStatus
        {
            get { return healthStatus; }
            set { healthStatus = value; }
        }

        /// <summary>
        /// 获取或设置 身份证编号
        /// </summary>
        public string IdCard
        {
            // IdCard is kept as plain text without any format or length check.
            get { return idCard; }
            set { idCard = value; }
        }
        /// <summary>
        /// 获取或设置 图片地址
        /// </summary>
        public string ImageAddress
        {
            get { return imageAddress; }
            set
            {
                // null and String.Empty both map to the default path, while whitespace-only text
                // is kept as given. For example, assigning "" stores "/Images/NoImage.gif".
                if (value == null || value == String.Empty)
                {
                    imageAddress = "/Images/NoImage.gif";
                }
                else
                {
                    imageAddress = value;
                }
            }
        }
        /// <summary>
        /// 获取或设置 最近学历学校
        /// </summary>
        public string RecordSchool
        {
            // RecordSchool, School and FirstSchool are separate fields for the latest, graduating
            // and first-degree schools. Each is set on its own and none is copied from another.
            get { return recordSchool; }
            set { recordSchool = value; }
        }

        /// <summary>
        /// 获取或设置 毕业学校
        /// </summary>
        public string School
        {
            get { return school; }
            set { school = value; }
        }

        /// <summary>
        /// 获取或设置 毕业时间
        /// </summary>
        public DateTime GraduationTime
        {
            get { return graduationTime; }
            set { graduationTime = value; }
        }

        /// <summary>
        /// 获取或设置 所学专业
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        /// <summary>
        /// 获取或设置 所学专业时间
        /// </summary>
        public string SubjectTime
        {
            get { return subjectTime; }
            set { subjectTime = value; }
        }

        /// <summary>
        /// 获取或设置 现工种
        /// </summary>
        public string SubjectNow
        {
            get { return subjectNow; }
            set { subjectNow = value; }
        }

        /// <summary>
        /// 获取或设置 计算能力
        /// </summary>
        public string ComputerAbility
        {
            get { return computerAbility; }
            set { computerAbility = value; }
        }

        /// <summary>
        /// 获取或设置 现住址
        /// </summary>
        public string AddressNow
        {
            get { return addressNow; }
            set { addressNow = value; }
        }

        /// <summary>
        /// 获取或设置 最高职称或资格
        /// </summary>
        public string ProfessionalTitle
        {
            get { return professionalTitle; }
            set { professionalTitle = value; }
        }

        /// <summary>
        /// 获取或设置 工作能力
        /// </summary>
        public string Performance
        {
            get { return performance; }
            set { performance = value; }
        }
        /// <summary>
        /// 获取或设置 需来本地区原因
        /// </summary>
        public string JobNeed
        {
            get { return jobNeed; }
            set { jobNeed = value; }
        }

        /// <summary>
        /// 获取或设置 住宿要求
        /// </summary>
        public string Accommodation
        {
            get { return accommodation; }
            set { accommodation = value; }
        }

        /// <summary>
        /// 获取或设置 期望工资
        /// </summary>
        public string Wages
        {
            // Wages is text, so a range such as "3000-5000" is stored as typed. It cannot be
            // compared numerically without parsing.
            get { return wages; }
            set { wages = value; }
        }

        /// <summary>
        /// 获取或设置 个人评价
        /// </summary>
        public string Evaluation
        {
            get { return evaluation; }
            set { evaluation = value; }
        }

        /// <summary>
        /// 获取或设置 出生地
        /// </summary>
        public string Birthplace
        {
            get { return birthplace; }
            set { birthplace = value; }
        }

        /// <summary>
        /// 获取或设置 户口所在地
        /// </summary>
        public string HouseRegister
        {
            get { return houseRegister; }
            set { houseRegister = value; }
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
        /// 获取或设置 联系电话
        /// </summary>
        public string Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }

        /// <summary>
        /// 获取或设置 联系地址
        /// </summary>
        public string LinkAddress
        {
            get { return linkAddress; }
            set { linkAddress = value; }
        }

        /// <summary>
        /// 获取或设置 邮编
        /// </summary>
        public string PostCode
        {
            get { return postCode; }
            set { postCode = value; }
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
        /// 获取或设置 人员住宅电话
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        /// <summary>
        /// 获取或设置 其他联系方式
        /// </summary>
        public string Other
        {
            get { return other; }
            set { other = value; }
        }

        /// <summary>
        /// 获取或设置 推荐人
        /// </summary>
        public string Recommend
        {
            get { return recommend; }
            set { recommend = value; }
        }

        /// <summary>
        /// 获取或设置 创建日期
        /// </summary>
        public DateTime CreateTime
        {
            // HRHelper.AddResume and UpdateResume set this to the current time, and the resume
            // lists sort on it newest first. It therefore reflects the last save rather than the
            // first.
            get { return createTime; }
            set { createTime = value; }
        }

        /// <summary>
        /// 获取或设置 外语能力1
        /// </summary>
        public string LanguageOne
        {
            // LanguageOne pairs with LanguageOneSpeak for its proficiency, and LanguageTwo with
            // LanguageTwoSpeak. Each value in a pair is set independently.
            get { return languageOne; }
            set { languageOne = value; }
        }

        /// <summary>
        /// 获取或设置 外语1熟悉程度
        /// </summary>
        public string LanguageOneSpeak
        {
            get { return languageOneSpeak; }
            set { languageOneSpeak = value; }
        }

        /// <summary>
        /// 获取或设置 外语能力2
        /// </summary>
        public string LanguageTwo
        {
            get { return languageTwo; }
            set { languageTwo = value; }
        }

        /// <summary>
        /// 获取或设置 外语2熟悉程度
        /// </summary>
        public string LanguageTwoSpeak
        {
            get { return languageTwoSpeak; }
            set { languageTwoSpeak = value; }
        }

        /// <summary>
        /// 获取或设置 第一学历学校
        /// </summary>
        public string FirstSchool
        {
            get { return firstSchool; }
            set { firstSchool = value; }
        }

        /// <summary>
        /// 获取或设置 第一学历毕业时间
        /// </summary>
        public string FirstGraduate
        {
            // FirstGraduate is text while FirstGraduateTime is a DateTime. Both exist side by side
            // and are set independently.
            get { return firstGraduate; }
            set { firstGraduate = value; }
        }

        /// <summary>
        /// 获取或设置 第一学历毕业年
        /// </summary>
        public DateTime FirstGraduateTime
        {
            get { return firstGraduateTime; }
            set { firstGraduateTime = value; }
        }

        /// <summary>
        /// 获取或设置 第一学历所学专业
        /// </summary>
        public string FirstSubject
        {
            get { return firstSubject; }
            set { firstSubject = value; }
        }

        /// <summary>
        /// 获取或设置 求职意向
        /// </summary>
        public string JobAim
        {
            get { return jobAim; }
            set { jobAim = value; }
        }

        /// <summary>
        /// 获取或设置 年龄
        /// </summary>
        public int Age
        {
            get { return age; }
            set { age = value; }
        }

        /// <summary>
        /// 获取或设置 从事职业
        /// </summary>
        public string JobKind
        {
            get { return jobKind; }
            set { jobKind = value; }
        }

        /// <summary>
        /// 获取或设置 就职时间
        /// </summary>
        public DateTime OnJobTime
        {
            // OnJobTime is a DateTime while JobExperienceTime is text. The years of experience are
            // not computed from the start date here.
            get { return onJobTime; }
            set { onJobTime = value; }
        }

        /// <summary>
        /// 获取或设置 工作年限
        /// </summary>
        public string JobExperienceTime
        {
            get { return jobExperienceTime; }
            set { jobExperienceTime = value; }
        }
        /// <summary>
        /// 获取或设置 路径名
        /// </summary>
        public string LinkUrl
        {
            get
            {
                // The getter always derives the value from ID and does not read the linkUrl field.
                // A value assigned to LinkUrl is stored but is not what LinkUrl returns.
                return Helper.GUIDToFormatString(ID) + ".html";
            }
            set { linkUrl = value; }
        }
        /// <summary>
        /// 获取或设置 完整的连接地址，包含文件的部分
        /// </summary>
        public string FullUrl
        {
            // FullUrl is only stored and returned here, unlike the computed FullUrl of Bidding,
            // EnterpriseTeam or WonBidding.
            get { return this.fullUrl; }
            set { this.fullUrl = value; }
        }

        /// <summary>
        /// 获取或设置 亮度
        /// </summary>
        public string Luminosity
        {
            get { return luminosity; }
            set { luminosity = value; }
        }

        /// <summary>
        /// 获取或设置 状态
        /// </summary>
        public string EnumState
        {
            // HRHelper writes "1" on creation and "0", "1" or "2" through UpdateEnumState.
            // AuditText maps these values to labels.
            get { return enumState; }
            set { enumState = value; }
        }
        /// <summary> 
        ///  选择要求
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }


        /// <summary>
        /// 获取或设置 审核状态
        /// </summary>
        public string AuditText
        {
            get
            {
                // A switch on a null string matches no case, so a missing or unknown state falls
                // through to the empty string. For example, "2" gives the red recommended label
                // and "5" gives "".
                switch (EnumState)
                {
                    case "1":
                        // Returns HTML font markup, not plain text. HTML-encoding the result would
                        // display the tags as literal text.
                        return "<font color=green>已启用</font>";
                    case "2":
                        return "<font color=red>推荐</font>";
                    case "0":
                        return "<font color=gray>已禁用</font>";
                }
                return "";
            }
        }

        /// <summary>
        /// 获取或设置 应聘人员姓名
        /// </summary>
        public string ResumeName
        {
            // ResumeName is separate from Name, and each is set on its own.
            get { return resumeName; }
            set { resumeName = value; }
        }

        /// <summary>
        /// With Serializable, runtime serialization writes and restores these private fields. This
        /// includes linkUrl, even though LinkUrl's getter does not read it.
        /// </summary>
        private string id;
        private string accountID;
        private string firstCandidate;
        private string secondCandidate;
        private string name;
        private string sex;
        private DateTime birthDate;
        private string height;
        private string political;
        private string national;
        private string weight;
        private string maritalStatus;
        private string healthStatus;
        private string idCard;
        /// <summary>
        /// The field starts at the default picture path, so a resume whose ImageAddress is never
        /// assigned still reads that path.
        /// </summary>
        private string imageAddress = "/Images/NoImage.gif";
        private string recordSchool;
        private string school;
        private DateTime graduationTime;
        private string subject;
        private string subjectTime;
        private string subjectNow;
        private string professionalTitle;
        private string computerAbility;
        private string performance;
        private string jobNeed;
        private string accommodation;
        private string wages;
        private string evaluation;
        private string addressNow;
        private string birthplace;
        private string houseRegister;
        private string email;
        private string telephone;
        private string linkAddress;
        private string postCode;
        private string mobilePhone;
        private string phone;
        private string other;
        private string recommend;
        /// <summary>
        /// createTime has no initializer, unlike Contribute. An object that was built but never
        /// passed through AddResume or UpdateResume reads DateTime.MinValue.
        /// </summary>
        private DateTime createTime;
        private string languageOne;
        private string languageOneSpeak;
        private string languageTwo;
        private string languageTwoSpeak;
        private string firstSchool;
        private string firstGraduate;
        private DateTime firstGraduateTime;
        private string firstSubject;
        private string jobAim;
        private int age;
        private string jobKind;
        private DateTime onJobTime;
        private string jobExperienceTime;
        private string linkUrl;
        private string luminosity;
        /// <summary>
        /// enumState starts null, so AuditText returns "" until a state is assigned.
        /// </summary>
        private string enumState;
        private string type;
        private string resumeName;
        /// <summary>
        /// fullUrl starts null, so FullUrl reads null until something assigns it.
        /// </summary>
        private string fullUrl;
        #endregion
    }
}
