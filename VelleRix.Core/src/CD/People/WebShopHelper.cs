using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>One entry of a shop's menu (Configuration/ShopManage/ChannelTag.xml).</summary>
	[Serializable]
	public class ShopSetting
	{
		public string ChannelName { get; set; }
		public int Index { get; set; }
	}

	/// <summary>One named setting of an account's web shop, such as "Shop.ShopLogoPath".</summary>
	[Serializable]
	public class ShopValue
	{
		public string ID { get; set; }
		public string AccountID { get; set; }
		public string Name { get; set; }
		public string Value { get; set; }
	}

	/// <summary>The settings of the members' web shops.</summary>
	[Serializable]
	[Helper("VelleRix.WebShopHelper")]
	public class WebShopHelper : BaseHelper
	{
		/// <summary>The account's shop setting of this name, or null when it has none.</summary>
		public string GetValues(string accountID, string key)
		{
			Criteria c = new Criteria(CriteriaType.Equal, "AccountID", accountID);
			c.Add(CriteriaType.Equal, "Name", key);
			List<ShopValue> list = Assistant.List<ShopValue>(c, null, 0, 1);
			return list.Count > 0 ? list[0].Value : null;
		}
	}
}
