using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Stores the records of the files attached to articles.</summary>
	[Helper("VelleRix.AttachmentHelper")]
	public class AttachmentHelper : BaseHelper
	{
		public void AddAttachment(Attachment attachment)
		{
			if (string.IsNullOrEmpty(attachment.ID))
				attachment.ID = Helper.CreateNewID();
			Assistant.Insert(attachment);
		}

		/// <summary>The attachments of an article, oldest first (an empty list when none).</summary>
		public List<Attachment> GetAttachments(string articleID)
		{
			return Assistant.List<Attachment>(new Criteria(CriteriaType.Equal, "ArticleID", articleID),
				new Order[] { new Order("Created") });
		}

		public void DeleteAttachment(string id)
		{
			Attachment a = new Attachment();
			a.ID = id;
			Assistant.Delete(a);
		}
	}
}
