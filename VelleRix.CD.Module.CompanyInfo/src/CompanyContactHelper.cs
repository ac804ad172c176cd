/*
 * Gives add, lookup, delete, update and email-uniqueness operations on CompanyContact records
 * through the inherited Assistant data access. Most methods find contacts by the CompanyBaseInfoID
 * column that ties a contact to a company. Lookups and deletes first count the matches and then
 * list them, returning null or false when there are none. Inserts always assign a fresh ID and
 * fill in only the timestamps that are unset.
 */
using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;
using VelleRix;

namespace VelleRix.CD.Module.CompanyInfo
{
    ///<summary>
    ///类CompanyContactHelper实现了对CompanyContact表基本的增，删，改，等方法。
    ///通过方法实现了项目各组件与数据库之间的CompanyContact联系查询。
    ///其中，数据库表CompanyContact与类CompanyContact对应。
    ///方便前台用户调用CompanyContact字段和属性，实现数据库到实体的映射。
    ///映射关系具体参考：CompanyContact
    ///</summary>
    [Serializable()]
    [Helper("VelleRix.CompanyContactHelper")]
    public class CompanyContactHelper : BaseHelper
    {
        /// <summary>
        /// 添加在CompanyContact,实现表的插入功能
        /// </summary>
        /// <param name="companyContact"></param>
        public CompanyContact AddCompanyContact(CompanyContact companyContact)
        {
            // Always overwrites the ID, so any ID the caller set beforehand is discarded, and the
            // returned object carries the new key.
            companyContact.ID = Helper.CreateNewID();
            // DateTime.MinValue is the default for an unset DateTime, so this fills Created and
            // Updated only when the caller left them empty.
            if (companyContact.Created == DateTime.MinValue)
                companyContact.Created = DateTime.Now;
            if (companyContact.Updated == DateTime.MinValue)
                companyContact.Updated = DateTime.Now;
            Assistant.Insert(companyContact);
            return companyContact;
        }
        /// <summary>
        /// 得到一条在CompanyContact,与公司信息标识相关联的记录
        /// </summary>
        /// <param name="companyBaseInfoID"></param>
        /// <returns></returns>
        public CompanyContact GetCompanyContact(string companyBaseInfoID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyBaseInfoID);
            // Counts first and then lists, which costs two queries. The list has no ordering, so
            // if a company has several contacts, which one is returned depends on the store.
            if (Assistant.Count<CompanyContact>(c) > 0)
            {
                List<CompanyContact> companyContact= Assistant.List<CompanyContact>(c, null);
                return companyContact[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 得到一条在CompanyContact,与公司信息标识相关联的记录,并限定数量为1条
        /// </summary>
        /// <param name="companyID"></param>
        /// <returns></returns>
        public CompanyContact GetContact(string companyID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyID);
            if (Assistant.Count<CompanyContact>(c) > 0)
            {
                // Same lookup as GetCompanyContact, but the 0, 1 arguments page the list so at
                // most one row is fetched.
                List<CompanyContact> companyContact = Assistant.List<CompanyContact>(c, null, 0, 1);
                return companyContact[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 根据单位信息标识，删除单位联系信息
        /// </summary>
        /// <param name="companyID"></param>
        /// <returns></returns>
        public bool DeleteCompanyContact(IConnection ic,string companyID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyID);
            if (Assistant.Count<CompanyContact>(c) > 0)
            {
                List<CompanyContact> companyContact = Assistant.List<CompanyContact>(c, null);
                 // Deletes only the first matching contact, using the caller's connection ic; any
                 // other contacts for the same company remain.
                 return Assistant.Delete(ic,companyContact[0]);
            }
            else
                return false;
        }
        /// <summary>
        /// 更新CompanyContact  实现表CompanyContact的更新功能
        /// </summary>
        /// <param name="comCont"></param>
        public void UpdateCompanyContact(CompanyContact comCont)
        {
            // Writes the object as given; Updated is not refreshed here, so callers set it if they
            // need it.
            Assistant.Update(comCont);
        }
        /// <summary>
        /// 根据联系信息标识得到联系人的姓名
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string  GetContactNames(string id)
        {
            // Matches on the contact's own ID, not on the company key, and returns an empty string
            // rather than null when nothing is found.
            Criteria c = new Criteria(CriteriaType.Equal, "ID", id);
            List<CompanyContact> company = Assistant.List<CompanyContact>(c, null);
            if (company.Count > 0)
            {
                return company[0].Name;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 注册邮箱是否可用（未被其他联系信息使用时返回true）
        /// </summary>
        /// <param name="email"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ExistnterEmail(string email,string id)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "Email", email);
            // A null or empty id means a new contact, so any existing contact with this email
            // makes the address unavailable and the method returns false.
            if (id == "" || id == null)
            {
                if (Assistant.Count<CompanyContact>(c) == 0)
                {
                    return true;
                }
            }
            else
            {
                // When editing, the record itself is excluded. For example, contact "A" keeping
                // its own email counts 0 other matches and returns true.
                c.Add(CriteriaType.NotEqual, "ID", id);
                if (Assistant.Count<CompanyContact>(c) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
