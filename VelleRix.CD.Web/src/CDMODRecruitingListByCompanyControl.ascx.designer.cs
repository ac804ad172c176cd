namespace VelleRix.CD.Web
{
    public partial class CDMODRecruitingListByCompanyControl
    {
        protected global::System.Web.UI.WebControls.DataList RecruitingDataList;
    }
}
