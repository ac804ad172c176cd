namespace VelleRix.CD
{
	/// <summary>
	/// VelleRix.Utils.HelperAttribute under the name the helpers in VelleRix.CD.* reach
	/// without importing VelleRix.Utils, e.g. [Helper("VelleRix.DataSharing.IDClientHelper")].
	/// </summary>
	public class HelperAttribute : VelleRix.Utils.HelperAttribute
	{
		public HelperAttribute(string name) : base(name)
		{
		}
	}
}
