using System;
using VelleRix.UserEnumLibrary;

namespace VelleRix
{
	/// <summary>
	/// Reads and writes the EnumState string of a record: 20 characters, a run of two-digit
	/// slots, each holding the code of one enum value (its position in the enum).
	/// </summary>
	public static class StateManagement
	{
		const int StateLength = 20;

		/// <summary>The state of a new record: every slot "00".</summary>
		public static string StateInitialize()
		{
			return new string('0', StateLength);
		}

		/// <summary>The two-digit code of an enum value, e.g. "01".</summary>
		public static string ConvertEnumToStr(Enum value)
		{
			return Convert.ToInt32(value).ToString("00");
		}

		/// <summary>
		/// The state with the slot of <paramref name="business"/> set to <paramref name="value"/>;
		/// a null or short state is first filled up with "0".
		/// </summary>
		public static string StateProcess(string enumState, Business business, int value)
		{
			string state = (enumState ?? "").PadRight(StateLength, '0');
			int start = VelleRix.CD.UserEnumLibrary.Position[(int)business];
			return state.Substring(0, start) + value.ToString("00") + state.Substring(start + 2);
		}

		/// <summary>
		/// The value in the slot of <paramref name="business"/>, boxed as the enum that slot holds
		/// (see Business); a missing slot reads as "00".
		/// </summary>
		public static object GetStateValueEnum(string state, Business business)
		{
			string padded = (state ?? "").PadRight(StateLength, '0');
			int code = int.Parse(padded.Substring(VelleRix.CD.UserEnumLibrary.Position[(int)business], 2));
			return Enum.ToObject(SlotType(business), code);
		}

		/// <summary>The name of the value in the slot of <paramref name="business"/>, e.g. "Provide".</summary>
		public static string GetStateName(string state, Business business)
		{
			return GetStateValueEnum(state, business).ToString();
		}

		static Type SlotType(Business business)
		{
			switch (business)
			{
				case Business.Article: return typeof(ArticleType);
				case Business.CompanyProduct: return typeof(CompanyProductType);
				case Business.SitePartnership_Subscriber_ValidateStyle: return typeof(SiteValidateStyle);
				case Business.ChannelPartnership_AutoUsering: return typeof(SiteAutoUsering);
				case Business.Commend: return typeof(VelleRix.CD.UserEnumLibrary.CompanyBaseInfoType);
				default: return typeof(VelleRix.CD.UserEnumLibrary.RecruitingType);
			}
		}
	}
}
