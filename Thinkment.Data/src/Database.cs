using System.Collections.Generic;

namespace Thinkment.Data
{
	/// <summary>A database of a data-source file, with the entity types it holds.</summary>
	internal sealed class Database : IDatabase
	{
		internal readonly List<string> TypeNames = new List<string>();

		/// <summary>The schemas (.sql) of the data-source files naming this database; run when it is first opened and its SQLite file does not exist yet.</summary>
		internal readonly List<string> SchemaFiles = new List<string>();

		internal Database(IDbDriver driver, string connectionString)
		{
			DbDriver = driver;
			ConnectionString = connectionString;
		}

		public IDbDriver DbDriver { get; internal set; }

		public string ConnectionString { get; internal set; }

		/// <summary>The driver for callers that open their own connections on ConnectionString: the database is made first, as by CreateConnection.</summary>
		IDbDriver IDatabase.DbDriver
		{
			get
			{
				Make();
				return DbDriver;
			}
		}

		public IConnection CreateConnection()
		{
			Make();
			return DbDriver.CreateConnection(ConnectionString);
		}

		void Make()
		{
			lock (SchemaFiles)
			{
				if (SchemaFiles.Count > 0 && DbDriver is SqliteDriver)
					((SqliteDriver)DbDriver).CreateDatabase(ConnectionString, SchemaFiles);
				SchemaFiles.Clear();
			}
		}
	}
}
