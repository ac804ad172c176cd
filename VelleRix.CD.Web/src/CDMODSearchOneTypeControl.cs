/*
 * Renders a one-field search box whose label depends on SearcherType. On submit it redirects to a
 * list page whose file name carries the keyword. SaveButton_Click builds that URL from the
 * BindColumnID channel's full URL. In web-shop mode it also inserts an account ID ahead of an
 * "AccountHelper" separator, taking the ID from the request or parsing it from the current page's
 * file name.
 */
using System; 
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VelleRix.CD.Web
{
    public class CDMODSearchOneTypeControl : VelleRix.CD.CDWebControl
    {
        protected Label SearcherNameLabel;
        protected TextBox SearcherTitleTextBox;
        protected Button SaveButton;

        /// <summary>
        /// 是否在网上商城部署模式
        /// </summary>
        private string ifApplyWebShop;
        public string IfApplyWebShop
        {
            get { return ifApplyWebShop; }
            set { ifApplyWebShop = value; }
        }
        //绑定到栏目id
        private string bindColumnID;
        public string BindColumnID
        {
            get { return FormatChannelGUID(bindColumnID); }
            set { bindColumnID = value; }
        }
        private int searcherType;
        public int SearcherType
        {
            get { return searcherType; }
            set { searcherType = value; }
        }
        private string mainCssClass;
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }
        private string customCssClass;
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
        public string CssClass
        {
            get
            {
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            CreateControls();
        }

        private void CreateControls()
        {
            // Values 0 to 7 each set a label, and any other value leaves the label text as it is.
            switch (SearcherType)
            {
                case 0:
                    SearcherNameLabel.Text = "供应信息：";
                    break;
                case 1:
                    SearcherNameLabel.Text = "求购信息：";
                    break;
                case 2:
                    SearcherNameLabel.Text = "施工案例：";
                    break;
                case 3:
                    SearcherNameLabel.Text = "产品信息：";
                    break;
                case 4:
                    SearcherNameLabel.Text = "公司名字：";
                    break;
                case 5:
                    SearcherNameLabel.Text = "招聘信息：";
                    break;
                case 6:
                    SearcherNameLabel.Text = "展会信息：";
                    break;
                case 7:
                    SearcherNameLabel.Text = "新闻信息：";
                    break;
                default:
                    break;
            }
        }

       
 
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            string typeTitle, href = "";
            typeTitle = this.SearcherTitleTextBox.Text.Trim();
            //解决查询关键字为空时报错的问题
            if (typeTitle == "")
            {
                // An empty keyword is replaced by this fixed token, so the page name is never just
                // ".html".
                typeTitle = "seacherkeynull";
            }
            //如果是网上商城部署模式
            if (IfApplyWebShop != null && IfApplyWebShop == "-1")
            {
                string accountID = "";
                // The Request indexer looks through the query string, form, cookies and server
                // variables for AccountID.
                if (this.Request["AccountID"] != null)
                {
                    accountID = this.Request["AccountID"].ToString();
                }
                else
                {
                    // Example: the path "/shop/49275AccountHelperpumps.html" becomes
                    // "49275AccountHelperpumps" once the folder and extension are removed, and
                    // splitting on "AccountHelper" yields "49275". A name that is empty or is only
                    // "AccountHelper" leaves no pieces, and indexing [0] then throws.
                    string path = this.Context.Request.Path;
                    int slashIndex = path.LastIndexOf("/");
                    if (slashIndex > -1)
                    {
                        path = path.Remove(0, slashIndex + 1);
                    }
                    int dotIndex = path.LastIndexOf(".");
                    if (dotIndex > -1)
                    {
                        path = path.Remove(dotIndex, path.Length - dotIndex);
                    }
                    accountID = path.Split(new string[] { "AccountHelper" }, StringSplitOptions.RemoveEmptyEntries)[0];
                }

                //按照“htt//.....AccountHelper49275.html”的格式拼串 
                href = this.ChannelHelper.GetFullUrl(BindColumnID) + accountID + "AccountHelper" + typeTitle + ".html";
                
            }
            else
            {
                // Outside web-shop mode the page name is only the keyword, for example
                // "/sell/valve.html".
                href = this.ChannelHelper.GetFullUrl(BindColumnID) + typeTitle + ".html";
            }
            //跳转到相应查询分类信息列表页面
            this.Response.Redirect(href);
        }
    }
}
