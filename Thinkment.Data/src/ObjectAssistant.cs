using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Thinkment.Data
{
	/// <summary>
	/// Reads and writes entities. The data-source XML (Objects/Database[@name,@driver,@connectionString]/Object[@type])
	/// names the databases and the entity types each holds; a type listed nowhere goes to the only database when
	/// just one is loaded. The forms that take an <see cref="IConnection"/> run on that connection (and its transaction).
	/// </summary>
	public class ObjectAssistant
	{
		private readonly Dictionary<string, IDatabase> databases = new Dictionary<string, IDatabase>();
		private string loadedConnectionString;
		private string loadedDriver;

		#region data sources

		/// <summary>Loads every XML data-source file of the folder.</summary>
		public void LoadDataSource(string folder)
		{
			foreach (string file in Directory.GetFiles(folder))
				if (string.Equals(Path.GetExtension(file), ".xml", StringComparison.OrdinalIgnoreCase))
					LoadFromFile(file);
		}

		/// <summary>
		/// Loads the folder's data sources; the database dbName takes the connection string and driver given to
		/// <see cref="LoadDBConnectionString"/> before.
		/// </summary>
		public void LoadDataSource(string folder, string dbName)
		{
			LoadDataSource(folder);
			if (loadedConnectionString == null)
				return;
			IDatabase found;
			Database db;
			if (databases.TryGetValue(dbName, out found))
				db = (Database)found;
			else
				databases[dbName] = db = new Database(null, null);
			db.ConnectionString = loadedConnectionString;
			if (!string.IsNullOrEmpty(loadedDriver))
				db.DbDriver = CreateDriver(loadedDriver);
			if (db.DbDriver == null)
				throw new InvalidOperationException("No driver is given for database " + dbName + ".");
		}

		/// <summary>
		/// Loads one data-source file. "{$App}" in its connection strings stands for the application's base folder
		/// (the web root under ASP.NET). Its schema is the .sql file of the same name beside it: an SQLite database
		/// whose file does not exist when it is first opened is created from the schemas of all files naming it.
		/// </summary>
		public void LoadFromFile(string file)
		{
			string schema = Path.ChangeExtension(file, ".sql");
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (XmlElement node in doc.SelectNodes("/Objects/Database"))
			{
				string name = node.GetAttribute("name");
				IDbDriver driver = CreateDriver(node.GetAttribute("driver"));
				string connectionString = node.GetAttribute("connectionString").Replace("{$App}", AppFolder);
				IDatabase found;
				Database db;
				if (databases.TryGetValue(name, out found))
				{
					db = (Database)found;
					db.DbDriver = driver;
					db.ConnectionString = connectionString;
				}
				else
					databases[name] = db = new Database(driver, connectionString);
				foreach (XmlElement o in node.SelectNodes("Object"))
				{
					string type = o.GetAttribute("type");
					int comma = type.IndexOf(',');
					db.TypeNames.Add((comma < 0 ? type : type.Substring(0, comma)).Trim());
				}
				if (File.Exists(schema))
					db.SchemaFiles.Add(schema);
			}
		}

		static string AppFolder
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}

		/// <summary>The connection string and driver (its full type name) that the next LoadDataSource(folder, dbName) gives dbName.</summary>
		public void LoadDBConnectionString(string connectionString, string driver)
		{
			loadedConnectionString = connectionString;
			loadedDriver = driver;
		}

		/// <summary>The loaded databases by name.</summary>
		public Dictionary<string, IDatabase> GetDatabases()
		{
			return databases;
		}

		private static IDbDriver CreateDriver(string name)
		{
			Type type = typeof(ObjectAssistant).Assembly.GetType(name) ?? Type.GetType(name);
			if (type == null || !typeof(IDbDriver).IsAssignableFrom(type))
				throw new ArgumentException("Unknown database driver: " + name);
			return (IDbDriver)Activator.CreateInstance(type);
		}

		private IDatabase DatabaseOf(Type type)
		{
			foreach (IDatabase db in databases.Values)
				if (((Database)db).TypeNames.Contains(type.FullName))
					return db;
			if (databases.Count == 1)
				foreach (IDatabase db in databases.Values)
					return db;
			throw new InvalidOperationException("No database is loaded for " + type.FullName + ".");
		}

		private Connection Open(Type type)
		{
			return (Connection)DatabaseOf(type).CreateConnection();
		}

		#endregion

		#region reading

		/// <summary>The number of rows that match (all rows for null).</summary>
		public int Count<T>(Criteria criteria)
		{
			Mapping map = Mapping.Of(typeof(T));
			using (Connection c = Open(typeof(T)))
			{
				List<object> values = new List<object>();
				string sql = "SELECT COUNT(*) FROM " + Mapping.Quote(map.Table) + Where(criteria, values, c.Dialect);
				using (DbCommand command = c.Command(sql, values))
					return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture);
			}
		}

		public List<T> List<T>(Criteria criteria)
		{
			return List<T>(criteria, null, 0, 0, (string[])null);
		}

		public List<T> List<T>(Criteria criteria, Order[] orders)
		{
			return List<T>(criteria, orders, 0, 0, (string[])null);
		}

		/// <summary>At most count rows (all for 0) after skipping the first from rows.</summary>
		public List<T> List<T>(Criteria criteria, Order[] orders, int from, int count)
		{
			return List<T>(criteria, orders, from, count, (string[])null);
		}

		/// <summary>As List(criteria, orders, from, count), reading only the listed fields.</summary>
		public List<T> List<T>(Criteria criteria, Order[] orders, int from, int count, params string[] fields)
		{
			return Read<T>(criteria, orders, from, count, fields, false);
		}

		/// <summary>As List(criteria, orders, from, count), reading only the listed fields; Distinct on any makes the rows distinct.</summary>
		public List<T> List<T>(Criteria criteria, Order[] orders, int from, int count, ListField[] listFields)
		{
			if (listFields == null)
				return Read<T>(criteria, orders, from, count, null, false);
			string[] fields = new string[listFields.Length];
			bool distinct = false;
			for (int i = 0; i < listFields.Length; i++)
			{
				fields[i] = listFields[i].FieldName;
				distinct |= listFields[i].Adorn == Adorns.Distinct;
			}
			return Read<T>(criteria, orders, from, count, fields, distinct);
		}

		/// <summary>Fills the object from its row, found by ID.</summary>
		public void Select(object obj)
		{
			Select(obj, null);
		}

		/// <summary>Fills the listed fields of the object from its row, found by ID.</summary>
		public void Select(object obj, string[] fields)
		{
			Type type = obj.GetType();
			Mapping map = Mapping.Of(type);
			using (Connection c = Open(type))
			{
				List<object> values = new List<object>();
				string sql = SelectSql(map, map.Select(fields), false, ByID(obj, map), null, values, c.Dialect);
				using (DbCommand command = c.Command(sql, values))
				using (DbDataReader reader = command.ExecuteReader())
					if (reader.Read())
						Fill(obj, map, reader);
			}
		}

		private List<T> Read<T>(Criteria criteria, Order[] orders, int from, int count, string[] fields, bool distinct)
		{
			Mapping map = Mapping.Of(typeof(T));
			List<T> list = new List<T>();
			using (Connection c = Open(typeof(T)))
			{
				List<object> values = new List<object>();
				string sql = SelectSql(map, map.Select(fields), distinct, criteria, orders, values, c.Dialect);
				int skip = from;
				if (c.Dialect.LimitOffset && (from > 0 || count > 0))
				{
					sql += " LIMIT " + (count > 0 ? count : -1).ToString(CultureInfo.InvariantCulture)
						+ " OFFSET " + from.ToString(CultureInfo.InvariantCulture);
					skip = 0;
				}
				using (DbCommand command = c.Command(sql, values))
				using (DbDataReader reader = command.ExecuteReader())
					while ((count <= 0 || list.Count < count) && reader.Read())
					{
						if (skip > 0)
						{
							skip--;
							continue;
						}
						T item = (T)Activator.CreateInstance(typeof(T));
						Fill(item, map, reader);
						list.Add(item);
					}
			}
			return list;
		}

		private static void Fill(object obj, Mapping map, DbDataReader reader)
		{
			for (int i = 0; i < reader.FieldCount; i++)
			{
				PropertyInfo p = map.Find(reader.GetName(i));
				if (p == null)
					continue;
				object value = Mapping.FromColumn(reader.GetValue(i), p.PropertyType);
				if (value != null || !p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null)
					p.SetValue(obj, value, null);
			}
		}

		private static string SelectSql(Mapping map, List<PropertyInfo> columns, bool distinct, Criteria criteria, Order[] orders, List<object> values, ISqlDialect dialect)
		{
			StringBuilder sql = new StringBuilder(distinct ? "SELECT DISTINCT " : "SELECT ");
			for (int i = 0; i < columns.Count; i++)
				sql.Append(i == 0 ? "" : ", ").Append(Mapping.Quote(columns[i].Name));
			sql.Append(" FROM ").Append(Mapping.Quote(map.Table)).Append(Where(criteria, values, dialect));
			if (orders != null && orders.Length > 0)
			{
				sql.Append(" ORDER BY ");
				for (int i = 0; i < orders.Length; i++)
					sql.Append(i == 0 ? "" : ", ").Append(Mapping.Quote(orders[i].Name))
						.Append(orders[i].Mode == OrderMode.Desc ? " DESC" : " ASC");
			}
			return sql.ToString();
		}

		#endregion

		#region writing

		public void Insert(object obj)
		{
			using (Connection c = Open(obj.GetType()))
				Insert(c, obj, null);
		}

		public void Insert(IConnection connection, object obj)
		{
			Insert(connection, obj, null);
		}

		/// <summary>Inserts the object's listed fields (all for null) on the connection.</summary>
		public void Insert(IConnection connection, object obj, string[] fields)
		{
			Mapping map = Mapping.Of(obj.GetType());
			List<PropertyInfo> columns = map.Select(fields);
			List<object> values = new List<object>();
			StringBuilder names = new StringBuilder();
			StringBuilder marks = new StringBuilder();
			foreach (PropertyInfo p in columns)
			{
				names.Append(names.Length == 0 ? "" : ", ").Append(Mapping.Quote(p.Name));
				marks.Append(marks.Length == 0 ? "" : ", ").Append(Parameter(values, p.GetValue(obj, null)));
			}
			string sql = "INSERT INTO " + Mapping.Quote(map.Table) + " (" + names + ") VALUES (" + marks + ")";
			Execute((Connection)connection, sql, values);
		}

		/// <summary>Writes all fields of the object to its row, found by ID; returns the rows changed.</summary>
		public int Update(object obj)
		{
			return Update(obj, (string[])null, (Criteria)null);
		}

		/// <summary>Writes the listed fields of the object to its row, found by ID.</summary>
		public int Update(object obj, params string[] fields)
		{
			return Update(obj, fields, null);
		}

		/// <summary>Writes the listed fields (all for null) to the rows that match (the object's row for null).</summary>
		public int Update(object obj, string[] fields, Criteria criteria)
		{
			using (Connection c = Open(obj.GetType()))
				return Update(c, obj, fields, criteria);
		}

		public int Update(IConnection connection, object obj, string[] fields)
		{
			return Update(connection, obj, fields, null);
		}

		/// <summary>Writes the listed fields (all for null) to the rows that match (the object's row for null), on the connection.</summary>
		public int Update(IConnection connection, object obj, string[] fields, Criteria criteria)
		{
			Mapping map = Mapping.Of(obj.GetType());
			Connection c = (Connection)connection;
			List<object> values = new List<object>();
			StringBuilder sql = new StringBuilder("UPDATE ").Append(Mapping.Quote(map.Table)).Append(" SET ");
			bool first = true;
			foreach (PropertyInfo p in map.Select(fields))
			{
				if (p == map.Key)
					continue;
				sql.Append(first ? "" : ", ").Append(Mapping.Quote(p.Name)).Append(" = ").Append(Parameter(values, p.GetValue(obj, null)));
				first = false;
			}
			if (first)
				return 0;
			sql.Append(Where(criteria ?? ByID(obj, map), values, c.Dialect));
			return Execute(c, sql.ToString(), values);
		}

		/// <summary>Deletes the object's row, found by ID; true when a row went.</summary>
		public bool Delete(object obj)
		{
			using (Connection c = Open(obj.GetType()))
				return Delete(c, obj);
		}

		public bool Delete(IConnection connection, object obj)
		{
			Mapping map = Mapping.Of(obj.GetType());
			Connection c = (Connection)connection;
			List<object> values = new List<object>();
			string sql = "DELETE FROM " + Mapping.Quote(map.Table) + Where(ByID(obj, map), values, c.Dialect);
			return Execute(c, sql, values) > 0;
		}

		/// <summary>Deletes the rows that match (all rows for null).</summary>
		public void DeleteList<T>(Criteria criteria)
		{
			using (Connection c = Open(typeof(T)))
				DeleteList<T>(c, criteria);
		}

		public void DeleteList<T>(IConnection connection, Criteria criteria)
		{
			Mapping map = Mapping.Of(typeof(T));
			Connection c = (Connection)connection;
			List<object> values = new List<object>();
			Execute(c, "DELETE FROM " + Mapping.Quote(map.Table) + Where(criteria, values, c.Dialect), values);
		}

		private static Criteria ByID(object obj, Mapping map)
		{
			PropertyInfo key = map.RequireKey();
			return new Criteria(CriteriaType.Equal, key.Name, key.GetValue(obj, null));
		}

		private static int Execute(Connection c, string sql, List<object> values)
		{
			using (DbCommand command = c.Command(sql, values))
				return command.ExecuteNonQuery();
		}

		#endregion

		#region criteria

		private static string Parameter(List<object> values, object value)
		{
			values.Add(value);
			return "@p" + (values.Count - 1).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>" WHERE …" for the criteria, or "" when it sets no condition.</summary>
		private static string Where(Criteria criteria, List<object> values, ISqlDialect dialect)
		{
			string condition = criteria == null ? null : Condition(criteria, values, dialect);
			return condition == null ? "" : " WHERE " + condition;
		}

		/// <summary>
		/// The node's own comparison joined by Mode with its children, then AND the OR group of the children added
		/// by AddOr; null when there is no condition at all.
		/// </summary>
		private static string Condition(Criteria criteria, List<object> values, ISqlDialect dialect)
		{
			List<string> parts = new List<string>();
			if (criteria.Type != CriteriaType.None)
				parts.Add(Comparison(criteria, values, dialect));
			List<string> ors = new List<string>();
			foreach (Criteria child in criteria.Criterias)
			{
				string s = Condition(child, values, dialect);
				if (s != null)
					(criteria.OrCriterias.Contains(child) ? ors : parts).Add(s);
			}
			string result = parts.Count == 0 ? null : "(" + string.Join(criteria.Mode == CriteriaMode.Or ? " OR " : " AND ", parts.ToArray()) + ")";
			if (ors.Count > 0)
			{
				string or = "(" + string.Join(" OR ", ors.ToArray()) + ")";
				result = result == null ? or : "(" + result + " AND " + or + ")";
			}
			return result;
		}

		private static string Comparison(Criteria criteria, List<object> values, ISqlDialect dialect)
		{
			string field = Mapping.Quote(criteria.Field);
			if (criteria.Adorn == Adorns.SubString)
				field = dialect.SubstringFunction + "(" + field + ", " + (criteria.Start + 1).ToString(CultureInfo.InvariantCulture)
					+ ", " + criteria.Length.ToString(CultureInfo.InvariantCulture) + ")";
			if (criteria.Value == null && criteria.Type == CriteriaType.Equal)
				return field + " IS NULL";
			if (criteria.Value == null && criteria.Type == CriteriaType.NotEqual)
				return field + " IS NOT NULL";
			string op;
			switch (criteria.Type)
			{
				case CriteriaType.Equal: op = " = "; break;
				case CriteriaType.NotEqual: op = " <> "; break;
				case CriteriaType.Like: op = " LIKE "; break;
				case CriteriaType.GreaterThan: op = " > "; break;
				case CriteriaType.LessThan: op = " < "; break;
				case CriteriaType.LessThanOrEqual: op = " <= "; break;
				default: throw new NotSupportedException("Criteria type " + criteria.Type);
			}
			return field + op + Parameter(values, criteria.Value);
		}

		#endregion
	}
}
