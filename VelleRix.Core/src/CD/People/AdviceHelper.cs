using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using Thinkment.Data;
using VelleRix.Utils;

namespace VelleRix.CD
{
	/// <summary>Visitors' advices: storing, numbering, looking up and the notice mail.</summary>
	[Serializable]
	[Helper("VelleRix.AdviceHelper")]
	public class AdviceHelper : BaseHelper
	{
		const int PasswordLookup = 9999;

		/// <summary>Stores a new advice under a new ID and returns it.</summary>
		public Advice AddAdvice(Advice advice)
		{
			if (Helper.IsEmptyID(advice.ID))
				advice.ID = Helper.CreateNewID();
			Assistant.Insert(advice);
			return advice;
		}

		/// <summary>The advice, or null.</summary>
		public Advice GetAdvice(string id)
		{
			List<Advice> list = Assistant.List<Advice>(new Criteria(CriteriaType.Equal, "ID", id), null, 0, 1);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>Writes the listed fields of the advice with this ID.</summary>
		public void UpdateAdvice(Advice advice, string[] fields)
		{
			advice.Updated = DateTime.Now;
			List<string> f = new List<string>(fields);
			f.Add("Updated");
			Assistant.Update(advice, f.ToArray());
		}

		/// <summary>The number of advices the account has written.</summary>
		public int GetAdviceCountByAccount(string accountID)
		{
			return Assistant.Count<Advice>(new Criteria(CriteriaType.Equal, "UserID", accountID));
		}

		/// <summary>A page of the account's advices, newest first; never null.</summary>
		public List<Advice> GetAdvicesByAccount(string accountID, int from, int count)
		{
			return Assistant.List<Advice>(new Criteria(CriteriaType.Equal, "UserID", accountID), new Order[] { new Order("CreateDate", OrderMode.Desc) }, from, count);
		}

		public void DeleteAdvice(List<string> ids)
		{
			foreach (string id in ids)
				Assistant.Delete(new Advice { ID = id });
		}

		/// <summary>The content-model XML the advice was entered with ("" when unknown).</summary>
		public string GetAdviceModel(string adviceID)
		{
			Advice a = GetAdvice(adviceID);
			return a == null || a.ModelXml == null ? "" : a.ModelXml;
		}

		/// <summary>The next advice number: one more than the highest given so far.</summary>
		public int CreateArticleSN()
		{
			List<Advice> last = Assistant.List<Advice>(null, new Order[] { new Order("SN", OrderMode.Desc) }, 0, 1, "SN");
			return last.Count > 0 ? last[0].SN + 1 : 1;
		}

		/// <summary>
		/// The public list filters on State and IsShow. The password lookup (IsShow 9999) instead
		/// needs MyQueryPwd together with an SN or a title, whatever the advice's state. Null
		/// when the lookup names no advice.
		/// </summary>
		static Criteria QueryCriteria(AdviceQuery q)
		{
			Criteria c = new Criteria(CriteriaType.None);
			if (!string.IsNullOrEmpty(q.AdviceTypeID))
				c.Add(CriteriaType.Equal, "TypeID", q.AdviceTypeID);
			if (q.SN > 0)
				c.Add(CriteriaType.Equal, "SN", q.SN);
			if (!string.IsNullOrEmpty(q.Title))
				c.Add(CriteriaType.Like, "Title", "%" + q.Title + "%");
			if (q.IsShow == PasswordLookup)
			{
				if (q.SN <= 0 && string.IsNullOrEmpty(q.Title))
					return null;
				c.Add(CriteriaType.Equal, "MyQueryPwd", q.MyQueryPwd ?? "");
			}
			else
			{
				c.Add(CriteriaType.Equal, "State", q.State);
				c.Add(CriteriaType.Equal, "IsShow", q.IsShow);
			}
			return c;
		}

		public int QueryAdviceCountByAll(AdviceQuery query)
		{
			Criteria c = QueryCriteria(query);
			return c == null ? 0 : Assistant.Count<Advice>(c);
		}

		/// <summary>A page of the matching advices, newest first; never null.</summary>
		public List<Advice> GetAdviceByQuery(AdviceQuery query, int from, int count)
		{
			Criteria c = QueryCriteria(query);
			if (c == null)
				return new List<Advice>();
			return Assistant.List<Advice>(c, new Order[] { new Order("CreateDate", OrderMode.Desc) }, from, count);
		}

		/// <summary>
		/// Mails the new advice to the site's notice address over the SMTP server in the site
		/// settings. Does nothing when no notice address is set.
		/// </summary>
		public void SendNotifyMail(string id)
		{
			Advice a = GetAdvice(id);
			var cfg = CDHelper.Instance.Config;
			if (a == null || string.IsNullOrEmpty(cfg.NotifyMail))
				return;
			StringBuilder body = new StringBuilder();
			body.AppendLine("编号：" + a.SN);
			body.AppendLine("标题：" + a.Title);
			body.AppendLine("时间：" + a.CreateDate);
			body.AppendLine();
			body.AppendLine(a.Content);
			using (MailMessage m = new MailMessage(cfg.MailFrom, cfg.NotifyMail, "新反馈：" + a.Title, body.ToString()))
			using (SmtpClient smtp = new SmtpClient(cfg.MailServer, cfg.MailPort))
			{
				m.BodyEncoding = m.SubjectEncoding = Encoding.UTF8;
				smtp.Send(m);
			}
		}
	}
}
