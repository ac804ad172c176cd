namespace VelleRix.CD.Web
{
    public partial class CDArticleViewControl
    {
        protected global::System.Web.UI.WebControls.Label RemarkTextLable;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        protected global::VelleRix.Controls.Pager Pager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AttributesDiv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl BtnBac;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl BtnForward;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ToolDiv;
        protected global::System.Web.UI.HtmlControls.HtmlInputText CountLabel;
        protected global::System.Web.UI.WebControls.LinkButton AheadLinkButton;
        protected global::System.Web.UI.WebControls.LinkButton NextLinkButton;
    }
}
