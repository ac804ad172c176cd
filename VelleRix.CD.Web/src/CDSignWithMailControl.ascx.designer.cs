namespace VelleRix.CD.Web
{
    public partial class CDSignWithMailControl
    {
        protected global::System.Web.UI.WebControls.Panel SigninPanel;
        protected global::System.Web.UI.WebControls.Label UserLabel;
        protected global::System.Web.UI.WebControls.TextBox LoginNameTextBox;
        protected global::System.Web.UI.WebControls.Label PasswordLabel;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.CheckBox LoginMailCheckBox;
        protected global::System.Web.UI.WebControls.Button LoginButton;
        protected global::System.Web.UI.WebControls.Label MessageLabel;
        protected global::System.Web.UI.WebControls.Panel SignoutPanel;
        protected global::System.Web.UI.WebControls.Label AccountLabel;
        protected global::System.Web.UI.WebControls.Label ActionLabel;
        protected global::System.Web.UI.WebControls.Button LoginMailButton;
        protected global::System.Web.UI.WebControls.LinkButton SignoutButton;
    }
}
