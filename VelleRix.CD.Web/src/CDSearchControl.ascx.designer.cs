namespace VelleRix.CD.Web
{
    public partial class CDSearchControl
    {
        protected global::System.Web.UI.WebControls.TextBox Header;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
