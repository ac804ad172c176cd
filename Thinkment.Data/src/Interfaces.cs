using System;
using System.Data;

namespace Thinkment.Data
{
	/// <summary>A database of a data source: its driver and connection string.</summary>
	public interface IDatabase
	{
		IDbDriver DbDriver { get; }

		string ConnectionString { get; }

		/// <summary>Same as DbDriver.CreateConnection(ConnectionString).</summary>
		IConnection CreateConnection();
	}

	/// <summary>Makes connections of one kind of database. ToString() gives the driver's full type name.</summary>
	public interface IDbDriver
	{
		IConnection CreateConnection(string connectionString);
	}

	/// <summary>
	/// One open connection. With <see cref="IsTransaction"/> set, every statement runs inside a transaction that
	/// <see cref="Commit"/> or <see cref="Rollback"/> ends (the next statement begins another); a second Commit or
	/// Rollback does nothing. Dispose rolls back what was not committed.
	/// </summary>
	public interface IConnection : IDisposable
	{
		bool IsTransaction { get; set; }

		IDbDriver Driver { get; }

		void Commit();

		void Rollback();

		/// <summary>Executes the statement as a non-query; returns the rows affected.</summary>
		int Update(SqlStatement statement);

		/// <summary>Executes the statement as a query; returns its rows.</summary>
		DataTable Query(SqlStatement statement);
	}
}
