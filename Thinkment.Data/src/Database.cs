using System.Collections.Generic;

namespace Thinkment.Data
{
	/// <summary>A database of a data-source file, with the entity types it holds.</summary>
	internal sealed class Database : IDatabase
	{
		internal readonly List<string> TypeNames = new List<string>();

		internal Database(IDbDriver driver, string connectionString)
		{
			DbDriver = driver;
			ConnectionString = connectionString;
		}

		public IDbDriver DbDriver { get; internal set; }

		public string ConnectionString { get; internal set; }

		public IConnection CreateConnection()
		{
			return DbDriver.CreateConnection(ConnectionString);
		}
	}
}
