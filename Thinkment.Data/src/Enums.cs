namespace Thinkment.Data
{
	/// <summary>
	/// The comparison of a <see cref="Criteria"/>. Several names carry one meaning, because callers spell them
	/// differently.
	/// </summary>
	public enum CriteriaType
	{
		/// <summary>A pure group: no condition of its own, only its children.</summary>
		None = 0,
		/// <summary>Same as <see cref="None"/>.</summary>
		Null = None,
		/// <summary>Same as <see cref="None"/>; the children are joined by the group's Mode (And by default).</summary>
		And = None,
		/// <summary>Always true: a group that matches every row unless its children say otherwise.</summary>
		True = None,
		/// <summary>field = value (IS NULL for a null value).</summary>
		Equal = 1,
		/// <summary>Same as <see cref="Equal"/>.</summary>
		Equals = Equal,
		/// <summary>Same as <see cref="Equal"/>.</summary>
		Propertys = Equal,
		/// <summary>field &lt;&gt; value (IS NOT NULL for a null value).</summary>
		NotEqual = 2,
		/// <summary>Same as <see cref="NotEqual"/>.</summary>
		NotEquals = NotEqual,
		/// <summary>Same as <see cref="NotEqual"/>.</summary>
		NotEqualsWith = NotEqual,
		/// <summary>field LIKE value; the caller puts the wildcards into the value.</summary>
		Like = 3,
		/// <summary>field &gt; value.</summary>
		GreatThan = 4,
		/// <summary>
		/// The field's period still runs at the value: field &gt; value (callers pass "now" on Overdue, as the
		/// twin query does with <see cref="GreatThan"/>).
		/// </summary>
		Middle = GreatThan,
		/// <summary>field &lt; value.</summary>
		LessThan = 5,
		/// <summary>field &lt;= value.</summary>
		LessThanOrEqual = 6
	}

	/// <summary>How a criteria's own condition and its children are joined.</summary>
	public enum CriteriaMode
	{
		And,
		Or
	}

	/// <summary>What is done to a field before it is compared or selected.</summary>
	public enum Adorns
	{
		/// <summary>The field as it is.</summary>
		None = 0,
		/// <summary>On a <see cref="ListField"/>: SELECT DISTINCT.</summary>
		Distinct = 1,
		/// <summary>On a <see cref="Criteria"/>: compares the part of the field from Start (0-based) of Length characters.</summary>
		SubString = 2,
		/// <summary>Same as <see cref="SubString"/>.</summary>
		Substring = SubString,
		/// <summary>Same as <see cref="SubString"/>.</summary>
		AStart = SubString,
		/// <summary>Same as <see cref="SubString"/> (callers give Start and Length with it as with AStart).</summary>
		Right = SubString
	}

	/// <summary>The direction of an <see cref="Order"/>.</summary>
	public enum OrderMode
	{
		Asc = 0,
		ASC = Asc,
		Desc = 1,
		DESC = Desc
	}
}
