using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>A passport of the sign-on (ID) centre bound to a local account.</summary>
	[Serializable]
	public class UsersAlliance
	{
		public string ID { get; set; }
		public string PassportID { get; set; }
		public string AccountID { get; set; }
	}

	/// <summary>What an owner (role or account) may do on an object.</summary>
	[Serializable]
	public class Permission
	{
		public string ID { get; set; }
		public string OwnerID { get; set; }
		public string ObjectID { get; set; }
		public string Content { get; set; }
	}

	/// <summary>A named right that permissions refer to.</summary>
	[Serializable]
	public class Authority
	{
		public string ID { get; set; }
		public string Name { get; set; }
	}

	/// <summary>A role sent by the ID centre, with the Account, AccountRole, Permission and Authority rows that go with it.</summary>
	[Serializable]
	public class RoleData
	{
		public Role Role;
		public object[] Items;
	}

	/// <summary>An account sent by the ID centre (Password as typed), with its role memberships.</summary>
	[Serializable]
	public class AccountData
	{
		public Account Account;
		public AccountRole[] AccountRoles;
	}

	/// <summary>
	/// This site's side of single sign-on: the roles, accounts and passport bindings that the ID
	/// centre provisions through IDClientWebService.
	/// </summary>
	[Serializable]
	[Helper("VelleRix.SSOHelper")]
	public class SSOHelper : BaseHelper
	{
		AccountHelper Accounts
		{
			get { return new AccountHelper { Assistant = Assistant }; }
		}

		/// <summary>Inserts the row or, when its ID is stored already, overwrites it; returns 1.</summary>
		int Save<T>(T row, string id)
		{
			if (Assistant.Count<T>(new Criteria(CriteriaType.Equal, "ID", id)) > 0)
				Assistant.Update(row);
			else
				Assistant.Insert(row);
			return 1;
		}

		/// <summary>
		/// Creates the role specialRoleID and an account of the same title holding it, bound to the
		/// group's passport. Returns the new account's ID.
		/// </summary>
		public string InsertRoleAndAccount(string title, string specialRoleID, string groupPassportID)
		{
			Save(new Role { ID = specialRoleID, Name = title, Title = title }, specialRoleID);
			Account a = new Account { LoginName = title, LastName = title, DepartmentID = Helper.EmptyGUID, State = AccountState.Normal, Password = Helper.CreateNewID() };
			Accounts.AddAccount(a);
			Accounts.AssignAccountRole(a.ID, specialRoleID);
			Assistant.Insert(new UsersAlliance { ID = Helper.CreateNewID(), PassportID = groupPassportID, AccountID = a.ID });
			return a.ID;
		}

		/// <summary>Removes the roles with the accounts that hold them and those accounts' passport bindings.</summary>
		public void DelRoleAndAccount(string[] specialRoleIDs)
		{
			foreach (string roleID in specialRoleIDs)
			{
				foreach (AccountRole ar in Accounts.GetAccountRolesByRoleID(roleID))
				{
					Assistant.DeleteList<UsersAlliance>(new Criteria(CriteriaType.Equal, "AccountID", ar.AccountID));
					Accounts.DeleteAccount(ar.AccountID);
				}
				Assistant.Delete(new Role { ID = roleID });
			}
		}

		/// <summary>Binds the passport to the local account once its password is proven.</summary>
		public UsersAlliance InsertAlliance(string id, string passportID, string accountID, string password)
		{
			Account a = Accounts.GetAccount(accountID);
			if (a == null || !Accounts.IsValidPassword(a, password))
				throw new WebEngineException("帐号或密码不正确。");
			UsersAlliance ua = new UsersAlliance { ID = id, PassportID = passportID, AccountID = accountID };
			Save(ua, id);
			return ua;
		}

		/// <summary>Removes the binding; false when there was none.</summary>
		public bool DelInsertAlliance(string id)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "ID", id);
			if (Assistant.Count<UsersAlliance>(c) == 0)
				return false;
			Assistant.DeleteList<UsersAlliance>(c);
			return true;
		}

		/// <summary>Stores the role and the rows sent with it; returns how many rows were stored.</summary>
		public int TransferRoleDataToMe(RoleData roleData)
		{
			int n = roleData.Role == null ? 0 : Save(roleData.Role, roleData.Role.ID);
			foreach (object item in roleData.Items ?? new object[0])
			{
				if (item is Account)
					n += SaveAccount((Account)item);
				else if (item is AccountRole)
					n += Save((AccountRole)item, ((AccountRole)item).ID);
				else if (item is Permission)
					n += Save((Permission)item, ((Permission)item).ID);
				else if (item is Authority)
					n += Save((Authority)item, ((Authority)item).ID);
			}
			return n;
		}

		/// <summary>Stores the account and its role memberships; returns how many rows were stored.</summary>
		public int TransferAccountDataToMe(AccountData accountData)
		{
			int n = SaveAccount(accountData.Account);
			foreach (AccountRole ar in accountData.AccountRoles ?? new AccountRole[0])
				n += Save(ar, ar.ID);
			return n;
		}

		int SaveAccount(Account a)
		{
			if (Accounts.GetAccount(a.ID, "ID") == null)
				Accounts.AddAccount(a);
			else
			{
				a.Password = AccountHelper.HashPassword(a.ID, a.Password);
				a.Updated = DateTime.Now;
				Assistant.Update(a);
			}
			return 1;
		}
	}
}
