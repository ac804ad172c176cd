/*
 * Adds, finds and deletes the extended-info record linked to a company through the inherited
 * Assistant, matching on the CompanyBaseInfoID column. Lookups and deletes count the matches first
 * and return null or false when there are none. When several records match, only the first one
 * listed is used.
 */
using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;
using VelleRix;

namespace VelleRix.CD.Module.CompanyInfo
{/// <summary>
///CompanyExtendInfoHelper实现对数据库的基本增，删，改，等功能
///实现了数据库与实体的映射，表中的字段与类中的属性一一对应。
///经过这个类可以添加删除修改数据库中存在的单位附属信息
/// </summary>
    [Serializable()]
    [Helper("VelleRix.CompanyExtendInfoHelper")]
    public class CompanyExtendInfoHelper : BaseHelper
    {
        /// <summary>
        /// 添加在CompanyExtendInfo,实现表T_CD_CompanyExtendInfo的插入功能
        /// </summary>
        /// <param name="companyExtendInfo"></param>
        public CompanyExtendInfo AddCompanyExtendInfo(CompanyExtendInfo companyExtendInfo)
        {
            // Always assigns a new ID, replacing any value the caller set; timestamps are filled
            // only when left at DateTime.MinValue.
            companyExtendInfo.ID = Helper.CreateNewID();
            if (companyExtendInfo.Created == DateTime.MinValue)
                companyExtendInfo.Created = DateTime.Now;
            if (companyExtendInfo.Updated == DateTime.MinValue)
                companyExtendInfo.Updated = DateTime.Now;
            Assistant.Insert(companyExtendInfo);
            return companyExtendInfo;
        }
        /// <summary>
        /// 得到一条在CompanyExtendInfo,与公司信息标识相关联的记录
        /// </summary>
        /// <param name="companyInfoID"></param>
        /// <returns></returns>
        public CompanyExtendInfo GetCompanyExtendInfo(string companyInfoID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyInfoID);
            if (Assistant.Count<CompanyExtendInfo>(c) > 0)
            {
                // Pages the list to a single row after the count confirms at least one exists, so
                // indexing [0] here cannot run on an empty list.
                List<CompanyExtendInfo> extendInfo = Assistant.List<CompanyExtendInfo>(c, null, 0, 1);
                return extendInfo[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 根据单位信息标识，删除单位附属信息
        /// </summary>
        /// <param name="companyID"></param>
        /// <returns></returns>
        public bool DeleteCompanyExtendInfo(IConnection ic, string companyID)
        {
            Criteria c = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyID);
            if (Assistant.Count<CompanyExtendInfo>(c) > 0)
            {
                List<CompanyExtendInfo> extend = Assistant.List<CompanyExtendInfo>(c, null);
                // Removes only the first matching record, through the caller's connection ic; any
                // further records for the same company stay in place.
                return Assistant.Delete(ic, extend[0]);
            }
            else
                return false;
        }
    }
}
