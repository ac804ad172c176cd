namespace VelleRix.CD.Web
{
    public partial class CDLoginOutSiteControl
    {
        protected global::System.Web.UI.WebControls.Label UserLabel;
        protected global::System.Web.UI.WebControls.Label PasswordLabel;
        protected global::System.Web.UI.WebControls.Button SubmitButton;
    }
}
