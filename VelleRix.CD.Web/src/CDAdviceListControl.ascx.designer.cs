namespace VelleRix.CD.Web
{
    public partial class CDAdviceListControl
    {
        protected global::System.Web.UI.WebControls.Literal StateLiteral;
        protected global::System.Web.UI.WebControls.TextBox SearchSNTextBox;
        protected global::System.Web.UI.WebControls.TextBox SearchTitleTextBox;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton QueryButton;
        protected global::System.Web.UI.WebControls.GridView AdviceListGridView;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pwdDiv;
        protected global::System.Web.UI.WebControls.Label SNLabel;
        protected global::System.Web.UI.WebControls.TextBox PwdTextBox;
        protected global::System.Web.UI.WebControls.Label ErrorLable;
        protected global::System.Web.UI.WebControls.Button SubButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PagerDiv;
        protected global::VelleRix.Controls.Pager AdvicePager;
    }
}
