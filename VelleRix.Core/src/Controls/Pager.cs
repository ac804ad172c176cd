using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jalterel.Cache;

namespace VelleRix.Controls
{
	/// <summary>
	/// A pager for lists bound on the server: it writes one link per page, each posting back, and on
	/// that postback sets PageIndex and raises Fired so the list rebinds its page. PageSize,
	/// RecorderCount and PageIndex are kept in view state across postbacks.
	/// </summary>
	public class Pager : WebControl, IPostBackEventHandler
	{
		/// <summary>Raised after a page link was clicked and PageIndex set to its page.</summary>
		public event EventHandler Fired;

		public Pager()
			: base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Rows per page.</summary>
		public int PageSize
		{
			get { object o = ViewState["PageSize"]; return o == null ? 0 : (int)o; }
			set { ViewState["PageSize"] = value; }
		}

		/// <summary>
		/// Rows in the whole list. A list that comes from the site's cache does not count its rows again,
		/// so the count last set for this pager on the same URL stands until it is set anew, on a postback too.
		/// </summary>
		public int RecorderCount
		{
			get
			{
				object o = ViewState["RecorderCount"];
				if (o == null)
				{
					We7Cache.Entry e = We7Cache.GetCacheService().GetEntry(CountKey);
					o = e == null ? null : e.Value;
				}
				return o == null ? 0 : (int)o;
			}
			set { ViewState["RecorderCount"] = value; We7Cache.GetCacheService().AddObject(CountKey, value, false); }
		}

		string CountKey
		{
			get { return "Pager_" + UniqueID; }
		}

		/// <summary>The current page, counted from 0.</summary>
		public int PageIndex
		{
			get { object o = ViewState["PageIndex"]; return o == null ? 0 : (int)o; }
			set { ViewState["PageIndex"] = value; }
		}

		/// <summary>The first row of the current page, counted from 0.</summary>
		public int Begin
		{
			get { return PageIndex * PageSize; }
		}

		/// <summary>The rows on the current page; negative when PageIndex lies past the last page.</summary>
		public int Count
		{
			get { return Math.Min(PageSize, RecorderCount - Begin); }
		}

		/// <summary>
		/// Called after PageSize, RecorderCount or PageIndex are set. Begin and Count are worked out
		/// from them whenever they are read, so they are already current.
		/// </summary>
		public void FreshMyself()
		{
		}

		int PageCount
		{
			get { return PageSize <= 0 ? 0 : (RecorderCount + PageSize - 1) / PageSize; }
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			for (int i = 0; i < PageCount; i++)
			{
				if (i == PageIndex)
				{
					writer.Write("<span>" + (i + 1) + "</span> ");
				}
				else
				{
					writer.Write("<a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) + "\">" + (i + 1) + "</a> ");
				}
			}
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			PageIndex = int.Parse(eventArgument);
			if (Fired != null)
				Fired(this, EventArgs.Empty);
		}
	}
}
