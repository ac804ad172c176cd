namespace VelleRix.CD.Web
{
    public partial class CDUpdateCommissionerDirectCarControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl EditTable;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.TextBox TextBox2;
        protected global::System.Web.UI.WebControls.TextBox TextBox3;
        protected global::System.Web.UI.WebControls.TextBox TextBox4;
        protected global::System.Web.UI.WebControls.TextBox TitleTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator NameRequiredFieldValidator;
        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;
        protected global::System.Web.UI.WebControls.TextBox CirclesLeave;
        protected global::System.Web.UI.WebControls.TextBox Parties;
        protected global::System.Web.UI.WebControls.TextBox Address;
        protected global::System.Web.UI.WebControls.TextBox PosCode;
        protected global::System.Web.UI.WebControls.TextBox Phone;
        protected global::FredCK.FCKeditorV2.FCKeditor TxtContent;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator ContentValidator;
        protected global::System.Web.UI.WebControls.HyperLink StartHyperLink;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LookTable;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.Label AreaClient;
        protected global::System.Web.UI.WebControls.Label ShowTitle;
        protected global::System.Web.UI.WebControls.Label ShowDes;
        protected global::System.Web.UI.WebControls.Label ShowUrl;
        protected global::System.Web.UI.WebControls.Label ShowNumber;
        protected global::System.Web.UI.WebControls.Label ShowCreate;
        protected global::System.Web.UI.WebControls.Label ShowUpdate;
        protected global::System.Web.UI.WebControls.Label ShowOver;
        protected global::FredCK.FCKeditorV2.FCKeditor ShowEditor;
        protected global::System.Web.UI.WebControls.Panel MessagePanel;
        protected global::System.Web.UI.WebControls.Image WarningImage;
        protected global::System.Web.UI.WebControls.Label MessageLabel;
        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
