/*
 * Holds configurable captions, a post-back target and CSS class choices for a simple login form.
 * On every load, postbacks included, it copies the captions and target onto the form's two labels
 * and its submit button.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    public partial class CDLoginOutSiteControl : System.Web.UI.UserControl
    {

        private string userTitle;

        public string UserTitle
        {
            get { return userTitle; }
            set { userTitle = value; }
        }
        private string userName;

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string passwordTitle;

        public string PasswordTitle
        {
            get { return passwordTitle; }
            set { passwordTitle = value; }
        }
        private string passwordName;

        public string PasswordName
        {
            get { return passwordName; }
            set { passwordName = value; }
        }
        private string submitTitle;

        public string SubmitTitle
        {
            get { return submitTitle; }
            set { submitTitle = value; }
        }
        private string postUrl;

        public string PostUrl
        {
            get { return postUrl; }
            set { postUrl = value; }
        }
        private string mainCssClass;

        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }
        private string customCssClass;

        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }

        /// <summary>
        /// Resolves the class to emit. The value "Custom" in MainCssClass selects CustomCssClass,
        /// so Main "Custom" with Custom "blue" gives "blue". Any other value, null included, is
        /// returned as it stands.
        /// </summary>
        public string CssClass
        {
            get
            {
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }

        /// <summary>
        /// Runs on every request, postbacks included, so property values set before load always
        /// reach the controls. An unset PostUrl leaves the button posting back to its own page
        /// instead of to another page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            UserLabel.Text = UserTitle;
            PasswordLabel.Text = PasswordTitle;
            SubmitButton.PostBackUrl = PostUrl;
            SubmitButton.Text = SubmitTitle;
        }
    }
}
