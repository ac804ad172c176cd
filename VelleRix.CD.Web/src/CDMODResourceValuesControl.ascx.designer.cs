namespace VelleRix.CD.Web
{
    public partial class CDMODResourceValuesControl
    {
        protected global::System.Web.UI.WebControls.Label UpdateTimeLabel;
        protected global::System.Web.UI.WebControls.Label ChannelNameLabel;
        protected global::System.Web.UI.WebControls.Label CountLabel;
        protected global::System.Web.UI.WebControls.HyperLink ResourceHyperLink;
        protected global::System.Web.UI.WebControls.Label NumberLabel;
    }
}
