namespace VelleRix.CD.Web
{
    public partial class CDSESearchResultControl
    {
        protected global::System.Web.UI.WebControls.Repeater rpResult;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        protected global::VelleRix.Controls.Pager PhotosPager;
    }
}
