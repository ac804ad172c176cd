using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>
	/// Accounts, their passwords and roles in the "VelleRix.CD" database.
	/// </summary>
	[Serializable]
	[Helper("VelleRix.AccountHelper")]
	public class AccountHelper : BaseHelper
	{
		/// <summary>Session key holding the signed-in account's ID (EmptyGUID for the built-in administrator).</summary>
		public const string AccountSessionKey = "VelleRix.CD.AccountID";

		/// <summary>Stores a new account with a new ID and its password hashed; returns it.</summary>
		public Account AddAccount(Account account)
		{
			if (Helper.IsEmptyID(account.ID))
				account.ID = Helper.CreateNewID();
			account.Created = DateTime.Now;
			account.Updated = account.Created;
			account.Password = HashPassword(account.ID, account.Password);
			Assistant.Insert(account);
			return account;
		}

		/// <summary>True when the typed password is the account's password.</summary>
		public bool IsValidPassword(Account account, string password)
		{
			return account.Password == HashPassword(account.ID, password);
		}

		internal static string HashPassword(string accountID, string password)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(accountID + ":" + password));
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}

		/// <summary>The account with its listed fields (all when none are listed), or null.</summary>
		public Account GetAccount(string id, params string[] fields)
		{
			if (fields != null && fields.Length == 0)
				fields = null;
			List<Account> list = Assistant.List<Account>(new Criteria(CriteriaType.Equal, "ID", id), null, 0, 1, fields);
			return list.Count > 0 ? list[0] : null;
		}

		public Account GetAccountByLoginName(string loginName)
		{
			List<Account> list = Assistant.List<Account>(new Criteria(CriteriaType.Equal, "LoginName", loginName), null, 0, 1);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>The account's LastName (its display name), or null for an unknown account.</summary>
		public string GetAccountLastName(string id)
		{
			Account a = GetAccount(id, "ID", "LastName");
			return a == null ? null : a.LastName;
		}

		/// <summary>Removes the account and its role memberships.</summary>
		public void DeleteAccount(string accountID)
		{
			Assistant.DeleteList<AccountRole>(new Criteria(CriteriaType.Equal, "AccountID", accountID));
			Assistant.Delete(new Account { ID = accountID });
		}

		/// <summary>Removes the account and its role memberships inside the caller's transaction.</summary>
		public void DeleteAccount(IConnection conn, string accountID)
		{
			Assistant.DeleteList<AccountRole>(conn, new Criteria(CriteriaType.Equal, "AccountID", accountID));
			Assistant.Delete(conn, new Account { ID = accountID });
		}

		/// <summary>
		/// A page of accounts with the given CompanyState (1 company, 0 person) whose login name
		/// contains loginName, ordered by orderKey (Created when empty), ascending when up.
		/// </summary>
		public List<Account> GetAccountByCompanyState(string loginName, int from, int count, string orderKey, bool up, int companyState)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "CompanyState", companyState);
			if (!string.IsNullOrEmpty(loginName))
				c.Add(CriteriaType.Like, "LoginName", "%" + loginName + "%");
			Order[] o = { new Order(string.IsNullOrEmpty(orderKey) ? "Created" : orderKey, up ? OrderMode.Asc : OrderMode.Desc) };
			return Assistant.List<Account>(c, o, from, count);
		}

		public List<Account> GetAccountByCompanyState(int from, int count, string orderKey, bool up, int companyState)
		{
			return GetAccountByCompanyState(null, from, count, orderKey, up, companyState);
		}

		/// <summary>Gives the account the role; an existing membership is kept as it is.</summary>
		public void AssignAccountRole(string accountID, string roleID)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "AccountID", accountID);
			c.Add(CriteriaType.Equal, "RoleID", roleID);
			if (Assistant.Count<AccountRole>(c) == 0)
				Assistant.Insert(new AccountRole { ID = Helper.CreateNewID(), AccountID = accountID, RoleID = roleID });
		}

		public List<AccountRole> GetAccountRolesByRoleID(string roleID)
		{
			return Assistant.List<AccountRole>(new Criteria(CriteriaType.Equal, "RoleID", roleID), null);
		}

		/// <summary>The role with this title, or null.</summary>
		public Role GetRoleByTitle(string title)
		{
			List<Role> list = Assistant.List<Role>(new Criteria(CriteriaType.Equal, "Title", title), null, 0, 1);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>The member roles offered at registration, by name.</summary>
		public List<Role> GetLeaguerRoles()
		{
			return Assistant.List<Role>(new Criteria(CriteriaType.Equal, "RoleType", 1), new Order[] { new Order("Name") });
		}
	}
}
