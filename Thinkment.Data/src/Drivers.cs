using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace Thinkment.Data
{
	/// <summary>What the mapper needs to know about the SQL of one kind of database.</summary>
	internal interface ISqlDialect
	{
		DbConnection NewConnection(string connectionString);

		/// <summary>The substring function, called as name(field, 1-based start, length).</summary>
		string SubstringFunction { get; }

		/// <summary>Whether the database pages with LIMIT/OFFSET; otherwise rows are skipped while reading.</summary>
		bool LimitOffset { get; }

		/// <summary>Turns a value into what is bound as a parameter.</summary>
		object ToParameter(object value);
	}

	/// <summary>SQLite through Mono.Data.Sqlite ("Data Source=file;Version=3"). A missing file is created on open.</summary>
	public class SqliteDriver : IDbDriver, ISqlDialect
	{
		/// <summary>DateTime values are stored as this text, which sorts and compares as the times do.</summary>
		internal const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

		public IConnection CreateConnection(string connectionString)
		{
			return new Connection(this, this, connectionString);
		}

		/// <summary>Creates the database file by running the schemas' SQL when the file does not exist yet.</summary>
		internal void CreateDatabase(string connectionString, List<string> schemaFiles)
		{
			if (File.Exists(new SqliteConnectionStringBuilder(connectionString).DataSource))
				return;
			using (IConnection c = CreateConnection(connectionString))
				foreach (string schema in schemaFiles)
					c.Update(new SqlStatement(File.ReadAllText(schema)));
		}

		public override string ToString()
		{
			return GetType().FullName;
		}

		DbConnection ISqlDialect.NewConnection(string connectionString)
		{
			return new SqliteConnection(connectionString);
		}

		string ISqlDialect.SubstringFunction
		{
			get { return "substr"; }
		}

		bool ISqlDialect.LimitOffset
		{
			get { return true; }
		}

		object ISqlDialect.ToParameter(object value)
		{
			if (value is DateTime)
				return ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
			return Connection.CommonParameter(value);
		}
	}

	/// <summary>SQL Server through System.Data.SqlClient.</summary>
	public class SqlDbDriver : IDbDriver, ISqlDialect
	{
		public IConnection CreateConnection(string connectionString)
		{
			return new Connection(this, this, connectionString);
		}

		public override string ToString()
		{
			return GetType().FullName;
		}

		DbConnection ISqlDialect.NewConnection(string connectionString)
		{
			return new SqlConnection(connectionString);
		}

		string ISqlDialect.SubstringFunction
		{
			get { return "SUBSTRING"; }
		}

		bool ISqlDialect.LimitOffset
		{
			get { return false; }
		}

		object ISqlDialect.ToParameter(object value)
		{
			return Connection.CommonParameter(value);
		}
	}

	/// <summary>OLE DB (Access/Jet) through System.Data.OleDb.</summary>
	public class OleDbDriver : IDbDriver, ISqlDialect
	{
		public IConnection CreateConnection(string connectionString)
		{
			return new Connection(this, this, connectionString);
		}

		public override string ToString()
		{
			return GetType().FullName;
		}

		DbConnection ISqlDialect.NewConnection(string connectionString)
		{
			return new OleDbConnection(connectionString);
		}

		string ISqlDialect.SubstringFunction
		{
			get { return "MID"; }
		}

		bool ISqlDialect.LimitOffset
		{
			get { return false; }
		}

		object ISqlDialect.ToParameter(object value)
		{
			return Connection.CommonParameter(value);
		}
	}
}
