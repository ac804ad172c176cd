namespace Thinkment.Data
{
	/// <summary>One ORDER BY column, ascending unless told.</summary>
	public class Order
	{
		public Order()
		{ }

		public Order(string name) : this(name, OrderMode.Asc)
		{ }

		public Order(string name, OrderMode mode)
		{
			Name = name;
			Mode = mode;
		}

		public string Name { get; set; }

		public OrderMode Mode { get; set; }
	}

	/// <summary>One selected column; with <see cref="Adorns.Distinct"/> the rows are distinct.</summary>
	public class ListField
	{
		public string FieldName { get; set; }

		public Adorns Adorn { get; set; }
	}
}
