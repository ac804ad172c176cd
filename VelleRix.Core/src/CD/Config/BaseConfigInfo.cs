using System;

namespace VelleRix.CD.Config
{
	/// <summary>
	/// The site's database settings (Config/db.config). "{$App}" in the connection string stands
	/// for the site root.
	/// </summary>
	[Serializable]
	public class BaseConfigInfo
	{
		public BaseConfigInfo()
		{
			DBConnectionString = "Data Source={$App}/App_Data/CD.db;Version=3";
			DBDriver = "Thinkment.Data.SqliteDriver";
		}

		/// <summary>The connection string of the "VelleRix.CD" database.</summary>
		public string DBConnectionString { get; set; }

		/// <summary>The full type name of the ORM driver.</summary>
		public string DBDriver { get; set; }
	}
}
