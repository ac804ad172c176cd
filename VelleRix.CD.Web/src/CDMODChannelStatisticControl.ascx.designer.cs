namespace VelleRix.CD.Web
{
    public partial class CDMODChannelStatisticsControl
    {
        protected global::System.Web.UI.WebControls.Panel AddControl;
    }
}
