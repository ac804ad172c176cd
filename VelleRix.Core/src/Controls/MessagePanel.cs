using System.Web;
using System.Web.UI;

namespace VelleRix.Controls
{
	/// <summary>
	/// Shows one error or message to the user on the response that set it, as a div of class "error"
	/// or "message"; it writes nothing while neither is set.
	/// </summary>
	public class MessagePanel : Control
	{
		string text;
		string kind;

		/// <summary>Shows <paramref name="error"/> as an error.</summary>
		public void ShowError(string error)
		{
			text = error;
			kind = "error";
		}

		/// <summary>Shows <paramref name="message"/> as a notice.</summary>
		public void ShowMessage(string message)
		{
			text = message;
			kind = "message";
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (string.IsNullOrEmpty(text))
				return;
			writer.Write("<div id=\"" + ClientID + "\" class=\"" + kind + "\">"
				+ HttpUtility.HtmlEncode(text).Replace("\r\n", "<br />") + "</div>");
		}
	}
}
