/*
 * Shows either a sign-in form or, once signed in, the account name with an optional admin link and
 * a sign-out link. LoginButton_Click checks the entered name and password and, on success, writes
 * the account ID into the session; on failure it shows a message. It then calls FreshPanel, which
 * switches panels by IsSignin. The name Administrator, matched case-insensitively, is checked
 * against the site admin password and stored as the empty GUID, and FreshPanel labels an empty
 * account ID as the built-in administrator. A separate mail-login button posts to PostBackUrl and
 * is shown only when its checkbox is ticked at refresh time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;

namespace VelleRix.CD.Web
{
    public partial class CDSignWithMailControl : CDWebControl
    {
        private string userTitle;

        public string UserTitle
        {
            get { return userTitle; }
            set { userTitle = value; }
        }
        private string passwordTitle;

        public string PasswordTitle
        {
            get { return passwordTitle; }
            set { passwordTitle = value; }
        }
        private string submitTitle;

        public string SubmitTitle
        {
            get { return submitTitle; }
            set { submitTitle = value; }
        }
        private string logoutTitle;

        public string LogoutTitle
        {
            get { return logoutTitle; }
            set { logoutTitle = value; }
        }
        private string adminTitle;

        public string AdminTitle
        {
            get { return adminTitle; }
            set { adminTitle = value; }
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
        private string postBackUrl;

        public string PostBackUrl
        {
            get { return postBackUrl; }
            set { postBackUrl = value; }
        }
        private string mailFormUser;

        public string MailFormUser
        {
            get { return mailFormUser; }
            set { mailFormUser = value; }
        }
        private string mailFormPassword;

        public string MailFormPassword
        {
            get { return mailFormPassword; }
            set { mailFormPassword = value; }
        }

        /// <summary>
        /// 获取用户名
        /// </summary>
        /// <returns></returns>
        public string user()
        {
            // Returns the login name with surrounding spaces removed, matching what
            // LoginButton_Click uses.
            return LoginNameTextBox.Text.Trim();
        }

        /// <summary>
        ///获取密码
        /// </summary>
        /// <returns></returns>
        public string password()
        {
            // Trims the password, whereas LoginButton_Click checks it as typed. A password with
            // leading or trailing spaces therefore differs between the two.
            return PasswordTextBox.Text.Trim();
        }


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

     

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Panels are refreshed here only on first load. The click handlers call FreshPanel
            // themselves, so a sign-in or sign-out shows on that same response.
            if (!IsPostBack) { FreshPanel(); }
        }

        private void FreshPanel()
        {
            SigninPanel.Visible = !IsSignin;
            SignoutPanel.Visible = IsSignin;

            // Read only when FreshPanel runs. Ticking the box therefore shows the mail button only
            // after a later refresh, such as a login or sign-out click.
            if (LoginMailCheckBox.Checked)
            {
                LoginMailButton.Visible = true;
            }
            else
            {
                LoginMailButton.Visible = false;

            }

            if (IsSignin) //用户已登录
            {
                string aID = CurrentAccount;
                if (Helper.IsEmptyID(aID))
                {
                    AccountLabel.Text = "管理员（内置帐号）";
                }
                else
                {
                    // Loads only the name fields. The label then reads "Last First(login)", last
                    // name first.
                    Account a = HelperFactory.GetHelper<AccountHelper>().GetAccount(CurrentAccount, "FirstName", "LastName", "LoginName");
                    AccountLabel.Text = string.Format("{0} {1}({2})", a.LastName, a.FirstName, a.LoginName);
                }

                // A null, empty or whitespace-only AdminTitle leaves no link. Otherwise the label
                // links to /administration.aspx in a new window.
                if (AdminTitle != null &&AdminTitle.Trim().Length>0 )
                {
                    this.ActionLabel.Text = string.Format("<a href='{0}' target=_blank>{1}</a>", "/administration.aspx", this.AdminTitle);
                }
                else
                {
                    this.ActionLabel.Text = "";
                }
            
            }
            else //未登录
            {
                UserLabel.Text = UserTitle;
                PasswordLabel.Text = PasswordTitle;
                LoginButton.Text = SubmitTitle;
            }
        }

        private void ShowMessage(string s)
        {
            MessageLabel.Visible = true;
            MessageLabel.Text = s;
        }

        /// <summary>
        /// Hides any earlier error message, which FreshPanel alone would leave visible.
        /// </summary>
        protected void SignoutButton_Click(object sender, EventArgs e)
        {
            SignOut();
            FreshPanel();
            MessageLabel.Visible = false;
        }

        public void LoginButton_Click(object sender, EventArgs e)
        {
            string userName = LoginNameTextBox.Text.Trim();
            string password = PasswordTextBox.Text;

            // The comparison ignores case, so "administrator" also takes this branch and never
            // reaches the account lookup.
            if (String.Compare(userName, "Administrator", true) == 0)
            {
                if (CDHelper.AdminPasswordIsValid(password))
                {
                    Session[AccountHelper.AccountSessionKey] = Helper.EmptyGUID;
                }
                else
                {
                    ShowMessage("密码错误。");
                }
            }
            else
            {
                AccountHelper accountHelper = HelperFactory.GetHelper<AccountHelper>();
                Account a = accountHelper.GetAccountByLoginName(userName);
                // Checks run in this order: missing account, wrong password, state not Normal. The
                // session is written only when all pass, so a failed attempt leaves any existing
                // session value as it was.
                if (a == null)
                {
                    ShowMessage("指定的用户不存在。");
                }
                else if (!accountHelper.IsValidPassword(a, password))
                {
                    ShowMessage("密码不正确。");
                }
                else if (a.State != AccountState.Normal)
                {
                    ShowMessage("该帐户不可用。");
                }
                else
                {
                    Session[AccountHelper.AccountSessionKey] = a.ID;
                }
            }

            // Runs after success and failure alike, so the panels always match the session at the
            // end of the click.
            FreshPanel();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included, so the mail button always posts to the
            // configured page.
            LoginMailButton.PostBackUrl = PostBackUrl;
        }


    }
}
