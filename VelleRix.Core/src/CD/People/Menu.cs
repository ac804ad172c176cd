using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>A back-office menu entry; top entries have ParentID EmptyGUID.</summary>
	[Serializable]
	public class MenuItem
	{
		public string ID { get; set; }
		public string ParentID { get; set; }
		public string Href { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public int Type { get; set; }
		/// <summary>Position among its siblings.</summary>
		public int Index { get; set; }

		List<MenuItem> items = new List<MenuItem>();
		/// <summary>The sub-entries (never null); filled by MenuHelper, not stored.</summary>
		public List<MenuItem> Items
		{
			get { return items; }
		}
	}

	/// <summary>The back-office menu tree, stored in the MenuItem table.</summary>
	[Serializable]
	[Helper("VelleRix.MenuHelper")]
	public class MenuHelper : BaseHelper
	{
		/// <summary>The entries under parentID in Index order, each with its whole sub-tree in Items; never null.</summary>
		public List<MenuItem> GetMenuList(string parentID)
		{
			List<MenuItem> list = Assistant.List<MenuItem>(new Criteria(CriteriaType.Equal, "ParentID", parentID), new Order[] { new Order("Index") });
			foreach (MenuItem item in list)
				item.Items.AddRange(GetMenuList(item.ID));
			return list;
		}
	}
}
