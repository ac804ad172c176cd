/*
 * Reads and writes company records (CompanyBaseInfo with its contact, extension and industry
 * rows), mostly through the shared Assistant data layer. Many queries filter on a two-character
 * slice of the EnumState string. The slice starts at UserEnumLibrary.Position for a Business value
 * (Commend or Recruiting), and the update methods rewrite such a slice through
 * StateManagement.StateProcess. Writes that touch both the company database and the account side
 * either run in one company-database transaction and delete the new account by hand on failure, or
 * open two connections and commit them in turn. AccountHelper and CompanyIndustryHelper come from
 * a HelperFactory held in HTTP application state, so those paths need a live request.
 * Single-record lookups return the first match or null, and many list methods return null instead
 * of an empty list when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD.Module.CompanyInfo
{
    /// <summary>
    /// Holds no fields of its own: every collaborator is fetched again on each property read, so
    /// the helper keeps no state between calls.
    /// </summary>
    [Serializable]
    [Helper("VelleRix.CompanyBaseInfoHelper")]
    public class CompanyBaseInfoHelper : BaseHelper
    {
        /// <summary>
        /// Reads HttpContext.Current on every access. Outside an HTTP request that is null, and
        /// each property below that goes through it then throws a NullReferenceException.
        /// </summary>
        private HttpContext context
        {
            get
            {
                return HttpContext.Current;
            }
        }

        /// <summary>
        /// The factory is kept in HTTP application state under HelperFactory.ApplicationID and cast
        /// back here. If nothing is stored under that key, the cast yields null and the GetHelper
        /// calls below fail.
        /// </summary>
        protected HelperFactory HelperFactory
        {
            get
            {
                return (HelperFactory)context.Application[HelperFactory.ApplicationID];
            }
        }

        /// <summary>
        /// Resolved from the factory on each use. Account creation, deletion, role assignment and
        /// role lookups in this class all go through it.
        /// </summary>
        protected AccountHelper AccountHelper
        {
            get
            {
                return HelperFactory.GetHelper<AccountHelper>();
            }
        }

        /// <summary>
        /// Resolved from the factory on each use. It supplies the per-company industry check
        /// (ExistCompany) and the industry link lists (GetCompanyIndustrys) that the industry
        /// queries rely on.
        /// </summary>
        protected CompanyIndustryHelper CompanyIndustryHelper
        {
            get
            {
                return HelperFactory.GetHelper<CompanyIndustryHelper>();
            }
        }

        #region Public Function

        /// <summary>
        /// 添加一个公司
        /// </summary>
        /// <param name="account"></param>
        /// <param name="companyBaseInfo"></param>
        /// <param name="companyExtendInfo"></param>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public bool AddCompanyBaseInfo(Account account, CompanyBaseInfo companyBaseInfo, CompanyExtendInfo companyExtendInfo, CompanyIndustry companyIndustry, CompanyContact companyContact, string roleID)
        {
            //公司数据分散到不同的数据源中
            Dictionary<string, IDatabase> dbs = Assistant.GetDatabases();
            //加载公司所在的数据库
            IDatabase companyDb = dbs["VelleRix.CD.Module.CompanyInfo"];
            //创建公司的数据库连接
            IConnection companyIc = companyDb.DbDriver.CreateConnection(companyDb.ConnectionString);

            // The connection is created before the try, so a failure to open it reaches the caller
            // instead of returning false. Inside the try, the account is added through
            // AccountHelper outside this transaction. The base row is inserted first because the
            // contact, extension and industry rows all copy its new ID into CompanyBaseInfoID.
            try
            {
                // 开启公司事务
                companyIc.IsTransaction = true;

                //交由AccountHelper 添加账户及账户角色
                account = AccountHelper.AddAccount(account);
                // A fresh ID is generated here, replacing any ID already on the passed object.
                // That same ID becomes the parent key for the next three inserts.
                companyBaseInfo.ID = Helper.CreateNewID();
                // Created and Updated each call DateTime.Now separately, so the two values can
                // differ by a few ticks.
                companyBaseInfo.Created = DateTime.Now;
                companyBaseInfo.Updated = DateTime.Now;
                // account is now the object returned by AddAccount, so the company is linked to
                // whatever ID that call left on it.
                companyBaseInfo.AccountID = account.ID;
                //添加公司基本信息
                Assistant.Insert(companyIc, companyBaseInfo);

                // The contact row gets its own new ID and points back to the base row. The
                // extension and industry rows below follow the same pattern.
                companyContact.ID = Helper.CreateNewID();
                companyContact.Created = DateTime.Now;
                companyContact.Updated = DateTime.Now;
                companyContact.CompanyBaseInfoID = companyBaseInfo.ID;
                //添加公司联系信息
                Assistant.Insert(companyIc, companyContact);
                //添加公司扩展信息
                companyExtendInfo.ID = Helper.CreateNewID();
                companyExtendInfo.Created = DateTime.Now;
                companyExtendInfo.Updated = DateTime.Now;
                companyExtendInfo.CompanyBaseInfoID = companyBaseInfo.ID;
                Assistant.Insert(companyIc, companyExtendInfo);
                //添加行业
                companyIndustry.ID = Helper.CreateNewID();
                // Only the ID and the parent link are filled for the industry row; no Created or
                // Updated values are set on it here.
                companyIndustry.CompanyBaseInfoID = companyBaseInfo.ID;
                Assistant.Insert(companyIc, companyIndustry);

                // Role assignment runs after all company inserts but before Commit. A failure here
                // still sends control to the catch block, which removes the account and rolls back
                // the company rows.
                string accountID = account.ID;

                //将角色授予相应的账户          
                AccountHelper.AssignAccountRole( accountID, roleID);

                //提交公司事务
                companyIc.Commit();
                //操作成功
                return true;
            }
            catch (Exception)
            {
                // The account was written outside companyIc, so rolling back the transaction
                // cannot undo it; it is deleted by ID instead. Any error from that delete is
                // swallowed so that the rollback below still runs.
                try
                {
                    //以上过程如果出现失败，则删除添加的帐户。
                    AccountHelper.DeleteAccount(account.ID);
                }
                catch (Exception)
                {
                    //如果删除失败则可能数据不一致
                }
                // Rollback errors are swallowed as well. Whatever went wrong, the caller only sees
                // false and never the exception.
                try
                {
                    //事务回滚
                    companyIc.Rollback();
                }
                catch (Exception)
                {
                    //事务回滚失败
                }
                // Every failure inside the try ends here, including one thrown by AddAccount
                // before any company row was inserted.
                return false;
            }
            finally
            {
                // Runs after both the commit and the failure path, so the connection is released
                // on each return.
                companyIc.Dispose();
            }
        }


        /// <summary>
        /// 通过AccountID查找需要的内容
        /// </summary>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public CompanyBaseInfo GetCompany(string accountID)
        {
            // Looks the company up by its owning account. Count runs first so company[0] is only
            // read when a row exists. List is given no ordering, so if one account has several
            // rows, which one comes back depends on the store.
            Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;

        }

        /// <summary>
        /// Same count-then-fetch pattern as GetCompany, keyed on the company's own ID. Returns null
        /// when no row has that ID.
        /// </summary>
        public CompanyBaseInfo GetCompanyByID(string id)
        {
            Criteria criteria = new Criteria(CriteriaType.Equal, "ID", id);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Finds the account's company only if the two characters of EnumState at the Commend
        /// position are not "00". Adorn SubString with Start and Length makes the test compare that
        /// slice instead of the whole column. The AccountID condition is added to the same
        /// criteria.
        /// </summary>
        public CompanyBaseInfo GetCompanyByState(string accountID,string type)
        {
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Add(CriteriaType.Equal, "AccountID", accountID);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Same shape as GetCompanyByState, but the slice is taken at the Recruiting position. It
        /// returns the account's company only when that company's Recruiting slice is not "00", and
        /// CompanyBaseInfoUsingToRecruiting skips an account when this returns null.
        /// </summary>
        public CompanyBaseInfo GetCompanyByEnumState(string accountID)
        {
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Recruiting];
            criteria.Length = 2;
            criteria.Add(CriteriaType.Equal, "AccountID", accountID);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Adds an optional name filter to GetCompanyByState. A null or empty searcherName leaves
        /// the query unchanged; otherwise CompanyName must contain it, so "tech" becomes the
        /// pattern "%tech%".
        /// </summary>
        public CompanyBaseInfo GetCompanyByState(string accountID, string type,string searcherName)
        {
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Add(CriteriaType.Equal, "AccountID", accountID);
            if (searcherName != null && searcherName.Length > 0)
            {
                criteria.Add(CriteriaType.Like, "CompanyName", "%" + searcherName+"%");
            }
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 删除CompanyBaseInfo
        /// </summary>
        public string DeleteCompanyBaseInfo(IConnection ic, string accountID)
        {
            // The lookup runs without the caller's connection, while the delete goes through ic,
            // so the caller owns that transaction and must commit or roll it back. Only the first
            // matching row is deleted. Its ID is returned, or "" when the account has no company.
            Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            string companyBaseInfoID = "";
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> cbr = Assistant.List<CompanyBaseInfo>(criteria);
                companyBaseInfoID = cbr[0].ID;
                this.Assistant.Delete(ic, cbr[0]);
            }
            return companyBaseInfoID;
        }

        /// <summary>
        /// 审核企业资料
        /// </summary>
        public bool OperCompanyBaseInfo(string accountID, int oper)
        {
            // Account state lives in the VelleRix.CD database and company state in the
            // CompanyInfo database, so two connections with separate transactions are needed.
            Dictionary<string, IDatabase> dbs = Assistant.GetDatabases();
            //加载账号所在的数据库
            IDatabase authDb = dbs["VelleRix.CD"];
            //创建账号的数据库连接
            IConnection authIc = authDb.DbDriver.CreateConnection(authDb.ConnectionString);
            //加载公司所在的数据库
            IDatabase companyDb = dbs["VelleRix.CD.Module.CompanyInfo"];
            //创建公司的数据库连接
            IConnection companyIc = companyDb.DbDriver.CreateConnection(companyDb.ConnectionString);

           
            // Both objects are built empty and given only their key and State. The Update calls
            // below name only the State column, so no other fields are overwritten.
            Account account = new Account();
            CompanyBaseInfo companyBaseInfo = new CompanyBaseInfo();

            try
            {
                authIc.IsTransaction = true;
                // Both connections enter a transaction before any write, so either update can
                // still be rolled back until its own commit.
                companyIc.IsTransaction = true;

                // Maps oper to a pair of states. oper 1 gives company State "0" and account State
                // 0; any other value, such as 0 or 2, gives "1" and 1. Company State is a string,
                // while account State is numeric.
                if (oper == 1)
                {
                    companyBaseInfo.State = "0";
                    account.State = 0;
                }
                else
                {
                    companyBaseInfo.State = "1";
                    account.State = 1;
                }
                account.ID = accountID;
                Assistant.Update(authIc, account, new string[] { "State" } );
                // If the account has no company, GetID returns "" and the company update is issued
                // against that empty ID. GetID is not given either connection.
                companyBaseInfo.ID = GetID(accountID);
                companyBaseInfo.Updated = DateTime.Now;

                Assistant.Update(companyIc, companyBaseInfo, new string[] { "State" } );
                // The company transaction commits first, then the account transaction. An
                // exception from either lands in the catch, which rolls both back and returns
                // false.
                companyIc.Commit();
                authIc.Commit();

                return true;
            }
            catch (Exception)
            {
                //事务回滚
                companyIc.Rollback();
                authIc.Rollback();
                return false;
            }
            finally
            {
                // Both connections are released on every path, in the reverse order of their
                // creation.
                companyIc.Dispose();
                authIc.Dispose();
            }
        }

        
        /// <summary>
        /// ID
        /// </summary>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public string GetID(string accountID)
        {
            // Returns just the company ID for an account, or "" when none exists. Rows are sorted
            // on ID and only one is fetched, so with several rows the one that sorts first by that
            // order wins.
            List<CompanyBaseInfo> company = new List<CompanyBaseInfo>();
            Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            Order[] o = new Order[] { new Order("ID") };

            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                company = Assistant.List<CompanyBaseInfo>(criteria, o, 0, 1, "ID");
                return company[0].ID;
            }
            else
                return "";
        }

        /// <summary>
        /// 修改公司信息
        /// </summary>
        /// <param name="comBase"></param>
        public void UpdateCompanyBaseInfo(CompanyBaseInfo comBase)
        {
            // Unlike the other updates in this class, no column list and no caller connection are
            // passed here.
            Assistant.Update(comBase);
        }

        /// <summary>
        /// 通过companyID查找需要的内容
        /// </summary>
        /// <param name="companyID"></param>
        /// <returns></returns>
        public CompanyBaseInfo GetCompanyInfo(string companyID)
        {
            // Gives the same result as GetCompanyByID, but List is called without begin and count.
            // Every row with that ID is loaded before the first one is returned.
            Criteria criteria = new Criteria(CriteriaType.Equal, "ID", companyID);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null);
                return company[0];
            }
            else
                return null;

        }

        /// <summary>
        /// 操作推荐
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public int CompanyBaseInfoUsingToCommend(List<string> ids,string state)
        {
            // Counts the accounts whose company was found and updated. A null list returns 0, and
            // an account with no company is skipped without being counted.
            int i = 0;
            if (ids != null)
            {
                CompanyBaseInfo cbif = new CompanyBaseInfo();
                foreach (string s in ids)
                {
                    Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", s);
                    if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                    {
                        List<CompanyBaseInfo> cpbi = Assistant.List<CompanyBaseInfo>(criteria);
                        cbif = cpbi[0];
                        // state picks the new value for the Commend slice: "0" gives Disabled, "1"
                        // gives Enabled, and anything else, including null, gives HomeCommend. For
                        // example, three account IDs where one has no company, with state "1",
                        // return 2, and both companies are set to Enabled.
                        if (state == "0")
                        {
                            cbif.EnumState = StateManagement.StateProcess(cbif.EnumState, UserEnumLibrary.Business.Commend, (int)UserEnumLibrary.CompanyBaseInfoType.Disabled);
                        }
                        else if (state == "1")
                        {
                            cbif.EnumState = StateManagement.StateProcess(cbif.EnumState, UserEnumLibrary.Business.Commend, (int)UserEnumLibrary.CompanyBaseInfoType.Enabled);
                        }
                        else
                        {
                            cbif.EnumState = StateManagement.StateProcess(cbif.EnumState, UserEnumLibrary.Business.Commend, (int)UserEnumLibrary.CompanyBaseInfoType.HomeCommend);
                        }
                        // Only EnumState is written, so the other fields loaded with the row stay
                        // as they are in the store.
                        Assistant.Update(cbif, "EnumState");
                        i++;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// 操作招聘
        /// </summary>
        /// <param name="accountID"></param>
        public void CompanyBaseInfoRecruiting(string accountID)
        {
            // Sets the Recruiting flag to 1 without testing the slice at Position[10]. The batch
            // method below tests it for "1" and "2".
            CompanyBaseInfo company = new CompanyBaseInfo();
            
            Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> cbil = Assistant.List<CompanyBaseInfo>(criteria);
                company = cbil[0];
                // StateProcess writes 1 into the Recruiting slice. An account with no company is
                // left alone, and since the method returns nothing the caller is not told.
                company.EnumState = StateManagement.StateProcess(company.EnumState, UserEnumLibrary.Business.Recruiting, 1);
                Assistant.Update(company, "EnumState");
            }
        }


        /// <summary>
        /// 操作招聘
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public int CompanyBaseInfoUsingToRecruiting(List<string> ids, string state)
        {
            // Returns how many accounts were updated. Accounts with no company, accounts turned
            // away by the gate below and unknown state values are not counted.
            int i = 0;
            if (ids != null)
            {
                CompanyBaseInfo company = new CompanyBaseInfo();
                foreach (string s in ids)
                {
                    Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", s);
                    if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                    {
                        List<CompanyBaseInfo> cbil = Assistant.List<CompanyBaseInfo>(criteria);
                        company = cbil[0];
                        // state "0" always writes 0 to the Recruiting slice. "1" and "2" first
                        // call GetCompanyByEnumState, which queries the same account again and
                        // goes on only when its Recruiting slice is not "00"; they then write 1 or
                        // 2. Any other state does nothing. For example, with state "2", an account
                        // whose slice is "00" is skipped and not counted.
                        if (state == "0")
                        {
                            company.EnumState = StateManagement.StateProcess(company.EnumState, UserEnumLibrary.Business.Recruiting, 0);
                            Assistant.Update(company, "EnumState");
                            i++;
                        }
                        else if (state == "1")
                        {
                            // The result is only tested for null. The update itself still goes to
                            // company, the row loaded above.
                            CompanyBaseInfo  cbif = GetCompanyByEnumState(s);
                            if (cbif == null)
                            {
                                continue;
                            }
                            else
                            {
                                company.EnumState = StateManagement.StateProcess(company.EnumState, UserEnumLibrary.Business.Recruiting, 1);
                                Assistant.Update(company, "EnumState");
                                i++;
                            }
                        }
                        else
                        {
                            if (state == "2")
                            {
                                CompanyBaseInfo  cbif = GetCompanyByEnumState(s);
                                if (cbif == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    company.EnumState = StateManagement.StateProcess(company.EnumState, UserEnumLibrary.Business.Recruiting, 2);
                                    Assistant.Update(company, "EnumState");
                                    i++;
                                }

                            }
                        }
                    }
                }
            }
            return i;
        }




        /// <summary>
        /// 查看公司基本信息
        /// </summary>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public CompanyBaseInfo GetCompany(string accountID, string enumState)
        {
            // Unlike the single-argument GetCompany, this one requires the slice at Position[4] to
            // equal enumState exactly.
            Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Criterias.Add(new Criteria(CriteriaType.Equal, "AccountID", accountID));
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> company = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                return company[0];
            }
            else
                return null;
        }

        /// <summary>
        /// 用户相关信以入伙
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompany(int begin,int count, string enumState)
        {
            // Lists companies whose Commend slice equals enumState, newest Created first, taking
            // count rows from begin. When none match it returns null instead of an empty list, so
            // callers must test for null.
            Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                return Assistant.List<CompanyBaseInfo>(criteria, order,begin,count);
            }
            else
                return null;
        }

        /// <summary>
        /// 企业推荐
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <param name="enumState"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByType(int begin, int count, string enumState)
        {
            // Excludes rows whose slice at Position[10] equals enumState, the opposite test to
            // GetCompanyByRecruiting.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Recruiting];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                return Assistant.List<CompanyBaseInfo>(criteria, order, begin, count);
            }
            else
                return null;
        }

        /// <summary>
        /// 企业招聘
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <param name="enumState"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByRecruiting(int begin, int count, string enumState)
        {
            // Lists companies whose Recruiting slice equals enumState, newest first;
            // GetCompanyByType with the same enumState lists the rest. Returns null when none
            // match.
            Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Recruiting];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                return Assistant.List<CompanyBaseInfo>(criteria, order, begin, count);
            }
            else
                return null;
        }


        /// <summary>
        /// 通过公司名称看公司是否已存在
        /// </summary>
        /// <param name="companyName"></param>
        /// <returns></returns>
        public bool ExistnterCompany(string companyName)
        {
            // Returns true when no company has exactly this name and false when one or more do, so
            // true means the name is free. For example, a name already used twice gives false. The
            // match is Equal, not the Like that the name searches use.
            Criteria criteria = new Criteria(CriteriaType.Equal, "CompanyName", companyName);
            if (Assistant.Count<CompanyBaseInfo>(criteria) == 0)
            {
                return true;
                
            }
            else
            {
                return false;
            }
        }
        
        public List<CompanyBaseInfo> GetCompanyByIndustry(List<string> CompanyIDS,int begin,int count)
        {
            List<CompanyBaseInfo> all = new List<CompanyBaseInfo>();

            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            // Each ID is added as an OR condition. A null list throws here, and an empty list
            // gives null, as no company is asked for.
            foreach (string id in CompanyIDS)
            {
                // Mode is set to Or on every pass, and AddOr appends one ID condition per entry,
                // so three IDs give three alternatives.
                criteria.Mode = CriteriaMode.Or;
                criteria.AddOr(CriteriaType.Equal, "ID", id);
            }
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            // CompanyIDS.Count is tested before any rows are counted, so an empty list never
            // reaches the store and returns null.
            if (CompanyIDS.Count > 0 && Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                all = Assistant.List<CompanyBaseInfo>(criteria, order, begin, count);
                
                return all;
            }

            return null;
        }


        /// <summary>
        /// 获取企业列表根据企业类型
        /// </summary>
        /// <param name="companyType"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustry(string companyType, int begin, int count)
        {
            // companyType is treated as a role title. The role is looked up, its holders' accounts
            // are collected, and the companies owned by any of those accounts are listed newest
            // first.
            List<CompanyBaseInfo> all = new List<CompanyBaseInfo>();
            Role companyRole = AccountHelper.GetRoleByTitle(companyType);
            List<AccountRole> accountRoles = new List<AccountRole>();
            if (companyRole != null)
            {
                //通过ROLEID集合获取用户ID集合
                accountRoles = AccountHelper.GetAccountRolesByRoleID(companyRole.ID);
            }
            Criteria criteria = new Criteria();
            // With no role, a null holder list or no holders, criteria gets no conditions. The
            // Criterias.Count test below then returns null instead of querying every company.
            if (accountRoles != null && accountRoles.Count > 0)
            {
                foreach (AccountRole accountRole in accountRoles)
                {
                    criteria.Mode = CriteriaMode.Or;
                    criteria.AddOr(CriteriaType.Equal, "AccountID", accountRole.AccountID);
                }
            }
            if (criteria.Criterias.Count > 0)
            {
                if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };

                    all = Assistant.List<CompanyBaseInfo>(criteria, order, begin, count);
                    return all;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取企业数量根据地区
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public int GetCompanyCountByAddress(string address)
        {
            // Counts companies that pass the Commend slice test and whose Address starts with the
            // same two characters as address. For example, address "AB-12" compares the first two
            // characters of each Address with "AB". address needs at least two characters, or
            // Substring throws ArgumentOutOfRangeException; a null address throws
            // NullReferenceException.
            List<CompanyBaseInfo> all = new List<CompanyBaseInfo>();
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Mode = CriteriaMode.And;
       
            Criteria cri = new Criteria(CriteriaType.Equal, "Address", address.Substring(0, 2));
            cri.Adorn = Adorns.SubString;
            cri.Start = 0;
            cri.Length = 2;
            criteria.Criterias.Add(cri);
            
         
            return Assistant.Count<CompanyBaseInfo>(criteria);
        }

        /// <summary>
        /// 获取符合要求的企业的数量根据地区和行业
        /// </summary>
        /// <param name="address"></param>
        /// <param name="industryID"></param>
        /// <returns></returns>
        public int GetCompanyCountByAddress(string address,string industryID)
        {
            // Counts with hand-written SQL that joins CompanyBaseInfo to CompanyIndustry and tests
            // the linked Industry rows by number prefix.
            string sql = "";
            int count = 0;

            IDatabase db = Assistant.GetDatabases()["VelleRix.CD.Module.CompanyInfo"];
            string connStr = db.ConnectionString;
            IConnection connection = db.CreateConnection();   
   
            try
            {    
                // industryLength is the length of the prefix to compare: each Industry Number is
                // cut to that many characters and matched against industryID. It is an int, so
                // splicing it into the SQL text adds only digits, while address and industryID are
                // bound as parameters. A null industryID throws here, and the finally block still
                // disposes the connection.
                int industryLength = industryID.Length;
               string drivertype = connection.Driver.GetType().ToString();

               // The driver is chosen by its full type name. The OLE DB driver gets substring
               // starts of 0, and every other driver gets 1, with the same lengths.
               if (drivertype == "Thinkment.Data.OleDbDriver")
               {
                   sql = "select count(CBI.[ID]) from CompanyBaseInfo CBI Inner Join CompanyIndustry CI On CBI.[ID]=CI.CompanyBaseinfoID Where substring(CBI.EnumState,0,2)<>'00' and substring(CBI.Address,0,2)=@address and CI.IndustryID In (Select [ID] from Industry Where substring(Number,0," + industryLength + ")=@industryID)";
               }
               else
               {
                   sql = "select count(CBI.[ID]) from CompanyBaseInfo CBI Inner Join CompanyIndustry CI On CBI.[ID]=CI.CompanyBaseinfoID Where substring(CBI.EnumState,1,2)<>'00' and substring(CBI.Address,1,2)=@address and CI.IndustryID In (Select [ID] from Industry Where substring(Number,1," + industryLength + ")=@industryID)";
               }

                SqlStatement statement = new SqlStatement(sql);
                // Only the first two characters of address are bound, matching the Address slice
                // of length 2. A shorter address throws here.
                statement.SetParameter("address", address.Substring(0, 2));
                statement.SetParameter("industryID", industryID);
                DataTable table = connection.Query(statement);
                
                
               
                // The count is read from the first cell as text. An empty string, which is what
                // DBNull.ToString gives, becomes 0, and anything else is parsed with
                // Convert.ToInt32.
                string str = table.Rows[0][0].ToString();

                if (str == "")
                {
                    count = 0;
                }
                else
                {
                    count = Convert.ToInt32(str);
                }
            }
            finally
            {
                // The connection is disposed whether the query succeeds or throws. Exceptions are
                // not caught, so they reach the caller.
                if (connection != null)
                    connection.Dispose();
            }
            return count;
        }
        

        /// <summary>
        /// 根据企业类型获取企业个数
        /// </summary>
        /// <param name="companyType"></param>
        /// <returns></returns>
        public int GetCompanyCountByVip(string companyType)
        {
            List<CompanyBaseInfo> all = new List<CompanyBaseInfo>();
            // Counts companies whose AccountID belongs to any holder of the role titled
            // companyType. With no role or no holder, criteria gets no AccountID condition and the
            // count is 0, as GetCompanyByIndustry(companyType, ...) then lists none.
            Role companyRole = AccountHelper.GetRoleByTitle(companyType);
            List<AccountRole> accountRoles = new List<AccountRole>();
            if (companyRole != null)
            {
                //通过ROLEID集合获取用户ID集合
                accountRoles = AccountHelper.GetAccountRolesByRoleID(companyRole.ID);
            }
            Criteria criteria = new Criteria();
            // Unlike the listing overload, only null is tested here. An empty holder list adds no
            // condition and falls to the 0 branch below just the same.
            if (accountRoles != null)
            {
                foreach (AccountRole accountRole in accountRoles)
                {
                    criteria.Mode = CriteriaMode.Or;
                    criteria.AddOr(CriteriaType.Equal, "AccountID", accountRole.AccountID);
                }
            }
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            // The Criterias.Count test keeps a criteria with no conditions from counting every
            // company. Otherwise the result covers each company whose AccountID matches any
            // holder.
            return criteria.Criterias.Count > 0 ? Assistant.Count<CompanyBaseInfo>(criteria) : 0;
        }

        /// <summary>
        /// 通过地区查找公司
        /// </summary>
        /// <param name="address"></param>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustry(int begin, int count,string address)
        {
            // Lists companies by address prefix among those passing the Commend slice test. Unlike
            // the other list methods here, there is no Count check first, no ordering and a null
            // field list, so whatever List returns for an empty match comes straight back.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Mode = CriteriaMode.And;

            // Same two-character prefix rule as GetCompanyCountByAddress; a null or one-character
            // address throws.
            Criteria cri = new Criteria(CriteriaType.Equal, "Address", address.Substring(0, 2));
            cri.Adorn = Adorns.SubString;
            cri.Start = 0;
            cri.Length = 2;
            criteria.Criterias.Add(cri);

            ListField[] listField = null;
            return Assistant.List<CompanyBaseInfo>(criteria, null, begin, count, listField);
        }

        /// <summary>
        /// 通过地区查找公司根据行业
        /// </summary>
        /// <param name="address"></param>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustry(int begin, int count, string address, string industryID)
        {
            List<CompanyBaseInfo> other = new List<CompanyBaseInfo>();
            // Loads every company that passes the state test, then filters and pages in memory.
            // Cost grows with the total number of companies.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> companies = new List<CompanyBaseInfo>();
                companies = Assistant.List<CompanyBaseInfo>(criteria, order);
                // The companies that GetCompanyCountByAddress counts: the first two characters of
                // the address, and industryID as an industry number prefix ("001" takes in
                // "001-002"), with substring starting at 0 on the OLE DB driver and at 1 otherwise, as there.
                List<string> companyIDs = new List<string>();
                // Unlike GetCompanyCountByAddress, this query has no EnumState test. The state
                // filter comes from the companies list loaded above, and the IDs found here only
                // select from that list.
                IConnection connection = Assistant.GetDatabases()["VelleRix.CD.Module.CompanyInfo"].CreateConnection();
                try
                {
                    int start = connection.Driver.GetType().ToString() == "Thinkment.Data.OleDbDriver" ? 0 : 1;
                    SqlStatement statement = new SqlStatement("select CI.CompanyBaseInfoID from CompanyBaseInfo CBI Inner Join CompanyIndustry CI On CBI.[ID]=CI.CompanyBaseinfoID Where substring(CBI.Address," + start + ",2)=@address and CI.IndustryID In (Select [ID] from Industry Where substring(Number," + start + "," + industryID.Length + ")=@industryID)");
                    statement.SetParameter("address", address.Substring(0, 2));
                    statement.SetParameter("industryID", industryID);
                    foreach (DataRow row in connection.Query(statement).Rows)
                        companyIDs.Add(row[0].ToString());
                }
                finally
                {
                    connection.Dispose();
                }
                foreach (CompanyBaseInfo c in companies)
                {
                    // Keeps the state-filtered companies in their Created-descending order and
                    // drops any whose ID the query did not return.
                    if (companyIDs.Contains(c.ID))
                    {
                        other.Add(c);
                    }
                }
                // Pages in memory: a begin at or past the end gives an empty list. For example, 12
                // matches with begin 10 and count 5 give GetRange(10, 2), the last two. A null
                // return means no company passed the state test at all.
                if (begin >= other.Count)
                    return new List<CompanyBaseInfo>();
                return other.GetRange(begin, Math.Min(count, other.Count - begin));
            }
            
            return null;
        }
       

        /// <summary>
        /// 通过行业查找公司
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <param name="industryID"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustrys(int begin, int count, string industryID)
        {
            // Lists companies that pass the Commend slice test and that CompanyIndustryHelper
            // reports as being in industryID, newest first. ExistCompany is called once per loaded
            // company, so the cost grows with the total number of companies, not with the page
            // size.
            List<CompanyBaseInfo> other = new List<CompanyBaseInfo>();
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                List<CompanyBaseInfo> companies = new List<CompanyBaseInfo>();
                companies = Assistant.List<CompanyBaseInfo>(criteria, order);
                foreach (CompanyBaseInfo c in companies)
                {
                    if (CompanyIndustryHelper.ExistCompany(c.ID, industryID))
                    {
                        other.Add(c);
                    }
                }
                // Uses the same in-memory paging as the address-and-industry overload. The result
                // is an empty list past the end, and null only when no company passes the state
                // test.
                if (begin >= other.Count)
                    return new List<CompanyBaseInfo>();
                return other.GetRange(begin, Math.Min(count, other.Count - begin));
            }

            return null;
        }
       

        /// <summary>
        /// 求总公司记录数
        /// </summary>
        /// <returns></returns>
        public int GetCompanyCount()
        {
            // Counts every company whose Commend slice is not "00", the same state test that many
            // list methods here apply.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            return this.Assistant.Count<CompanyBaseInfo>(criteria);
        }

        /// <summary>
        /// 根据公司名称的模糊查询的记录数
        /// </summary>
        /// <param name="searcherName"></param>
        /// <returns></returns>
        public int GetSearcherCompanyCount(string searcherName)
        {
            // Adds the optional CompanyName containment test to GetCompanyCount. A null or empty
            // searcherName counts the same rows as GetCompanyCount.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            if (searcherName != null && searcherName.Length > 0)
            {
                criteria.Add(CriteriaType.Like,"CompanyName","%"+searcherName+"%");
            }
            return this.Assistant.Count<CompanyBaseInfo>(criteria);
        }

        /// <summary>
        /// 通过行业统计个数
        /// </summary>
        /// <param name="industry"></param>
        /// <returns></returns>
        public int GetCompanyCounts(string industry)
        {
            // Counts companies that pass the state test and whose ID is among those linked to
            // industry by CompanyIndustryHelper. A null link list gives 0 without querying.
            int counts = 0;

            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            List<CompanyIndustry> lists = CompanyIndustryHelper.GetCompanyIndustrys(industry);
            if (lists != null)
            {
                // cr gathers the linked company IDs as Or alternatives and is placed under
                // criteria, so the ID test sits alongside the state test.
                Criteria cr = new Criteria();
                foreach (CompanyIndustry c in lists)
                {
                    cr.Mode = CriteriaMode.Or;
                    cr.AddOr(CriteriaType.Equal, "ID", c.CompanyBaseInfoID);
                    criteria.Criterias.Add(cr);
                }
                counts = Assistant.Count<CompanyBaseInfo>(criteria);
            }
             
            return counts;

        }

        /// <summary>
        /// 通过ID统计个数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetCompanyCount(string id)
        {
            // Counts rows with this ID whose Commend slice is not "00". A result of 0 means the ID
            // is absent or its row is filtered out by state.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            criteria.Add(CriteriaType.Equal, "ID", id);
            return Assistant.Count<CompanyBaseInfo>(criteria);
        }

        /// <summary>
        /// 通过公司名称求总记录数
        /// </summary>
        /// <param name="selectName"></param>
        /// <returns></returns>
        public int GetCompanyCountByName(string selectName)
        {
            // Applies no state test. A null selectName still concatenates, giving "%%", which
            // matches every non-null CompanyName.
            Criteria criteria = new Criteria(CriteriaType.Like, "CompanyName", "%" + selectName + "%");
            return this.Assistant.Count<CompanyBaseInfo>(criteria);
        }


        /// <summary>
        /// 取得公司基本信息
        /// </summary>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyBaseInfo()
        {
            // Returns every company with no filter at all, newest Created first; null is passed as
            // the criteria.
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            return this.Assistant.List<CompanyBaseInfo>(null, order);
        }

        public CompanyBaseInfo GetCompany(string accountID, string enumState, string industryID)
        {
            // Checks in order: the account has a company, that company is in industryID, then the
            // Position[4] slice equals enumState. Failing any step gives null.
            CompanyBaseInfo company = GetCompany(accountID);
            if (company != null)
            {
                // The industry test uses the company's ID from the first lookup. A second query
                // then reads the row again with the slice and AccountID tests.
                if (CompanyIndustryHelper.ExistCompany(company.ID, industryID))
                {
                    Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
                    criteria.Adorn = Adorns.SubString;
                    criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
                    criteria.Length = 2;
                    criteria.Criterias.Add(new Criteria(CriteriaType.Equal, "AccountID", accountID));
                    if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                    {
                        List<CompanyBaseInfo> list = Assistant.List<CompanyBaseInfo>(criteria, null, 0, 1);
                        return list[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据行业ID
        /// </summary>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustryID(int from, int count,string enumState, string industryID, string orderKey)
        {
            // recordCount numbers the matching companies seen so far, so paging can skip from of
            // them before collecting.
            int recordCount = 0;
            List<CompanyBaseInfo> list=new List<CompanyBaseInfo>();
            Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            // orderKey is used as a column name, sorted descending, in both branches.
            Order[] order = new Order[] { new Order(orderKey, OrderMode.Desc) };
            
            // With an industry, rows are matched and paged in memory. Without one, from and count
            // page in the store.
            if (industryID != "")
            {
                // A null industryID is not equal to "" and so takes this branch, passing null on
                // to ExistCompany.
                if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    List<CompanyBaseInfo> companies = Assistant.List<CompanyBaseInfo>(criteria, order);
                    foreach (CompanyBaseInfo c in companies)
                    {
                        if (CompanyIndustryHelper.ExistCompany(c.ID, industryID))
                        {
                            // The first from matches are skipped; returns once count companies are listed.
                            if (recordCount >= from)
                                list.Add(c);
                            // For example, with from 5 and count 3, matches 0 to 4 are counted but
                            // not added, and matches 5, 6 and 7 are added. The method returns
                            // right after the eighth match, when recordCount reaches 8.
                            recordCount++;
                            if (recordCount >= from + count)
                                return list;

                        }
                    }
                    // Reached when the loaded rows run out before the page fills. The list may be
                    // short or empty, but it is not null.
                    return list;
                }
            }
            else
            {
                if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    return Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
                }
            }
                // Null is returned only when no row passes the enumState test, in either branch.
                return null;
        }

        /// <summary>
        /// 根据行业ID
        /// </summary>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustryID(int from, int count,  string orderKey)
        {
            // The excluded value is CompanyBaseInfoType.Disabled as converted by
            // StateManagement.ConvertEnumToStr, not a literal. orderKey names the column sorted in
            // descending order.
            string enumState = StateManagement.ConvertEnumToStr(UserEnumLibrary.CompanyBaseInfoType.Disabled);
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            
            Order[] order = new Order[] { new Order(orderKey, OrderMode.Desc) };

            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    return Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
                }
                
            
            return null;
        }

        /// <summary>
        /// 根据行业ID
        /// </summary>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustryID(string industryID, int from, int count, string orderKey)
        {
            string enumState = StateManagement.ConvertEnumToStr(UserEnumLibrary.CompanyBaseInfoType.Disabled);
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            // Only the companies linked to the industry, as GetCompanyCounts(industryID) counts them.
            List<CompanyIndustry> links = CompanyIndustryHelper.GetCompanyIndustrys(industryID);
            // A null link list ends the method with null. Otherwise each link's CompanyBaseInfoID
            // becomes one Or alternative in cr.
            if (links == null)
                return null;
            Criteria cr = new Criteria();
            foreach (CompanyIndustry link in links)
                cr.AddOr(CriteriaType.Equal, "ID", link.CompanyBaseInfoID);
            criteria.Criterias.Add(cr);

            Order[] order = new Order[] { new Order(orderKey, OrderMode.Desc) };

            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                return Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
            }


            return null;
        }

        /// <summary>
        /// 根据模糊查询的值的查询列表
        /// </summary>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <param name="searcherName"></param>
        /// <param name="orderKey"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyBySearcherName(int from, int count,string searcherName, string orderKey)
        {
            // Excludes rows whose Commend slice equals the converted Disabled value, then applies
            // the optional name test. This exclusion value is not the "00" literal that
            // GetSearcherCompanyCount uses.
            string enumState = StateManagement.ConvertEnumToStr(UserEnumLibrary.CompanyBaseInfoType.Disabled);
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            if (searcherName != null && searcherName.Length > 0)
            {
                criteria.Add(CriteriaType.Like, "CompanyName", "%" + searcherName + "%");
            }

            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                // orderKey is a column name sorted descending; the order is built only once rows
                // are known to exist.
                Order[] order = new Order[] { new Order(orderKey, OrderMode.Desc) };
                return Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
            }


            return null;
        }




       

        /// <summary>
        /// 公司名称模糊查询
        /// </summary>
        /// <param name="name"></param>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <returns></returns>             
        public List<CompanyBaseInfo> SearchCompanyBaseInfoByName(string name ,int from,int count)
        {
            // No state test applies here. An empty name lists all companies by Updated descending
            // and returns whatever List gives, while a non-empty name that matches nothing returns
            // null instead of the empty list. A null name is not "" and so becomes the pattern
            // "%%".
            try
            {

                Order[] order = new Order[] { new Order("Updated", OrderMode.Desc) };
                if (name != "")
                {
                    Criteria criteria = new Criteria(CriteriaType.Like, "CompanyName", "%" +name + "%");
                    List<CompanyBaseInfo> all = Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
                    if (all.Count > 0)
                    {
                        return all;
                    }
                    return null;
                }
                else
                {
                    return Assistant.List<CompanyBaseInfo>(null, order, from, count);
                }


            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// 求某一行业下的企业求和
        /// </summary>
        /// <param name="industryID"></param>
        /// <returns></returns>
        public int GetCompanyInfoCountByIndustryID(string industryID)
        {
           
            // Counts companies that pass the state test and whose IndustryID column contains
            // industryID anywhere, through a Like with % on both sides. For example, "12" matches
            // "12", "112" and "120". A null or empty industryID counts every company that passes
            // the state test.
            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            if (industryID != null && industryID != "")
            {
                criteria.Add(CriteriaType.Like, "IndustryID", "%" + industryID + "%");
            }
            return Assistant.Count<CompanyBaseInfo>(criteria);
        }

        /// <summary>
        /// 根据行业ID求列表
        /// </summary>
        /// <param name="industryID"></param>
        /// <param name="begin"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyInfoByIndustryID(string industryID, int begin, int count)
        {
            // Lists with the same filter as GetCompanyInfoCountByIndustryID, newest Created first,
            // so the count and the pages cover the same rows. Returns null when nothing matches.
            List<CompanyBaseInfo> cbis = new List<CompanyBaseInfo>();

            Criteria criteria = new Criteria(CriteriaType.NotEqual, "EnumState", "00");
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            if (industryID != null && industryID != "")
            {
                criteria.Add(CriteriaType.Like, "IndustryID", "%" + industryID + "%");
            }
            Order[] order = new Order[] { new Order("Created", OrderMode.Desc) };
            if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
            {
                cbis = Assistant.List<CompanyBaseInfo>(criteria, order, begin, count);
                return cbis;
            }
            return null;
        }

        /// <summary>
        /// 上传商标LOGO
        /// </summary>
        public void UpdateShopLogoPath(string accountID,string shopLogoPath)
        {
            // Looks the company up by account and writes only ShopLogoPath. An account with no
            // company is left unchanged, and the caller is not told.
            CompanyBaseInfo cpbi = GetCompany(accountID);
            if (cpbi != null)
            {
                cpbi.ShopLogoPath = shopLogoPath;
                Assistant.Update(cpbi, new string[] { "ShopLogoPath" });
            }
        }

        /// <summary>
        /// 列表方法
        /// </summary>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <param name="industryID"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> GetCompanyByIndustryID(int from, int count,string enumState, List<string> industryID, string orderKey)
        {
            // recordCount numbers the distinct matching companies across all requested industries,
            // so a company in two of them is counted once.
            int recordCount = 0;
            List<CompanyBaseInfo> list = new List<CompanyBaseInfo>();
            Criteria criteria = new Criteria(CriteriaType.Equal, "EnumState", enumState);
            criteria.Adorn = Adorns.SubString;
            criteria.Start = UserEnumLibrary.Position[(int)UserEnumLibrary.Business.Commend];
            criteria.Length = 2;
            Order[] order = new Order[] { new Order(orderKey, OrderMode.Desc) };

            // A null list pages in the store with no industry test. An empty list takes the loop
            // branch, matches nothing and returns an empty list.
            if (industryID != null)
            {
                if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    // All rows that pass the enumState test are loaded and sorted by orderKey
                    // before the industry tests run in memory.
                    List<CompanyBaseInfo> companies = Assistant.List<CompanyBaseInfo>(criteria, order);
                    foreach (CompanyBaseInfo c in companies)
                    {
                        foreach (string str in industryID)
                        {
                            if (CompanyIndustryHelper.ExistCompany(c.ID, str))
                            {
                                // A company is added at most once, and the inner loop stops at its
                                // first matching industry. Paged as in the single-industry overload.
                                if (!list.Contains(c))
                                {
                                    if (recordCount >= from)
                                        list.Add(c);
                                    recordCount++;
                                    if (recordCount >= from + count)
                                        return list;
                                    break;
                                }
                            }
                        }

                    }
                    return list;
                }
            }
            else
            {
                if (Assistant.Count<CompanyBaseInfo>(criteria) > 0)
                {
                    return Assistant.List<CompanyBaseInfo>(criteria, order, from, count);
                }
            }
            return null;
        }

        /// <summary>
        /// 通过名称统计
        /// </summary>
        /// <param name="selectName"></param>
        /// <param name="ids"></param>
        /// <param name="accountName"></param>
        /// <returns></returns>
        public int GetCompanyCountByName(string selectName, List<string> ids, bool accountName)
        {
            // Chooses between three counts. With selectName "" and accountName false, every
            // company is counted by passing null criteria. Otherwise a CompanyName Like test is
            // added when selectName is non-empty, and AccountID alternatives are added when
            // accountName is set and ids has entries. If neither adds anything, as with selectName
            // "" and accountName true but no ids, the result is 0.
            if (selectName != "" || accountName)
            {
                Criteria criteria = new Criteria();
                if (selectName!=null && selectName != "")
                {
                    criteria.Add(CriteriaType.Like, "CompanyName", "%" + selectName + "%");
                }
                if (accountName)
                {
                    if (ids != null && ids.Count > 0)
                    {
                        // cr holds one Or alternative per account ID and is attached under
                        // criteria together with the name test, if there is one.
                        Criteria cr = new Criteria();

                        foreach (string s in ids)
                        {
                            cr.Mode = CriteriaMode.Or;
                            cr.AddOr(CriteriaType.Equal, "AccountID", s);
                            criteria.Criterias.Add(cr);
                        }
                    }
                }
                if (criteria.Criterias.Count > 0)
                {
                    return this.Assistant.Count<CompanyBaseInfo>(criteria);
                }
                return 0;
            }
            // Passing null criteria counts all rows, with no state test.
            return this.Assistant.Count<CompanyBaseInfo>(null);
        }

        /// <summary>
        /// 通过名称查询当前的列表
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ids"></param>
        /// <param name="accountName"></param>
        /// <returns></returns>
        public List<CompanyBaseInfo> SearchCompanyBaseInfoByName(string name, List<string> ids, bool accountName, int from, int count)
        {
            // Follows the same branching as GetCompanyCountByName, so a count and its pages line
            // up. It lists all companies by Updated descending when name is "" and accountName is
            // false, returns null where that method would return 0, and otherwise applies the name
            // and AccountID tests together.
            try
            {

                Order[] order = new Order[] { new Order("Updated", OrderMode.Desc) };
                if (name != "" || accountName)
                {
                    Criteria all = new Criteria();
                    if (name!=null && name != "")
                    {
                        all.Add(CriteriaType.Like, "CompanyName", "%" + name + "%");
                    }
                    if (accountName)
                    {
                        if (ids != null && ids.Count > 0)
                        {
                            Criteria cr = new Criteria();
                            foreach (string s in ids)
                            {
                                cr.Mode = CriteriaMode.Or;
                                cr.AddOr(CriteriaType.Equal, "AccountID", s);
                                all.Criterias.Add(cr);
                            }
                        }
                    }
                    if (all.Criterias.Count > 0)
                    {
                        return Assistant.List<CompanyBaseInfo>(all, order, from, count);

                    }
                    return null;
                }
                else
                {
                    return Assistant.List<CompanyBaseInfo>(null, order, from, count);
                    
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
