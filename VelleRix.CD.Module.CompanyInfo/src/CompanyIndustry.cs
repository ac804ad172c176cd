/*
 * Holds one link between a company base info record and an industry as plain string properties,
 * with no validation. UpdateCompanyInfo deletes these rows by CompanyBaseInfoID and inserts new
 * ones as given, so callers must fill CompanyBaseInfoID themselves.
 */
using System;

namespace VelleRix.CD.Module.CompanyInfo
{
    #region CompanyIndustry 公司经营范围与行业对照实体类
    /// <summary>
    /// 公司经营范围与行业对照实体类。
    /// </summary>
    [Serializable()]
    public class CompanyIndustry
    {
        private string id;
        private string industryID;
        private string companyBaseInfoID;
        private string industryText;
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string IndustryID
        {
            get { return industryID; }
            set { industryID = value; }
        }
        public string CompanyBaseInfoID
        {
            get { return companyBaseInfoID; }
            set { companyBaseInfoID = value; }
        }
        public string IndustryText
        {
            get { return industryText; }
            set { industryText = value; }
        }

    }
    #endregion
}
