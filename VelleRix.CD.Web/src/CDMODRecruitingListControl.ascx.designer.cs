namespace VelleRix.CD.Web
{
    public partial class CDMODRecruitingListControl
    {
        protected global::System.Web.UI.WebControls.DataList RecruitingDataList;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;

        protected global::VelleRix.Controls.Pager RecruitingPager;
    }
}
