namespace VelleRix.CD.Web
{
    public partial class CDAddAdviceControl
    {
        protected global::System.Web.UI.WebControls.Label InvalidMsgLabel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl FormTable;
        protected global::Jalterel.Core.ContentModel.ContentModelControl AdviceContentModelControl;
        protected global::System.Web.UI.WebControls.TextBox ValidateTextBox;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img;
        protected global::System.Web.UI.WebControls.Button SaveButton;
        protected global::System.Web.UI.WebControls.CheckBox IsShowCheckBox;
        protected global::System.Web.UI.WebControls.Label SNLabel;
        protected global::System.Web.UI.WebControls.TextBox PassWordTextBox;
        protected global::System.Web.UI.WebControls.Button PassWordButton;
    }
}
