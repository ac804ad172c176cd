/*
 * Reads and writes CompanyIndustry rows, each pairing a company (CompanyBaseInfoID) with an
 * industry (IndustryID), through the Assistant inherited from BaseHelper. Most lookups build a
 * Criteria, count the matching rows first, and list them only when the count is above zero. Some
 * return null and others return an empty list when nothing matches. The multi-industry methods OR
 * the given industry IDs together, fetch the matching rows and keep each company ID once.
 * GetCompanyCounts then checks each company through CompanyBaseInfoHelper, which comes from the
 * HelperFactory held in application state.
 */
using System;
using System.Collections.Generic;
using System.Web;

using VelleRix.Utils;
using Thinkment.Data;

namespace VelleRix.CD.Module.CompanyInfo
{
    /// <summary>
    /// 企业行业操作类
    /// </summary>
    [Serializable]
    [Helper("VelleRix.CompanyIndustryHelper")]
    public class CompanyIndustryHelper : BaseHelper
    {
        /// <summary>
        /// HttpContext.Current is read once, when the helper is constructed. If that happens
        /// outside a request the field is null, and any later HelperFactory access throws.
        /// </summary>
        private HttpContext context = HttpContext.Current;

        protected HelperFactory HelperFactory
        {
            get
            {
                // The factory is looked up in application state under HelperFactory.ApplicationID.
                // If nothing is stored there, the cast yields null and the next GetHelper call
                // throws.
                return (HelperFactory)context.Application[HelperFactory.ApplicationID];
            }
        }
        private CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                return HelperFactory.GetHelper<CompanyBaseInfoHelper>();
            }
        }
        /// <summary>
        /// 添加企业行业
        /// </summary>
        /// <param name="companyIndustry">企业行业参数</param>
        /// <returns></returns>
        public CompanyIndustry AddCompanyIndustry( CompanyIndustry companyIndustry )
        {
            // Any ID the caller set is replaced with a fresh one. The same object, now carrying
            // the new ID, is what gets returned.
            companyIndustry.ID = Helper.CreateNewID();
            this.Assistant.Insert( companyIndustry );
            return companyIndustry;
        }
        /// <summary>
        /// 获取所有企业行业
        /// </summary>
        /// <returns>获取所有行业</returns>
        public List<CompanyIndustry> GetAllCompanyIndustry()
        {
            // A CriteriaType.None criteria with no terms acts as "no filter", so every row is
            // listed. No ordering is requested.
            Criteria criteria = new Criteria( CriteriaType.None );
            return this.Assistant.List<CompanyIndustry>( criteria, null );
        }

        /// <summary>
        /// 获取指定公司的所属行业
        /// </summary>
        /// <param name="companyID">公司Id</param>
        /// <returns>指定公司的所属行业</returns>
        public List<CompanyIndustry> GetCompanyIndustry( string companyID )
        {
            Criteria criteria = new Criteria( CriteriaType.Equal, "CompanyBaseInfoID", companyID );
            // Counting before listing costs two queries. When there are no rows the method returns
            // null, so callers must check for null before iterating.
            if ( this.Assistant.Count<CompanyIndustry>( criteria ) > 0 )
            {
                return this.Assistant.List<CompanyIndustry>( criteria, null );
            }
            else
                return null;
        }

        /// <summary>
        ///  获取指定公司的所属行业ID
        /// </summary>
        /// <param name="companyID">公司Id</param>
        /// <returns>指定公司的所属行业</returns>
        public List<string> GetIndustryID( string companyID )
        {
            Criteria criteria = new Criteria( CriteriaType.Equal, "CompanyBaseInfoID", companyID );
            List<string> listID = new List<string>();
            // Unlike GetCompanyIndustry, this method returns an empty list rather than null when
            // the company has no industries.
            if ( this.Assistant.Count<CompanyIndustry>( criteria ) > 0 )
            {
                List<CompanyIndustry> companyIndustry = this.Assistant.List<CompanyIndustry>( criteria, null );
                foreach ( CompanyIndustry c in companyIndustry )
                {
                    listID.Add( c.IndustryID );
                }
            }
            return listID;
        }

        /// <summary>
        /// 根据行业ID列表得到企业数量
        /// </summary>
        /// <param name="listString">行业ID列表</param>
        /// <returns>企业数量</returns>
        public int GetCompanyCount( List<string> listString )
        {
            int count = 0;
            List<string> listCompanyBaseInfoID = new List<string>();
            Criteria criTableOr = new Criteria( CriteriaType.None );
            Criteria criCom = new Criteria( CriteriaType.None );

            // One criCom instance receives an OR term per ID and is added to criTableOr.Criterias
            // on every pass. For ["a","b"], criCom ends up as IndustryID = a OR IndustryID = b. A
            // null listString throws at the foreach.
            foreach ( string industryID in listString )
            {
                criCom.Mode = CriteriaMode.Or;
                criCom.AddOr( CriteriaType.Equal, "IndustryID", industryID );
                criTableOr.Criterias.Add( criCom );
            }

            // With an empty list no query is sent and the count stays 0.
            if ( listString.Count > 0 && this.Assistant.Count<CompanyIndustry>( criTableOr ) > 0 )
            {
                List<CompanyIndustry> listCompanyIndustry = this.Assistant.List<CompanyIndustry>( criTableOr, null );
                if ( listCompanyIndustry != null )
                {
                    // A company linked to several of the requested industries is kept only once,
                    // using List.Contains, which grows quadratically with the number of rows. For
                    // rows (c1,a), (c1,b) and (c2,a), the list becomes [c1, c2] and the count is
                    // 2.
                    foreach ( CompanyIndustry ci in listCompanyIndustry )
                    {
                        if ( listCompanyBaseInfoID != null )
                        {
                            if ( listCompanyBaseInfoID.Contains( ci.CompanyBaseInfoID ) )
                            {
                                continue;
                            }
                            else
                                listCompanyBaseInfoID.Add( ci.CompanyBaseInfoID );
                        }
                        else
                            listCompanyBaseInfoID.Add( ci.CompanyBaseInfoID );
                    }
                }
            }
            if ( listCompanyBaseInfoID != null )
            {
                count = listCompanyBaseInfoID.Count;
            }
            return count;
        }

        /// <summary>
        /// 根据行业ID列表获得公司信息
        /// </summary>
        /// <param name="listString">行业ID列表</param>
        /// <returns>企业ID</returns>
        public List<string> GetCompanyIDList( List<string> listString)
        {
            // The result is the distinct company IDs in the order their rows came back. It is
            // empty when nothing matches or when listString is empty.
            List<string> list = new List<string>();
            Criteria criTableOr = new Criteria( CriteriaType.None );
            Criteria criCom = new Criteria( CriteriaType.None );

            // This builds the same OR criteria as GetCompanyCount, with criCom shared across
            // passes.
            foreach ( string industryID in listString )
            {
                criCom.Mode = CriteriaMode.Or;
                criCom.AddOr( CriteriaType.Equal, "IndustryID", industryID );
                criTableOr.Criterias.Add( criCom );
            }

            if ( listString.Count > 0 && this.Assistant.Count<CompanyIndustry>( criTableOr ) > 0 )
            {
                List<CompanyIndustry> listCompanyIndustry = this.Assistant.List<CompanyIndustry>( criTableOr, null );
                if ( listCompanyIndustry != null )
                {
                    // Companies are deduplicated as in GetCompanyCount, so a company tagged with
                    // two of the requested industries appears once.
                    foreach ( CompanyIndustry ci in listCompanyIndustry )
                    {
                        if ( list != null )
                        {
                            if ( list.Contains( ci.CompanyBaseInfoID ) )
                            {
                                continue;
                            }
                            else
                                list.Add( ci.CompanyBaseInfoID );
                        }
                        else
                            list.Add( ci.CompanyBaseInfoID );
                    }
                }
            }

            if ( list != null )
            {
                return list;
            }
            return null;
        }

        /// <summary>
        /// 根据行业ID列表得到企业数量
        /// </summary>
        /// <param name="listString">行业ID列表</param>
        /// <returns>企业数量</returns>
        public int GetCompanyCounts(List<string> listString)
        {
            // The distinct companies are collected exactly as in GetCompanyCount. A company is
            // then counted only when CompanyBaseInfoHelper.GetCompanyCount returns more than zero
            // for it, which adds one extra call per distinct company.
            int count = 0;
            List<string> listCompanyBaseInfoID = new List<string>();
            Criteria criTableOr = new Criteria(CriteriaType.None);
            Criteria criCom = new Criteria(CriteriaType.None);

            foreach (string industryID in listString)
            {
                criCom.Mode = CriteriaMode.Or;
                criCom.AddOr(CriteriaType.Equal, "IndustryID", industryID);
                criTableOr.Criterias.Add(criCom);
            }

            if (listString.Count > 0 && this.Assistant.Count<CompanyIndustry>(criTableOr) > 0)
            {
                List<CompanyIndustry> listCompanyIndustry = this.Assistant.List<CompanyIndustry>(criTableOr, null);
                if (listCompanyIndustry != null)
                {
                    foreach (CompanyIndustry ci in listCompanyIndustry)
                    {
                        if (listCompanyBaseInfoID != null)
                        {
                            if (listCompanyBaseInfoID.Contains(ci.CompanyBaseInfoID))
                            {
                                continue;
                            }
                            else
                                listCompanyBaseInfoID.Add(ci.CompanyBaseInfoID);
                        }
                        else
                            listCompanyBaseInfoID.Add(ci.CompanyBaseInfoID);
                    }
                }
            }

            if (listCompanyBaseInfoID != null)
            {
                foreach (string cominfoID in listCompanyBaseInfoID)
                {
                    // For [c1, c2], where only c2's check returns a value above zero, the result
                    // is 1.
                    if (CompanyBaseInfoHelper.GetCompanyCount(cominfoID) > 0)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// 根据公司id删除企业行业
        /// </summary>
        /// <param name="companyID"></param>
        public void DeleteIndustry( string companyID )
        {
            // Every industry row for the company is removed. The count check first skips the
            // delete call when there is nothing to remove.
            Criteria cri = new Criteria( CriteriaType.Equal,"CompanyBaseInfoID",companyID);
            if ( this.Assistant.Count<CompanyIndustry>( cri ) > 0 )
            {
                this.Assistant.DeleteList<CompanyIndustry>( cri );
            }
                
        }

        /// <summary>
        /// Returns true when at least one row matches the company and, through a second condition
        /// added alongside it, the industry.
        /// </summary>
        public bool ExistCompany( string companyID,string industryID)
        {
            Criteria criteria = new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyID);
            criteria.Add( CriteriaType.Equal, "IndustryID", industryID);
            if ( this.Assistant.Count<CompanyIndustry>( criteria ) > 0 )
                return true;
            return false;
        }

        /// <summary>
        /// Returns null, not an empty list, when no company carries this industry.
        /// </summary>
        public List<CompanyIndustry> GetCompanyIndustrys( string industryID )
        {
            Criteria criteria = new Criteria(CriteriaType.Equal, "IndustryID", industryID);
            if ( this.Assistant.Count<CompanyIndustry>( criteria ) > 0 )
                return this.Assistant.List<CompanyIndustry>( criteria, null );
            return null;
        }
    }
}
