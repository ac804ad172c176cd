using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Thinkment.Data
{
	/// <summary>
	/// How an entity type maps to its table: the table has the class's name, a column each readable and writable
	/// public property of a plain type, and ID is the key.
	/// </summary>
	internal sealed class Mapping
	{
		private static readonly ConcurrentDictionary<Type, Mapping> mappings = new ConcurrentDictionary<Type, Mapping>();

		internal readonly string Table;
		internal readonly PropertyInfo[] Columns;
		internal readonly PropertyInfo Key;

		private Mapping(Type type)
		{
			Table = type.Name;
			List<PropertyInfo> columns = new List<PropertyInfo>();
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType))
					columns.Add(p);
			Columns = columns.ToArray();
			Key = Find("ID");
		}

		internal static Mapping Of(Type type)
		{
			return mappings.GetOrAdd(type, t => new Mapping(t));
		}

		internal PropertyInfo Find(string name)
		{
			foreach (PropertyInfo p in Columns)
				if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
					return p;
			return null;
		}

		/// <summary>The columns named in fields (all when fields is null); names that are no column are skipped.</summary>
		internal List<PropertyInfo> Select(string[] fields)
		{
			if (fields == null)
				return new List<PropertyInfo>(Columns);
			List<PropertyInfo> list = new List<PropertyInfo>();
			foreach (string f in fields)
			{
				PropertyInfo p = Find(f);
				if (p != null && !list.Contains(p))
					list.Add(p);
			}
			return list;
		}

		internal PropertyInfo RequireKey()
		{
			if (Key == null)
				throw new InvalidOperationException("The type mapped to table " + Table + " has no ID property.");
			return Key;
		}

		/// <summary>[name], with a ] inside doubled.</summary>
		internal static string Quote(string name)
		{
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>Turns a column value as read into the property's type.</summary>
		internal static object FromColumn(object value, Type type)
		{
			if (value == null || value is DBNull)
				return null;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (t.IsInstanceOfType(value))
				return value;
			if (t.IsEnum)
				return Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (t == typeof(DateTime) && value is string)
				return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
			if (t == typeof(Guid))
				return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
			return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}

		private static bool IsPlain(Type type)
		{
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal)
				|| t == typeof(Guid) || t == typeof(byte[]);
		}
	}
}
