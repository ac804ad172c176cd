/*
 * Provides the data operations for resumes, their education and job-history rows, and the Bridge
 * rows that link a person to a company and a recruiting post. Every read and write goes through
 * the inherited Assistant using Criteria and Order objects. Other helpers are fetched on each call
 * from the HelperFactory held in HTTP application state, so these methods need a live request
 * context. Companies reach resumes indirectly: AddGetResume records a Bridge row, and
 * GetPersonalInformation and GetResumeNumber (company mode) find the company from an account,
 * collect its Bridge rows and match their person IDs against resume AccountID values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Thinkment.Data;
using VelleRix.CD.Module.CompanyInfo;
using VelleRix.Utils;

    
namespace VelleRix.CD.Module.HR
{
    /// <summary>
    /// HRHelper 的摘要说明
    /// </summary>
    /// <DateCreated>2008/04/08</DateCreated>
    [Helper("VelleRix.HRHelper")]
    [Serializable]
    public class HRHelper : BaseHelper
    {
        #region 获取实例

        /// <summary>
        /// Reads HttpContext.Current on every access. Outside a request it is null, so any helper
        /// lookup that goes through it throws a NullReferenceException.
        /// </summary>
        private HttpContext context
        {
            get
            {
                return HttpContext.Current;
            }
        }

        /// <summary>
        /// 帮助类工厂,用于获取其他的帮助
        /// </summary>
        protected HelperFactory HelperFactory
        {
            get
            {
                // Takes the factory from application state under HelperFactory.ApplicationID, then
                // casts it. The entry must already be stored there before any helper property is
                // used.
                return (HelperFactory)context.Application[HelperFactory.ApplicationID];
            }
        }

        /// <summary>
        /// 单位帮助类
        /// </summary>
        private CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                // Fetched afresh through the factory on every access; no instance is kept in this
                // helper.
                return HelperFactory.GetHelper<CompanyBaseInfoHelper>();
            }
        }

        /// <summary>
        ///  获取招聘帮助
        /// </summary>
        private RecruitingHelper RecruitingHelper
        {
            get
            {
                return HelperFactory.GetHelper<RecruitingHelper>();
            }
        }
        #endregion

        /// <summary>
        /// 获取简历数量
        /// </summary>
        /// <returns></returns>
        public int GetResumeCount()
        {
            // Passes null as the criteria. GetResumeNumber falls back to this count for any type
            // other than 0 or 1.
            return Assistant.Count<HR_PersonalInformation>(null);
        }

        /// <summary>
        /// 获取所有简历
        /// </summary>
        /// <param name="from">从第几条数据开始</param>
        /// <param name="count">获取的数据的条数</param>
        /// <returns>返回简历集合</returns>
        public List<HR_PersonalInformation> GetAllResume(int from, int count)
        {
            // Orders newest first by CreateTime. The from and count arguments are passed through
            // unchanged as the paging window.
            Order[] orders = new Order[] { new Order("CreateTime", OrderMode.Desc) };
            return Assistant.List<HR_PersonalInformation>(null, orders, from, count);
        }

        /// <summary>
        /// 通过ID查结果
        /// </summary>
        /// <param name="ID">简历ID</param>
        /// <returns>返回简历</returns>
        public List<HR_PersonalInformation> GetPerInfo(string ID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "ID", ID);
            // Matches ID exactly but returns a list, so a caller wanting one resume takes the
            // first element. No ordering is applied.
            return Assistant.List<HR_PersonalInformation>(c, null);
        }

        /// <summary>
        /// 获取所有受邀请人员ID
        /// </summary>
        /// <param name="id">企业ID</param>
        /// <returns>返回受邀请人员信息集合</returns>
        public List<Bridge> GetCompanyPersonalID(string id)
        {
            // Counting first skips the list call when nothing matches, and the list then stays
            // empty.
            List<Bridge> HRBridge = new List<Bridge>();
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyInfoID", id);
            if (Assistant.Count<Bridge>(c) > 0)
            {
                HRBridge = Assistant.List<Bridge>(c, null);
            }
            // Both a null result and an empty list come back as null. Callers therefore test for
            // null, not Count, to learn that a company has no linked people.
            if (HRBridge != null)
            {
                if (HRBridge.Count > 0)
                {
                    return HRBridge;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// 添加查看简历记录
        /// </summary>
        /// <param name="accountID">账户ID</param>
        /// <param name="recruitingID">招聘职位ID</param>
        /// <returns>返回查看简历记录信息</returns>
        public Bridge AddGetResume(string accountID, string recruitingID)
        {
            Bridge HRBridge = new Bridge();
            // Each call inserts a new row with a fresh ID and does not look for an existing link.
            // Duplicates are avoided only if ExistGetResume is checked before calling.
            HRBridge.ID = Helper.CreateNewID();
            HRBridge.RecruitingID = recruitingID;
            // The company comes from the recruiting post, not from the caller, so the link always
            // belongs to the company that owns the post.
            string companyID = RecruitingHelper.GetRecruiting(recruitingID).CompanyID;
            HRBridge.CompanyInfoID = companyID;
            HRBridge.CreateTime = DateTime.Now;
            // The account ID goes into the person field, and the company queries below match it
            // against resume AccountID.
            HRBridge.HR_PersonalInformationID = accountID;
            Assistant.Insert(HRBridge);
            return HRBridge;
        }

        /// <summary>
        /// 检查是否已经邀请该职员
        /// </summary>
        /// <param name="accountID">账户ID</param>
        /// <param name="recruitingID">招聘职位ID</param>
        /// <returns>检查结果</returns>
        public bool ExistGetResume(string accountID, string recruitingID)
        {
            string companyID = RecruitingHelper.GetRecruiting(recruitingID).CompanyID;
            // Builds one criteria from company, person and post. The count then reflects a link
            // for exactly the three values AddGetResume writes.
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyInfoID", companyID);
            c.Criterias.Add(new Criteria(CriteriaType.Equal, "HR_PersonalInformationID", accountID));
            c.Criterias.Add(new Criteria(CriteriaType.Equal, "RecruitingID", recruitingID));
            if (Assistant.Count<Bridge>(c) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取简历信息
        /// </summary>
        /// <param name="accountID">账户ID</param>
        /// <param name="from">开始记录</param>
        /// <param name="count">总记录数</param>
        /// <param name="state">查询状态：” 0 = 个人技术服务 1 = 企业管理 “</param>
        /// <returns>简历信息</returns>
        public List<HR_PersonalInformation> GetPersonalInformation
          (string accountID, int from, int count, int state)
        {
            // state 0 lists the resumes owned by accountID. Any other value treats accountID as a
            // company account and lists the people linked to that company through Bridge rows.
            if (state == 0)
            {
                Criteria c = new Criteria(CriteriaType.Equal, "AccountID", accountID);
                // If the account owns no resume, this branch returns null rather than an empty
                // list.
                if (Assistant.Count<HR_PersonalInformation>(c) > 0)
                {
                    Order[] orders = new Order[] { new Order("CreateTime", OrderMode.Desc) };
                    return Assistant.List<HR_PersonalInformation>(c, orders, from, count);
                }
                else
                    return null;
            }
            else
            {
                // GetCompany resolves the company from the account. Its ID is the key stored in
                // Bridge.CompanyInfoID by AddGetResume.
                CompanyBaseInfo c = CompanyBaseInfoHelper.GetCompany(accountID);
                string id = c.ID;
                // Starts as an empty list, so this branch returns an empty list rather than null
                // when there are no bridge rows or no matching resumes.
                List<HR_PersonalInformation> HRPerInfo = new List<HR_PersonalInformation>();
                List<Bridge> HRBridge = GetCompanyPersonalID(id);
                if (HRBridge != null)
                {
                    Criteria c1 = new Criteria(CriteriaType.None);
                    // Adds one AccountID term per bridge row (the person AddGetResume stored),
                    // so rows for a and b give AccountID = a OR AccountID = b. HRBridge is never
                    // empty here because GetCompanyPersonalID returns null instead.
                    foreach (Bridge bri in HRBridge)
                    {
                        c1.Mode = CriteriaMode.Or;
                        c1.AddOr(CriteriaType.Equal, "AccountID", bri.HR_PersonalInformationID);
                    }
                    // Uses the same newest-first order and paging window as the state 0 branch,
                    // applied to the combined OR query.
                    Order[] orders = new Order[] { new Order("CreateTime", OrderMode.Desc) };
                    if (Assistant.Count<HR_PersonalInformation>(c1) > 0)
                    {
                        HRPerInfo = Assistant.List<HR_PersonalInformation>(c1, orders, from, count);
                    }
                }
                if (HRPerInfo != null)
                {
                    return HRPerInfo;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// 获取简历数量
        /// </summary>
        /// <param name="accountID">账户ID</param>
        /// <param name="type">查询类型</param>
        /// <returns>简历数量</returns>
        public int GetResumeNumber(string accountID, int type)
        {
            // type 0 counts the resumes the account owns. type 1 counts the resumes of people
            // linked to the account's company. Any other value returns the count of all resumes.
            if (type == 0)
            {
                Criteria c = new Criteria(CriteriaType.Equal, "AccountID", accountID);
                return Assistant.Count<HR_PersonalInformation>(c);
            }
            if (type == 1)
            {
                CompanyBaseInfo c = CompanyBaseInfoHelper.GetCompany(accountID);
                string id = c.ID;
                List<Bridge> HRBridge = GetCompanyPersonalID(id);
                if (HRBridge != null)
                {
                    Criteria c1 = new Criteria(CriteriaType.None);
                    // Builds the same OR criteria as GetPersonalInformation, so this count matches
                    // the rows that method pages through for the same company.
                    foreach (Bridge bri in HRBridge)
                    {
                        c1.Mode = CriteriaMode.Or;
                        c1.AddOr(CriteriaType.Equal, "AccountID", bri.HR_PersonalInformationID);
                    }
                    return Assistant.Count<HR_PersonalInformation>(c1);
                }
                else
                    return 0;
            }
            return GetResumeCount();
        }

        /// <summary>
        /// 删除简历
        /// </summary>
        /// <param name="id">简历ID</param>
        public void DeleteResume(string id)
        {
            // Deletes by ID alone, with only ID set on a new object. This method issues no delete
            // for the education or job rows that reference the resume through PersonalInfoID.
            HR_PersonalInformation HRPerson = new HR_PersonalInformation();
            HRPerson.ID = id;
            Assistant.Delete(HRPerson);
        }

        /// <summary>
        /// 添加简历
        /// </summary>
        /// <param name="HR">简历信息</param>
        public void AddResume(HR_PersonalInformation HR)
        {
            // A new resume is stamped with the current time and EnumState "1", which AuditText
            // shows as enabled. No ID is created here, unlike AddEducation and AddJob, so the
            // caller must set ID before calling.
            HR.CreateTime = DateTime.Now;
            HR.EnumState = "1";
            Assistant.Insert(HR);
        }

        /// <summary>
        /// 修改简历
        /// </summary>
        /// <param name="HR">简历信息</param>
        public void UpdateResume(HR_PersonalInformation HR, string[] fields)
        {
            // CreateTime is overwritten with the current time before each update. The newest-first
            // lists then reflect the latest edit rather than the first save.
            HR.CreateTime = DateTime.Now;
            Assistant.Update(HR, fields);
        }

        /// <summary>
        /// 修改简历状态
        /// </summary>
        /// <param name="id">简历ID</param>
        /// <param name="state">修改信息</param>
        public void UpdateEnumState(string id, string state)
        {
            HR_PersonalInformation HRPerson = new HR_PersonalInformation();
            HRPerson.ID = id;
            // Only "0", "1" or "2" are copied. Any other value leaves EnumState null on the object
            // that is then written.
            if (state == "0")
            {
                HRPerson.EnumState = "0";
            }
            if (state == "1")
            {
                HRPerson.EnumState = "1";
            }
            if (state == "2")
            {
                HRPerson.EnumState = "2";
            }
            // Names EnumState as the only field to update; every other property of this new object
            // is left unset.
            Assistant.Update(HRPerson, new string[] { "EnumState" });
        }

        /// <summary>
        /// 添加学历
        /// </summary>
        /// <param name="HR">学历信息</param>
        public void AddEducation(HR_Education HR)
        {
            // Any ID on the incoming object is replaced with a new one. PersonalInfoID must
            // already be set so the row belongs to its resume.
            HR.ID = Helper.CreateNewID();
            Assistant.Insert(HR);
        }

        /// <summary>
        /// 删除学历
        /// </summary>
        /// <param name="ID">学历ID</param>
        public void DeleteEducation(string ID)
        {
            HR_Education education = new HR_Education();
            education.ID = ID;
            Assistant.Delete(education);
        }

        /// <summary>
        /// 获取学历
        /// </summary>
        /// <param name="ID">简历ID</param>
        public List<HR_Education> GetEducation(string ID)
        {
            // A resume's education rows come back oldest first by StartTime.
            Order[] orders = new Order[] { new Order("StartTime", OrderMode.Asc) };
            Criteria c = new Criteria(CriteriaType.Equal, "PersonalInfoID", ID);
            return Assistant.List<HR_Education>(c, orders);
        }

        /// <summary>
        /// 添加工作经验
        /// </summary>
        /// <param name="HR">工作经验实体</param>
        public void AddJob(HR_JobExperience HR)
        {
            // As in AddEducation, a fresh ID replaces the incoming one before insertion.
            HR.ID = Helper.CreateNewID();
            Assistant.Insert(HR);
        }

        /// <summary>
        /// 删除工作经验
        /// </summary>
        /// <param name="ID">工作经验ID</param>
        public void DeleteJob(string ID)
        {
            HR_JobExperience job = new HR_JobExperience();
            job.ID = ID;
            Assistant.Delete(job);
        }

        /// <summary>
        /// 获取工作经验
        /// </summary>
        /// <param name="ID">编号</param>
        public List<HR_JobExperience> GetJob(string ID)
        {
            // A resume's job rows are filtered on PersonalInfoID and returned oldest first by
            // JobStartTime.
            Order[] orders = new Order[] { new Order("JobStartTime", OrderMode.Asc) };
            Criteria c = new Criteria(CriteriaType.Equal, "PersonalInfoID", ID);
            return Assistant.List<HR_JobExperience>(c, orders);
        }
    }
}
