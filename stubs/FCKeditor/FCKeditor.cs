// Stands in for the rich-text editor control FredCK.FCKeditorV2.FCKeditor: a plain <textarea> whose
// text (HTML as typed) is the editor's Value and comes back in Value on each postback.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;

namespace FredCK.FCKeditorV2
{
    [ValidationProperty("Value")]
    public class FCKeditor : Control, IPostBackDataHandler
    {
        /// <summary>The edited text; kept in view state and replaced by the posted text.</summary>
        public string Value
        {
            get { return (string)ViewState["Value"] ?? ""; }
            set { ViewState["Value"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" rows=\"15\" cols=\"80\">\r\n"
                + HttpUtility.HtmlEncode(Value) + "</textarea>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted != null)
                Value = posted;
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
