namespace VelleRix.CD.Web
{
    public partial class CDMODSwatchListControl
    {
        protected global::System.Web.UI.WebControls.DataList SwatchListDataList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        protected global::VelleRix.Controls.Pager ArticlesPager;
    }
}
