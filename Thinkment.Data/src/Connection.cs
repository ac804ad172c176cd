/*
 * Wraps one database connection from the dialect and runs statements on it, opening it on the
 * first command. While IsTransaction is set, the first command also starts a transaction that
 * every later command joins. Update and Query both go through Command, which binds each value
 * through the dialect's ToParameter. Commit or Rollback clears the transaction so the next command
 * can start a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Thinkment.Data
{
	/// <summary>The connection that every driver hands out; it opens on its first statement.</summary>
	internal sealed class Connection : IConnection
	{
		private readonly IDbDriver driver;
		private readonly ISqlDialect dialect;
		private readonly DbConnection connection;
		/// <summary>
		/// Null until the first command under IsTransaction; Commit and Rollback set it back to
		/// null.
		/// </summary>
		private DbTransaction transaction;

		internal Connection(IDbDriver driver, ISqlDialect dialect, string connectionString)
		{
			this.driver = driver;
			this.dialect = dialect;
			connection = dialect.NewConnection(connectionString);
		}

		public bool IsTransaction { get; set; }

		public IDbDriver Driver
		{
			get { return driver; }
		}

		internal ISqlDialect Dialect
		{
			get { return dialect; }
		}

		public void Commit()
		{
			if (transaction != null)
			{
				transaction.Commit();
				transaction.Dispose();
				transaction = null;
			}
		}

		public void Rollback()
		{
			if (transaction != null)
			{
				transaction.Rollback();
				transaction.Dispose();
				transaction = null;
			}
		}

		public void Dispose()
		{
			try
			{
				// Uncommitted work is rolled back first; the finally still disposes the connection
				// when Rollback throws.
				Rollback();
			}
			finally
			{
				connection.Dispose();
			}
		}

		public int Update(SqlStatement statement)
		{
			using (DbCommand command = Command(statement))
				return command.ExecuteNonQuery();
		}

		public DataTable Query(SqlStatement statement)
		{
			using (DbCommand command = Command(statement))
			using (DbDataReader reader = command.ExecuteReader())
			{
				DataTable table = new DataTable();
				table.Load(reader);
				return table;
			}
		}

		private DbCommand Command(SqlStatement statement)
		{
			// With null values no @p parameters are added; the statement's own named parameters
			// are bound instead.
			DbCommand command = Command(statement.SqlClause, null);
			command.CommandType = statement.CommandType;
			foreach (KeyValuePair<string, object> p in statement.Parameters)
				AddParameter(command, p.Key, p.Value);
			return command;
		}

		/// <summary>A command of the given SQL whose parameters @p0, @p1 … take the values in order.</summary>
		internal DbCommand Command(string sql, List<object> values)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			// This is checked on every command, so setting IsTransaction after earlier commands
			// covers only the later ones.
			if (IsTransaction && transaction == null)
				transaction = connection.BeginTransaction();
			DbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = transaction;
			if (values != null)
				for (int i = 0; i < values.Count; i++)
					AddParameter(command, "@p" + i, values[i]);
			return command;
		}

		private void AddParameter(DbCommand command, string name, object value)
		{
			DbParameter p = command.CreateParameter();
			p.ParameterName = name;
			p.Value = dialect.ToParameter(value);
			command.Parameters.Add(p);
		}

		/// <summary>null as DBNull and an enum as its Int32; other values as they are.</summary>
		internal static object CommonParameter(object value)
		{
			// Example: an enum member whose value is 3 becomes the Int32 3; Convert.ToInt32 throws
			// when the enum's value does not fit in Int32.
			if (value == null)
				return DBNull.Value;
			if (value is Enum)
				return Convert.ToInt32(value);
			return value;
		}
	}
}
