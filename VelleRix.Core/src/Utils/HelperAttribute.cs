using System;

namespace VelleRix.Utils
{
	/// <summary>Marks a helper class and gives its name, e.g. [Helper("VelleRix.HRHelper")].</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class HelperAttribute : Attribute
	{
		public HelperAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
