/*
 * Turns company records into flattened CompanyAllInfo rows, and runs multi-table delete and update
 * work under transactions. Every helper is looked up on each access through a HelperFactory kept
 * in the application state of HttpContext.Current, so the class works only while a request context
 * is present. The readers before the region page over accounts, look up each account's company
 * (and usually its contact), and skip accounts whose lookups return null. The readers inside the
 * region page over companies directly and emit one row per company. DeleteCompanyInfo and
 * UpdateCompanyInfo open their own connections, mark them transactional, and report failure as
 * false instead of throwing.
 */
using System;
using System.Web;
using System.Collections.Generic;
using VelleRix.Utils;
using Thinkment.Data;

namespace VelleRix.CD.Module.CompanyInfo
{
    #region CompanyAllInfoHelper
    [HelperAttribute("VelleRix.CompanyAllInfoHelper")]
    [Serializable()]
    public class CompanyAllInfoHelper : BaseHelper
    {
        /// <summary>
        /// Read afresh on every access. Outside a request it is null, and any helper property below
        /// then fails with a NullReferenceException.
        /// </summary>
        private HttpContext context
        {
            get { return HttpContext.Current; }
        }
        /// <summary>
        /// Fetched from application state under HelperFactory.ApplicationID on each access. If
        /// nothing is stored there, the cast yields null and every helper property below throws
        /// when it calls GetHelper.
        /// </summary>
        protected HelperFactory HelperFactory
        {
            get 
            {
                return (HelperFactory)context.Application[HelperFactory.ApplicationID];
            }

        }
       
        /// <summary>
        /// The helper properties are not cached in fields. Each use asks the factory again, so this
        /// class uses whatever instance the factory hands out at that moment.
        /// </summary>
        protected AccountHelper AccountHelper
        {
            get { return HelperFactory.GetHelper<AccountHelper>(); }
        }
        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyBaseInfoHelper>(); }
        }
        protected CompanyContactHelper CompanyContactHelper
        {
            get { return HelperFactory.GetHelper<CompanyContactHelper>(); }
        }
        private CompanyExtendInfoHelper CompanyExtendInfoHelper
        {
            get { return HelperFactory.GetHelper<CompanyExtendInfoHelper>(); }
        }
        private CompanyIndustryHelper CompanyIndustryHelper
        {
            get { return HelperFactory.GetHelper<CompanyIndustryHelper>(); }
        }
        /// <summary>
        /// Pages over accounts, then builds one row for each account that has both a base info
        /// record (found by account ID) and a contact (found by base info ID); other accounts are
        /// dropped silently. Paging counts accounts, not rows: with count 10 and two accounts
        /// lacking a contact, the list holds 8 rows. An empty loginName selects the unfiltered
        /// account query; null is not equal to the empty string, so it goes to the filtered
        /// overload.
        /// </summary>
        public List<CompanyAllInfo> GetCompanyInfo(string loginName, int from, int count, string orderKey, bool up)
        {
            List<Account> accountList = new List<Account>();
            if (loginName != "")
            {
                accountList = AccountHelper.GetAccountByCompanyState(loginName, from, count, orderKey, up, 1);
            }
            else
            {
                accountList = AccountHelper.GetAccountByCompanyState(from, count, orderKey, up, 1);
            }
            CompanyBaseInfo info = null;
            CompanyContact contact = null;
            List<CompanyAllInfo> infoList = new List<CompanyAllInfo>();
            // A null account list gives an empty result, never null, so callers can iterate
            // without a null check.
            if (accountList != null)
            {
                foreach (Account account in accountList)
                {
                    info = CompanyBaseInfoHelper.GetCompany(account.ID);
                    if (info != null)
                    {
                        contact = CompanyContactHelper.GetContact(info.ID);
                        if (contact != null)
                        {
                            // Name comes from the contact, while AccountID, LoginName, Created and
                            // Updated come from the account. The timestamps here are therefore the
                            // account's, not the company's.
                            CompanyAllInfo allInfo = new CompanyAllInfo();
                            allInfo.AccountID = account.ID;
                            allInfo.CompanyName = info.CompanyName;
                            allInfo.Name = contact.Name;
                            allInfo.LoginName = account.LoginName;
                            allInfo.Created = account.Created;
                            allInfo.Updated = account.Updated;
                            allInfo.State = info.State;
                            allInfo.EnumState = info.EnumState;
                            allInfo.ID = info.ID;
                            allInfo.Address = info.Address;
                            allInfo.Remark = info.Remark;
                            allInfo.CompanyIcon = info.CompanyIcon;
                            infoList.Add(allInfo);
                        }
                    }
                }
            }
            return infoList;
        }
        /// <summary>
        /// Same join as the paged GetCompanyInfo, with two differences. loginName always goes to
        /// the filtered account query, with no empty-string branch. The company is looked up
        /// through GetCompanyByState with the argument "0", so an account whose company that lookup
        /// does not return is skipped.
        /// </summary>
        public List<CompanyAllInfo> GetCompanyInfos(string loginName, int from, int count, string orderKey, bool up)
        {
            List<Account> accountList = AccountHelper.GetAccountByCompanyState(loginName, from, count, orderKey, up, 1);
            CompanyBaseInfo info = null;
            CompanyContact contact = null;
            List<CompanyAllInfo> infoList = new List<CompanyAllInfo>();
            if (accountList != null)
            {
                foreach (Account account in accountList)
                {
                    info = CompanyBaseInfoHelper.GetCompanyByState(account.ID,"0");
                    if (info != null)
                    {
                        contact = CompanyContactHelper.GetContact(info.ID);
                        if (contact != null)
                        {
                            CompanyAllInfo allInfo = new CompanyAllInfo();
                            allInfo.AccountID = account.ID;
                            allInfo.CompanyName = info.CompanyName;
                            allInfo.Name = contact.Name;
                            allInfo.LoginName = account.LoginName;
                            allInfo.Created = account.Created;
                            allInfo.Updated = account.Updated;
                            allInfo.State = info.State;
                            allInfo.EnumState = info.EnumState;
                            allInfo.ID = info.ID;
                            allInfo.Address = info.Address;
                            allInfo.Remark = info.Remark;
                            allInfo.CompanyIcon = info.CompanyIcon;
                            infoList.Add(allInfo);
                        }
                    }
                }
            }
            return infoList;

        }
        /// <summary>
        /// Adds searcherName to the company lookup. Everything else matches the overload above,
        /// including skipping accounts with no matching company or no contact.
        /// </summary>
        public List<CompanyAllInfo> GetCompanyInfos(string loginName, int from, int count, string orderKey, bool up,string searcherName)
        {
            List<Account> accountList = AccountHelper.GetAccountByCompanyState(loginName, from, count, orderKey, up, 1);
            CompanyBaseInfo info = null;
            CompanyContact contact = null;
            List<CompanyAllInfo> infoList = new List<CompanyAllInfo>();
            if (accountList != null)
            {
                foreach (Account account in accountList)
                {
                    info = CompanyBaseInfoHelper.GetCompanyByState(account.ID, "0",searcherName);
                    if (info != null)
                    {
                        contact = CompanyContactHelper.GetContact(info.ID);
                        if (contact != null)
                        {
                            CompanyAllInfo allInfo = new CompanyAllInfo();
                            allInfo.AccountID = account.ID;
                            allInfo.CompanyName = info.CompanyName;
                            allInfo.Name = contact.Name;
                            allInfo.LoginName = account.LoginName;
                            allInfo.Created = account.Created;
                            allInfo.Updated = account.Updated;
                            allInfo.State = info.State;
                            allInfo.EnumState = info.EnumState;
                            allInfo.ID = info.ID;
                            allInfo.Address = info.Address;
                            allInfo.Remark = info.Remark;
                            allInfo.CompanyIcon = info.CompanyIcon;
                            infoList.Add(allInfo);
                        }
                    }
                }
            }
            return infoList;

        }
        /// <summary>
        /// Looks up a single company by its own ID and returns a list of zero or one rows; it is
        /// empty when either the company or its contact is missing. AccountID, Created and Updated
        /// come from the company record, and LoginName stays unset because no account is loaded.
        /// </summary>
        public List<CompanyAllInfo> GetCompanyInfo(string companyID)
        {
            CompanyContact contact = null;
            List<CompanyAllInfo> infolist = new List<CompanyAllInfo>();
            // The new instance is replaced by the lookup result on the next line, so the null
            // check below sees whatever GetCompanyInfo returned.
            CompanyBaseInfo info = new CompanyBaseInfo();
            info = CompanyBaseInfoHelper.GetCompanyInfo(companyID);
            if (info != null)
            {
                contact = CompanyContactHelper.GetContact(info.ID);
                if (contact != null)
                {
                    CompanyAllInfo allInfo = new CompanyAllInfo();
                    allInfo.AccountID = info.AccountID;
                    allInfo.CompanyName = info.CompanyName;
                    allInfo.Name = contact.Name;
                    allInfo.Created = info.Created;
                    allInfo.Updated = info.Updated;
                    allInfo.State = info.State;
                    allInfo.EnumState = info.EnumState;
                    allInfo.ID = info.ID;
                    allInfo.Address = info.Address;
                    allInfo.Remark = info.Remark;
                    allInfo.CompanyIcon = info.CompanyIcon;
                    infolist.Add(allInfo);
                }

            }
            return infolist;
        }

        /// <summary>
        /// Removes an account and its company data across two databases, each with its own
        /// transactional connection. The base info delete returns the base info ID, and the contact
        /// and extend info deletes key on it, so those three calls must stay in this order. True
        /// means both commits ran; false means an exception was caught and both connections were
        /// rolled back.
        /// </summary>
        public bool DeleteCompanyInfo(string accountID)
        {
            Dictionary<string, IDatabase> dbs = base.Assistant.GetDatabases();
            // The dictionary lookups and connection creation sit outside the try. A missing
            // database key or a failing CreateConnection therefore throws to the caller instead of
            // returning false.
            IDatabase companyInfoDB = dbs["VelleRix.CD.Module.CompanyInfo"];
            IConnection cmpInfoConnection = companyInfoDB.DbDriver.CreateConnection(companyInfoDB.ConnectionString);
            IDatabase accountDB = dbs["VelleRix.CD"];
            IConnection accountConnection = accountDB.DbDriver.CreateConnection(accountDB.ConnectionString);
            try
            {
                // Both connections are marked transactional before any delete, so every delete
                // below runs inside a transaction that the catch block can roll back.
                accountConnection.IsTransaction = true;
                cmpInfoConnection.IsTransaction = true;
                AccountHelper.DeleteAccount(accountConnection, accountID);
                string baseInfoID = CompanyBaseInfoHelper.DeleteCompanyBaseInfo(cmpInfoConnection, accountID);
                CompanyContactHelper.DeleteCompanyContact(cmpInfoConnection, baseInfoID);
                
                CompanyExtendInfoHelper.DeleteCompanyExtendInfo(cmpInfoConnection, baseInfoID);
                // The two commits run one after another on their own connections, company info
                // first.
                cmpInfoConnection.Commit();
                accountConnection.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // The exception is swallowed and callers only see false. Rollback runs on both
                // connections whichever step failed.
                cmpInfoConnection.Rollback();
                accountConnection.Rollback();
                return false;

            }
            finally
            {

                // Runs on success and failure alike, after the commit or rollback, so neither
                // connection outlives the call.
                cmpInfoConnection.Dispose();
                accountConnection.Dispose();
            }
            
        }
        /// <summary>
        /// Writes base info, extend info, contact and the industry set in one transaction on the
        /// company info database. Each Update names its columns, so only those columns are written
        /// and any other property of the passed objects is ignored. Returns true after commit; any
        /// exception, including one from a null argument, rolls back and returns false.
        /// </summary>
        public bool UpdateCompanyInfo(CompanyBaseInfo companyBaseInfo, CompanyContact companyContact, CompanyExtendInfo companyExtendInfo,List<CompanyIndustry> companyIndustryList)
        {
            Dictionary<string, IDatabase> dbs = base.Assistant.GetDatabases();
            IDatabase companyInfoDB = dbs["VelleRix.CD.Module.CompanyInfo"];
            IConnection cmpInfoConnection = companyInfoDB.DbDriver.CreateConnection(companyInfoDB.ConnectionString);
            try
            {
                cmpInfoConnection.IsTransaction = true;
                // DateTime.Now is local server time. Base info, extend info and contact each read
                // the clock separately, so their Updated values can differ slightly.
                companyBaseInfo.Updated = System.DateTime.Now;
                // Column names are plain strings and must match the mapped names exactly. A
                // property left out of this list is not written even if its value changed.
                base.Assistant.Update(cmpInfoConnection, companyBaseInfo, new string[]{
               "CompanyName",
               "CompanyFound",
               "CompanyLicenceCard",
               "CompanyRegisterBankroll",
               "CompanyCorporation",
               "ISO",
               "CompanyEmployeeNumber",
               "Address",
               "Distinction",
               "Internet",
               "PostCord",
               "Remark",
               "CompanyIcon",
               "Updated",
               "IndustryID",
               "IndustryText"}, null);


                companyExtendInfo.Updated = System.DateTime.Now;
                // Extend info goes through the same connection, so it commits or rolls back
                // together with the base info.
                base.Assistant.Update(cmpInfoConnection, companyExtendInfo, new string[]{
               "Type",
               "Pattem",
               "Product",
               "MostlySite",
              "Updated",}, null);

                companyContact.Updated = System.DateTime.Now;
                base.Assistant.Update(cmpInfoConnection, companyContact, new string[]{
               "Name",
               "Sex",
               "Department",
               "Post",
               "CompanyTel",
               "CompanyFax",
               "Email",
               "Phone"}, null);
                // Industry rows are replaced as a set: the old rows are removed by base info ID on
                // this connection, inside its transaction, then each entry is inserted. An empty
                // list leaves the company with no industry rows. A null list throws inside the try,
                // which leads to rollback and false.
                base.Assistant.DeleteList<CompanyIndustry>(cmpInfoConnection, new Criteria(CriteriaType.Equal, "CompanyBaseInfoID", companyBaseInfo.ID));
                // Entries are inserted exactly as given. Nothing here sets their
                // CompanyBaseInfoID, so the caller must, or the delete above will not find these
                // rows on the next update.
                foreach (CompanyIndustry compindus in companyIndustryList)
                {
                    base.Assistant.Insert(cmpInfoConnection, compindus, null);
                }
               
                 // Commit is reached only if every update, the delete and every insert succeeded.
                 cmpInfoConnection.Commit();

                return true;
            }
            catch (Exception ex)
            {
                
                // Undoes all writes made on this connection, including the industry delete, and
                // the exception is not rethrown.
                cmpInfoConnection.Rollback();
                return false;

            }
            finally
            {

                // Disposal runs after the commit or rollback on every path.
                cmpInfoConnection.Dispose();
            }



        }
        /// <summary>
        /// Filters companies by enumState through GetCompany(account.ID, enumState) and skips
        /// accounts with no match. No contact is read, so Name stays unset; Remark and CompanyIcon
        /// are not copied either.
        /// </summary>
        public List<CompanyAllInfo> GetCompanyInfo(string loginName, int from, int count, string orderKey,string enumState, bool up)
        {
            List<Account> accountList = AccountHelper.GetAccountByCompanyState(loginName, from, count, orderKey, up, 1);
            CompanyBaseInfo info = null;
            CompanyContact contact = null;
            List<CompanyAllInfo> infoList = new List<CompanyAllInfo>();
            if (accountList != null)
            {
                foreach (Account account in accountList)
                {
                    info = CompanyBaseInfoHelper.GetCompany(account.ID,enumState);
                    if (info != null)
                    {
                            CompanyAllInfo allInfo = new CompanyAllInfo();
                            allInfo.AccountID = account.ID;
                            allInfo.CompanyName = info.CompanyName;
                            allInfo.LoginName = account.LoginName;
                            allInfo.Created = account.Created;
                            allInfo.Updated = account.Updated;
                            allInfo.State = info.State;
                            allInfo.EnumState = info.EnumState;
                            allInfo.ID = info.ID;
                            allInfo.Address = info.Address;
                            infoList.Add(allInfo);
                    }
                }
            }
            return infoList;

        }
         /// <summary>
         /// Works like the overload above, with industryID also passed to the company lookup. Rows
         /// still carry no contact name, remark or icon.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfo(string loginName, int from, int count, string orderKey,string enumState, bool up,string industryID)
        {
            List<Account> accountList = AccountHelper.GetAccountByCompanyState(loginName, from, count, orderKey, up, 1);
            CompanyBaseInfo info = null;
            CompanyContact contact = null;
            List<CompanyAllInfo> infoList = new List<CompanyAllInfo>();
            if (accountList != null)
            {
                foreach (Account account in accountList)
                {
                    info = CompanyBaseInfoHelper.GetCompany(account.ID, enumState, industryID);
                    if (info != null)
                     {
                         CompanyAllInfo allInfo = new CompanyAllInfo();
                         allInfo.AccountID = account.ID;
                         allInfo.CompanyName = info.CompanyName;
                         allInfo.LoginName = account.LoginName;
                         allInfo.Created = account.Created;
                         allInfo.Updated = account.Updated;
                         allInfo.State = info.State;
                         allInfo.EnumState = info.EnumState;
                         allInfo.ID = info.ID;
                         allInfo.Address = info.Address;
                         infoList.Add(allInfo);
                    }
                }
            }
            return infoList;

        }
         #region 前台动态页面
         /// <summary>
         /// The readers in this region page over companies rather than accounts, so count limits
         /// companies, and every company returned yields one row with none skipped. This one passes
         /// the companyIDs list to GetCompanyByIndustry. Rows take AccountID and timestamps from
         /// the company record; Name and LoginName are not set.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfos(int from, int count, List<string> companyIDs)
         {
             List<CompanyAllInfo> allInfoList = new List<CompanyAllInfo>();
             List<CompanyBaseInfo> companyList = new List<CompanyBaseInfo>();
             companyList = CompanyBaseInfoHelper.GetCompanyByIndustry(companyIDs, from, count);
             CompanyContact contact = null;
             // A null company list gives an empty result.
             if (companyList != null)
             {
                 foreach (CompanyBaseInfo info in companyList)
                 {
                     contact = CompanyContactHelper.GetContact(info.ID);
                     CompanyAllInfo allInfo = new CompanyAllInfo();
                     allInfo.AccountID = info.AccountID;
                     allInfo.CompanyName = info.CompanyName;
                     allInfo.Created = info.Created;
                     allInfo.Updated = info.Updated;
                     allInfo.State = info.State;
                     allInfo.EnumState = info.EnumState;
                     allInfo.ID = info.ID;
                     allInfo.Remark = info.Remark;
                     allInfo.CompanyIcon = info.CompanyIcon;
                     allInfo.Address = info.Address;
                     allInfoList.Add(allInfo);
                 }
             }
             return allInfoList;
         }
         /// <summary>
         /// Pages companies by the CompanyType string through GetCompanyByIndustry.
         /// GetCompanyInfos(int, int, string) below has the same parameter types but runs a
         /// different query, so the method name alone picks the lookup.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfo(int from, int count, string CompanyType)
         {
             List<CompanyAllInfo> allInfoList = new List<CompanyAllInfo>();
             List<CompanyBaseInfo> companyList = new List<CompanyBaseInfo>();
             companyList = CompanyBaseInfoHelper.GetCompanyByIndustry(CompanyType, from, count);
             CompanyContact contact = null;
             if (companyList != null)
             {
                 foreach (CompanyBaseInfo info in companyList)
                 {
                     CompanyAllInfo allInfo = new CompanyAllInfo();
                     allInfo.AccountID = info.AccountID;
                     allInfo.CompanyName = info.CompanyName;
                     allInfo.Created = info.Created;
                     allInfo.Updated = info.Updated;
                     allInfo.State = info.State;
                     allInfo.EnumState = info.EnumState;
                     allInfo.ID = info.ID;
                     allInfo.Remark = info.Remark;
                     allInfo.CompanyIcon = info.CompanyIcon;
                     allInfo.Address = info.Address;
                     allInfoList.Add(allInfo);
                 }
             }
             return allInfoList;
         }
         /// <summary>
         /// Takes address first but passes it last, after from and count. That selects the (int,
         /// int, string) overload of GetCompanyByIndustry, which is a different one from the
         /// (string, int, int) overload used above.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfos(string address,int from, int count)
         {
             List<CompanyAllInfo> allInfoList = new List<CompanyAllInfo>();
             List<CompanyBaseInfo> companyList = new List<CompanyBaseInfo>();
             companyList = CompanyBaseInfoHelper.GetCompanyByIndustry(from, count,address);
             CompanyContact contact = null;
             if (companyList != null)
             {
                 foreach (CompanyBaseInfo info in companyList)
                 {
                     contact = CompanyContactHelper.GetContact(info.ID);
                     CompanyAllInfo allInfo = new CompanyAllInfo();
                     allInfo.AccountID = info.AccountID;
                     allInfo.CompanyName = info.CompanyName;
                     allInfo.Created = info.Created;
                     allInfo.Updated = info.Updated;
                     allInfo.State = info.State;
                     allInfo.EnumState = info.EnumState;
                     allInfo.ID = info.ID;
                     allInfo.Remark = info.Remark;
                     allInfo.CompanyIcon = info.CompanyIcon;
                     allInfo.Address = info.Address;
                     allInfoList.Add(allInfo);
                 }
             }
             return allInfoList;
         }
         /// <summary>
         /// Narrows the address lookup by industryID through the four-argument overload. Rows are
         /// built the same way as in the other readers of this region.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfos(string address,string industryID,int from, int count)
         {
             List<CompanyAllInfo> allInfoList = new List<CompanyAllInfo>();
             List<CompanyBaseInfo> companyList = new List<CompanyBaseInfo>();
             companyList = CompanyBaseInfoHelper.GetCompanyByIndustry(from, count, address,industryID);
             CompanyContact contact = null;
             if (companyList != null)
             {
                 foreach (CompanyBaseInfo info in companyList)
                 {
                     CompanyAllInfo allInfo = new CompanyAllInfo();
                     allInfo.AccountID = info.AccountID;
                     allInfo.CompanyName = info.CompanyName;
                     allInfo.Created = info.Created;
                     allInfo.Updated = info.Updated;
                     allInfo.State = info.State;
                     allInfo.EnumState = info.EnumState;
                     allInfo.ID = info.ID;
                     allInfo.Remark = info.Remark;
                     allInfo.CompanyIcon = info.CompanyIcon;
                     allInfo.Address = info.Address;
                     allInfoList.Add(allInfo);
                 }
             }
             return allInfoList;
         }
         /// <summary>
         /// Calls GetCompanyByIndustrys, not GetCompanyByIndustry, with industryID. The helper
         /// method's name, not the parameters, chooses this query.
         /// </summary>
         public List<CompanyAllInfo> GetCompanyInfos(int from, int count, string industryID)
         {
             List<CompanyAllInfo> allInfoList = new List<CompanyAllInfo>();
             List<CompanyBaseInfo> companyList = new List<CompanyBaseInfo>();
             companyList = CompanyBaseInfoHelper.GetCompanyByIndustrys(from, count,  industryID);
             CompanyContact contact = null;
             if (companyList != null)
             {
                 foreach (CompanyBaseInfo info in companyList)
                 {
                     CompanyAllInfo allInfo = new CompanyAllInfo();
                     allInfo.AccountID = info.AccountID;
                     allInfo.CompanyName = info.CompanyName;
                     allInfo.Created = info.Created;
                     allInfo.Updated = info.Updated;
                     allInfo.State = info.State;
                     allInfo.EnumState = info.EnumState;
                     allInfo.ID = info.ID;
                     allInfo.Remark = info.Remark;
                     allInfo.CompanyIcon = info.CompanyIcon;
                     allInfo.Address = info.Address;
                     allInfoList.Add(allInfo);
                 }
             }
             return allInfoList;
         }
         #endregion
    }
    #endregion
}
