namespace Ixdario.Data
{
	/// <summary>The comparisons and sort orders a content-model condition can name.</summary>
	public enum CriteriaType
	{
		EQ,
		NE,
		LT,
		LE,
		GT,
		GE,
		LIKE,
		NOTLIKE,
		DESC,
		ASC
	}
}
