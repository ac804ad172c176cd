namespace Thinkment.Data
{
	/// <summary>The comparison of a <see cref="Criteria"/>.</summary>
	public enum CriteriaType
	{
		/// <summary>A pure group: no condition of its own, only its children, joined by the group's Mode (And by default).</summary>
		None = 0,
		/// <summary>field = value (IS NULL for a null value).</summary>
		Equal = 1,
		/// <summary>field &lt;&gt; value (IS NOT NULL for a null value).</summary>
		NotEqual = 2,
		/// <summary>field LIKE value; the caller puts the wildcards into the value.</summary>
		Like = 3,
		/// <summary>field &gt; value.</summary>
		GreaterThan = 4,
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
		SubString = 2
	}

	/// <summary>The direction of an <see cref="Order"/>.</summary>
	public enum OrderMode
	{
		Asc = 0,
		Desc = 1
	}
}
