/*
 * Manages PersonLeaguer profile records that belong to accounts, using BaseHelper's Assistant.
 * Paged listing gets its accounts from AccountHelper, which comes from the application-wide
 * HelperFactory, and then loads each account's profile. Adding and deleting write through two
 * transactional connections from Assistant.GetDatabases(). The profile connection is committed
 * first and the account connection second. Any exception rolls both back and returns false. The
 * lookup and check methods query profiles by AccountID, ID, Name or Email.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;

using VelleRix.Utils;
using Thinkment.Data;

namespace VelleRix.CD.Module.CompanyInfo
{
	/// <summary>
	/// 企业基本信息操作类
	/// </summary>
	[Serializable]
	[Helper("VelleRix.PersonLeaguerHelper")]
	public class PersonLeaguerHelper:BaseHelper
	{
		/// <summary>
		/// The context is read again on every access, so it always reflects the request that is
		/// current at the time of the call.
		/// </summary>
		private HttpContext context
		{
			get
			{
				return HttpContext.Current;
			}
		}
		protected HelperFactory HelperFactory
		{
			get
			{
				return (HelperFactory)context.Application[HelperFactory.ApplicationID];
			}
		}
		protected AccountHelper AccountHelper
		{
			get
			{
				return HelperFactory.GetHelper<AccountHelper>();
			}
		}

        /// <summary>
        /// 根据条件得到企业基本信息列表
        /// </summary>
        /// <param name="loginName">登录名</param>
        /// <param name="from">开始记录数</param>
        /// <param name="count">记录数</param>
        /// <param name="orderKey">排序字段</param>
        /// <param name="up">传空表示正序，true或false表示逆序</param>
        /// <returns></returns>
        public List<PersonLeaguer> GetPersonLeaguers( string loginName, int from, int count, string orderKey, bool up )
        {
            List<Account> list = new List<Account>();
            // Only "" selects the unfiltered overload. A null loginName is not equal to "", so it
            // goes to the filtered overload. Both calls pass 0 as their last argument.
            if ( loginName != "" )
            {
                list = AccountHelper.GetAccountByCompanyState( loginName, from, count, orderKey, up,0);
            }
            else
            {
                list = AccountHelper.GetAccountByCompanyState( from, count, orderKey, up, 0 );
            }
            List<PersonLeaguer> listPer = new List<PersonLeaguer>();
            // Each account costs two more queries, a count and a list. Accounts without a profile
            // are skipped, so the result can be shorter than the requested page.
            foreach ( Account ac in list )
            {
                PersonLeaguer personLeaguer = new PersonLeaguer();
                personLeaguer = GetPersonLeaguer( ac.ID );
                if ( personLeaguer != null )
                {
                    listPer.Add( personLeaguer );
                }
            }
            return listPer;
        }

        /// <summary>
        /// 得到企业基本信息
        /// </summary>
        /// <param name="accountID">商家帐户id</param>
        /// <returns>商家基本信息</returns>
        public PersonLeaguer GetPersonLeaguer( string accountID )
        {
            Criteria criteria = new Criteria(CriteriaType.Equal, "AccountID", accountID);
            if ( this.Assistant.Count<PersonLeaguer>( criteria ) > 0 )
            {
                // If several profiles share an AccountID, the first one the store returns is used.
                // No order is requested.
                return this.Assistant.List<PersonLeaguer>( criteria, null )[0];
            }
            else
                return null;
        }
     
        /// <summary>
        /// 添加商家
        /// </summary>
        /// <param name="account"></param>
        /// <param name="personLeaguer"></param>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public bool AddPersonLeaguer(Account account, PersonLeaguer personLeaguer,string roleID)
        {
            // The account row goes to the "VelleRix.CD" database and the profile to the
            // CompanyInfo database. Each uses its own connection with IsTransaction set before any
            // insert.
            Dictionary<string, IDatabase> dictionary = Assistant.GetDatabases();
            IDatabase database = dictionary["VelleRix.CD.Module.CompanyInfo"];
            IConnection connection = database.DbDriver.CreateConnection( database.ConnectionString );

            IDatabase database2 = dictionary["VelleRix.CD"];
            IConnection connection2 = database2.DbDriver.CreateConnection( database2.ConnectionString );
        
            try
            {
                connection.IsTransaction = true;
                connection2.IsTransaction = true;
                //添加账号
                account.Updated = DateTime.Now;
                // The account is inserted on the account connection. Its ID is not assigned here,
                // so whatever account.ID holds after the insert is copied onto the profile and the
                // role.
                this.Assistant.Insert(connection2, account);
                // Any caller-supplied profile ID is replaced with a fresh one.
                personLeaguer.ID = Helper.CreateNewID();
              
                personLeaguer.AccountID = account.ID;
                personLeaguer.Created = DateTime.Now;
                personLeaguer.Updated = DateTime.Now;
                this.Assistant.Insert( connection, personLeaguer );
                //分配角色 (on connection2, inside the account's transaction)
                string accountId = account.ID;
                // The role row gets its own new ID and links the account to roleID.
                this.Assistant.Insert(connection2, new AccountRole { ID = Helper.CreateNewID(), AccountID = accountId, RoleID = roleID });

                // Commits happen only after all three inserts have succeeded.
                connection.Commit();
                connection2.Commit();
                return true;
            }
            catch ( Exception ex)
            {
                // The exception is swallowed, so the caller learns only that the call returned
                // false.
                connection.Rollback();
                connection2.Rollback();
                return false;
            }
            finally
            {
                // Both connections are disposed whether the call succeeded or failed.
                connection.Dispose();
                connection2.Dispose();
            }
        }

        /// <summary>
        /// 删除商家 媒体 人才
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeletePersonLeaguer(string id)
        {
            // The id is treated as an account ID. The method removes every profile whose AccountID
            // equals it, then the account whose ID equals it, each through its own database's
            // connection.
            Dictionary<string, IDatabase> dictionary = Assistant.GetDatabases();
            IDatabase database = dictionary["VelleRix.CD.Module.CompanyInfo"];
            IConnection connection = database.DbDriver.CreateConnection(database.ConnectionString);
            IDatabase database2 = dictionary["VelleRix.CD"];
            IConnection connection2 = database2.DbDriver.CreateConnection(database2.ConnectionString);
            try
            {
                connection2.IsTransaction = true;
                connection.IsTransaction = true;
                Account a = new Account();
                a.ID = id;
                PersonLeaguer per = new PersonLeaguer();
                per.ID = id;
                Criteria cri = new Criteria( CriteriaType.Equal, "AccountID", id);
                // The profiles are deleted on the profile connection before the account is deleted
                // on the account connection. Both commits come after both deletes.
                this.Assistant.DeleteList<PersonLeaguer>(connection,cri);
                this.Assistant.Delete(connection2, a);

                connection.Commit();
                connection2.Commit();
                return true;
            }
            catch (Exception ex)
            {
                connection.Rollback();
                connection2.Rollback();
                return false;
            }
            finally
            {
                connection.Dispose();
                connection2.Dispose();
            }
        }

        /// <summary>
        /// 得到帐户Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetAccountIDByID(string id)
        {
            // This looks up a profile by its own ID and returns that profile's AccountID. It
            // returns "" rather than null when there is no such profile.
            Criteria criteria = new Criteria(CriteriaType.Equal, "ID", id);
            if ( this.Assistant.Count<PersonLeaguer>( criteria ) > 0 )
            {
                List<PersonLeaguer> list = Assistant.List<PersonLeaguer>(criteria, null);
                return list[0].AccountID;
            }
            return "";
        }      
        /// <summary>
        ///  更新人才信息
        /// </summary>
        /// <param name="per"></param>
        /// <returns></returns>
        public bool UpdatePersonLeaguer(PersonLeaguer per)
        {
            // Updated is stamped before the write. The method returns true only when the update
            // reports more than zero affected rows.
            per.Updated = System.DateTime.Now;
            if (this.Assistant.Update(per)>0)
               return true;
            return false;
        }

        /// <summary>
        /// 判断人才名办是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ExistnterPersonLeaguer( string name )
        {
            Criteria criteria = new Criteria(CriteriaType.Equal, "Name", name);
            // Returns true when no profile has this name, so true means the name is free.
            if ( this.Assistant.Count<PersonLeaguer>( criteria ) == 0)
            {
                return true;
            }else
                return false;
        }
         
        /// <summary>
        /// 得到所有的人才基本信息
        /// </summary>
        /// <returns></returns>
        public List<PersonLeaguer> GetAllPersonLeaguer()
        {
            // With null criteria every profile is returned, newest Created first.
            Order[] o  = new Order[] { new Order("Created",OrderMode.Desc)};
            return this.Assistant.List<PersonLeaguer>( null, o);
        }

        /// <summary>
        /// 判断用户是否已经存在
        /// </summary>
        /// <param name="email"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ExistnterEmail(string email, string id)
        {
            Criteria criteria = new Criteria( CriteriaType.Equal, "Email", email );
            // With no id, the method returns true only if no profile uses the email. With an id,
            // that profile is excluded so a record can keep its own email. For example, if profile
            // p1 has email x, ("x","p1") returns true and ("x","") returns false.
            if ( id == "" || id == null )
            {
                if ( this.Assistant.Count<PersonLeaguer>( criteria ) == 0 )
                {
                    return true;
                }
            }
            else
            {
                criteria.Add( CriteriaType.NotEqual, "ID", id );
                if ( this.Assistant.Count<PersonLeaguer>( criteria ) == 0 )
                {
                    return true;
                }
            }
            return false;
        }
	}

}
