using System.Collections.Generic;

namespace Thinkment.Data
{
	/// <summary>
	/// A WHERE condition: the node's own comparison (none for a group type), joined by <see cref="Mode"/> with the
	/// children in <see cref="Criterias"/>. Children added by <see cref="AddOr"/> form one OR group, which is
	/// joined by AND with the rest.
	/// </summary>
	public class Criteria
	{
		private readonly List<Criteria> criterias = new List<Criteria>();

		internal readonly List<Criteria> OrCriterias = new List<Criteria>();

		public Criteria() : this(CriteriaType.None)
		{ }

		public Criteria(CriteriaType type) : this(type, null, null)
		{ }

		public Criteria(CriteriaType type, string field, object value)
		{
			Type = type;
			Field = field;
			Value = value;
		}

		internal CriteriaType Type { get; private set; }

		internal string Field { get; private set; }

		internal object Value { get; private set; }

		/// <summary>The nested conditions.</summary>
		public List<Criteria> Criterias
		{
			get { return criterias; }
		}

		/// <summary>Joins the own condition with the children; And unless set.</summary>
		public CriteriaMode Mode { get; set; }

		/// <summary><see cref="Adorns.SubString"/> compares the field's part from <see cref="Start"/> of <see cref="Length"/>.</summary>
		public Adorns Adorn { get; set; }

		/// <summary>0-based start of the compared part.</summary>
		public int Start { get; set; }

		public int Length { get; set; }

		/// <summary>Adds a child condition, joined by <see cref="Mode"/>.</summary>
		public void Add(CriteriaType type, string field, object value)
		{
			criterias.Add(new Criteria(type, field, value));
		}

		/// <summary>Adds a child condition to the OR group of this node.</summary>
		public void AddOr(CriteriaType type, string field, object value)
		{
			Criteria c = new Criteria(type, field, value);
			criterias.Add(c);
			OrCriterias.Add(c);
		}
	}
}
