using System;

namespace VelleRix.CD
{
	/// <summary>
	/// A site account, stored in the "VelleRix.CD" database. Password holds the hash that
	/// AccountHelper writes, never the typed password.
	/// </summary>
	[Serializable]
	public class Account
	{
		public string ID { get; set; }
		public string LoginName { get; set; }
		public string Password { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string DepartmentID { get; set; }
		/// <summary>1 = company account, 0 = person.</summary>
		public int CompanyState { get; set; }
		/// <summary>One of the AccountState values.</summary>
		public int State { get; set; }
		public DateTime Created { get; set; }
		public DateTime Updated { get; set; }
	}

	/// <summary>
	/// Account states. Account.State is an int that callers set directly (0 or 1) and compare with
	/// these constants (0 is locked), so they are constants rather than an enum.
	/// </summary>
	public static class AccountState
	{
		/// <summary>Usable; only these accounts may sign in.</summary>
		public const int Normal = 1;
	}

	/// <summary>A role that accounts hold (company type, member kind, back-office role).</summary>
	[Serializable]
	public class Role
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		/// <summary>RoleType 1 marks a member ("leaguer") role offered at registration.</summary>
		public int RoleType { get; set; }
	}

	/// <summary>An account's membership in a role.</summary>
	[Serializable]
	public class AccountRole
	{
		public string ID { get; set; }
		public string AccountID { get; set; }
		public string RoleID { get; set; }
	}
}
