using System;
using System.Web.UI;

namespace VelleRix.CD
{
	/// <summary>
	/// The base of the site's pages. A page builds its controls in OnPageCreate (while the page initialises, so
	/// they take part in view state and events); a page that needs an account sends a visitor who is not signed
	/// in to the error page with t=permission.
	/// </summary>
	public class BasePage : Page
	{
		/// <summary>The page that reports errors (ErrorReportor), with id and t in its query.</summary>
		public const string ErrorPageUrl = "/ErrorReportor.aspx";

		/// <summary>Whether only a signed-in account may see the page.</summary>
		protected virtual bool NeedAnAccount
		{
			get { return true; }
		}

		/// <summary>Adds the page's controls.</summary>
		protected virtual void OnPageCreate()
		{
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (NeedAnAccount && Session[AccountHelper.AccountSessionKey] == null)
				Response.Redirect(ErrorPageUrl + "?t=permission");
			else
				OnPageCreate();
		}
	}
}
