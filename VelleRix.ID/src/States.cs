/*
 * Named states with explicit values 0 to 3; None is also the default value.
 */
using System;

namespace VelleRix.ID
{
	#region Enum States
	public enum States
	{
		None = 0,
		Ready = 1,
		Closed = 2,
		Deleted = 3
	}
	#endregion
}
