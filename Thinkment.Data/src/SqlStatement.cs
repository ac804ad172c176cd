using System.Collections.Generic;
using System.Data;

namespace Thinkment.Data
{
	/// <summary>Given SQL with its named parameters, run by <see cref="IConnection"/>.</summary>
	public class SqlStatement
	{
		internal readonly List<KeyValuePair<string, object>> Parameters = new List<KeyValuePair<string, object>>();

		public SqlStatement()
		{
			CommandType = CommandType.Text;
		}

		public SqlStatement(string sql) : this()
		{
			SqlClause = sql;
		}

		public string SqlClause { get; set; }

		public CommandType CommandType { get; set; }

		/// <summary>Sets the value of the parameter that the SQL names as @name.</summary>
		public void SetParameter(string name, object value)
		{
			Parameters.Add(new KeyValuePair<string, object>(name.StartsWith("@") ? name : "@" + name, value));
		}
	}
}
