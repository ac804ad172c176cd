using System;

namespace VelleRix.CD
{
	/// <summary>
	/// A visitor's feedback ("advice"). The form's content-model fields are copied onto the
	/// properties of the same name, so the advice models use the KeyItem names Title and Content.
	/// </summary>
	[Serializable]
	public class Advice
	{
		public string ID { get; set; }
		public string TypeID { get; set; }
		public string UserID { get; set; }
		public string Title { get; set; }
		public string Content { get; set; }
		public string ModelXml { get; set; }
		public string EnumState { get; set; }
		public string CurProcessState { get; set; }
		/// <summary>The number the visitor quotes to look the advice up.</summary>
		public int SN { get; set; }
		/// <summary>With SN, lets the visitor see the advice while it is not public.</summary>
		public string MyQueryPwd { get; set; }
		/// <summary>-1 new, 0 answered.</summary>
		public int State { get; set; }
		/// <summary>1 public, 0 only through SN and password.</summary>
		public int IsShow { get; set; }
		public int ReplyCount { get; set; }
		public DateTime CreateDate { get; set; }
		public DateTime Updated { get; set; }
		/// <summary>The link that lists set for display; not stored.</summary>
		public string AdviceUrl { get; set; }
	}

	/// <summary>An advice list's filter; kept in ViewState.</summary>
	[Serializable]
	public class AdviceQuery
	{
		public string AdviceTypeID { get; set; }
		public string Title { get; set; }
		public string MyQueryPwd { get; set; }
		public int State { get; set; }
		/// <summary>9999 asks for the password lookup (SN or Title with MyQueryPwd) instead of the public list.</summary>
		public int IsShow { get; set; }
		public int SN { get; set; }
	}

	/// <summary>A kind of advice and the content model of its form.</summary>
	[Serializable]
	public class AdviceType
	{
		public string ID { get; set; }
		public string Title { get; set; }
		public string ModelXml { get; set; }
	}

	/// <summary>One step in the processing of an advice (or article).</summary>
	[Serializable]
	public class ProcessHistory
	{
		public string ID { get; set; }
		/// <summary>The advice or article processed.</summary>
		public string ObjectID { get; set; }
		/// <summary>The level (layer) of the process that this step was taken at.</summary>
		public string CurLayerNO { get; set; }
		public string ProcessDirectionText { get; set; }
		public string ProcessText { get; set; }
		public string ProcessAccountID { get; set; }
		public string Remark { get; set; }
		public DateTime UpdateDate { get; set; }
		/// <summary>Set by the list for display; not stored.</summary>
		public string ProcessingText { get; set; }
		/// <summary>Set by the list for display; not stored.</summary>
		public int ItemNum { get; set; }

		/// <summary>Describes the step given the level it went on to ("0" when it was the last).</summary>
		public string GetProcessingText(string layerNo)
		{
			string text = "第" + CurLayerNO + "级处理";
			return layerNo == "0" ? text + "，办结" : text + "，转第" + layerNo + "级";
		}
	}
}
