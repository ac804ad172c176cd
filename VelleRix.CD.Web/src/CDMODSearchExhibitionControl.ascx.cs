/*
 * Collects exhibition search terms from two text boxes and two date inputs and redirects to a
 * search URL under the bound channel. SaveButton_Click joins the four values in a fixed order
 * (title, address, start, finish), puts "ExhibitHelper" between them and uses "AllHelper" for any
 * empty one. It then appends ".html" to the channel's full URL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

namespace VelleRix.CD.Web
{
    public class CDMODSearchExhibitionControl : CDWebControl
    {
        private string bindColumnID;

        /// <summary>
        /// The getter runs the stored value through FormatChannelGUID on each read; the setter
        /// keeps it raw.
        /// </summary>
        public string BindColumnID {
            get {
                return base.FormatChannelGUID(this.bindColumnID);
            }
            set {
                this.bindColumnID = value;
            }
        }


        private string mainCssClass;

        public string MainCssClass {
            get {
                return mainCssClass;
            }
            set {
                mainCssClass = value;
            }
        }

        private string customCssClass;

        public string CustomCssClass {
            get {
                return customCssClass;
            }
            set {
                customCssClass = value;
            }
        }

        /// <summary>
        /// Returns CustomCssClass only when MainCssClass is exactly "Custom"; otherwise
        /// MainCssClass is returned as is.
        /// </summary>
        public string CssClass
        {
            get
            {
                if (this.MainCssClass == "Custom")
                    return this.CustomCssClass;
                else
                    return this.MainCssClass;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Example: title "expo" with the rest empty gives
        /// expoExhibitHelperAllHelperExhibitHelperAllHelperExhibitHelperAllHelper.html after the
        /// channel URL. The text boxes are trimmed, so a whitespace-only entry counts as empty,
        /// while the date inputs are compared and appended untrimmed.
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            StringBuilder parm=new StringBuilder();
            if (SearcherTitleTextBox.Text.Trim() != "")
            {
                parm.Append(SearcherTitleTextBox.Text.Trim());
            }
            else
            {
                parm.Append("AllHelper");
            }
            parm.Append("ExhibitHelper");
            if (SearcheraddressTextBox.Text.Trim() != "")
            {
                parm.Append(SearcheraddressTextBox.Text.Trim());
            }
            else
            {
                parm.Append("AllHelper");
            }
            parm.Append("ExhibitHelper");
            if (StartTimeText.Value != "")
            {
                parm.Append(StartTimeText.Value);
            }
            else
            {
                parm.Append("AllHelper");
            }
            parm.Append("ExhibitHelper");
            if (FinishTimeText.Value != "")
            {
                parm.Append(FinishTimeText.Value);
            }
            else
            {
                parm.Append("AllHelper");
            }

            String url=this.ChannelHelper.GetFullUrl(BindColumnID)+parm.ToString()+".html";

            Response.Redirect(url);
        }
        protected System.Web.UI.WebControls.TextBox SearcherTitleTextBox;
        protected System.Web.UI.WebControls.TextBox SearcheraddressTextBox;
        protected System.Web.UI.HtmlControls.HtmlInputText StartTimeText;
        protected System.Web.UI.HtmlControls.HtmlInputText FinishTimeText;
        protected System.Web.UI.WebControls.Button SaveButton;
    }
}
