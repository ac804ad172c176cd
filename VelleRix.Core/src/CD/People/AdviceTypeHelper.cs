using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Advice types and the content models of their forms.</summary>
	[Serializable]
	[Helper("VelleRix.AdviceTypeHelper")]
	public class AdviceTypeHelper : BaseHelper
	{
		/// <summary>The form's content-model XML of the advice type ("" when unknown).</summary>
		public string GetAdviceModel(string typeID)
		{
			List<AdviceType> list = Assistant.List<AdviceType>(new Criteria(CriteriaType.Equal, "ID", typeID), null, 0, 1, "ModelXml");
			return list.Count > 0 && list[0].ModelXml != null ? list[0].ModelXml : "";
		}
	}

	/// <summary>The processing steps recorded for advices and articles.</summary>
	[Serializable]
	[Helper("VelleRix.ArticleProcessHistoryHelper")]
	public class ArticleProcessHistoryHelper : BaseHelper
	{
		/// <summary>The steps taken on the object, oldest first; never null.</summary>
		public ProcessHistory[] GetArticleProcessHistorys(string objectID)
		{
			return Assistant.List<ProcessHistory>(new Criteria(CriteriaType.Equal, "ObjectID", objectID), new Order[] { new Order("UpdateDate") }).ToArray();
		}

		/// <summary>One step, or null.</summary>
		public ProcessHistory GetArticleProcessHistory(string id)
		{
			List<ProcessHistory> list = Assistant.List<ProcessHistory>(new Criteria(CriteriaType.Equal, "ID", id), null, 0, 1);
			return list.Count > 0 ? list[0] : null;
		}
	}
}
