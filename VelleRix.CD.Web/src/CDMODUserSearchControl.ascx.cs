/*
 * Provides a site search. The dropdown lists the names of the UserSearchType enum, and the button
 * redirects to a URL made from the channel for the chosen name plus the typed keyword. Each string
 * property holds the ID of the channel searched for one category.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using Thinkment.Data;
using VelleRix;
using VelleRix.Controls;

namespace VelleRix.CD.Web
{
    public partial class CDMODUserSearchControl : CDWebControl
    {
        #region 属性定义，绑定用户的模式
        private string companyName;

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }
        private string provide;

        public string Provide
        {
            get { return provide; }
            set { provide = value; }
        }
        private string buy;

        public string Buy
        {
            get { return buy; }
            set { buy = value; }
        }
        private string urgentBuy;

        public string UrgentBuy
        {
            get { return urgentBuy; }
            set { urgentBuy = value; }
        }
        private string orderIndex;

        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }
        private string recruitment;

        public string Recruitment
        {
            get { return recruitment; }
            set { recruitment = value; }
        }
        private string exhibitionInfo;

        public string ExhibitionInfo
        {
            get { return exhibitionInfo; }
            set { exhibitionInfo = value; }
        }
        private string newInfo;

        public string NewInfo
        {
            get { return newInfo; }
            set { newInfo = value; }
        }
        #endregion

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
            // Items are added only on first load and come back from view state on postbacks;
            // calling SearchInfo again would append a second set.
            if (!IsPostBack)
            {
                SearchInfo();
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void SearchInfo()
        {
            UserEnumLibrary.UserSearchType userSearch = new UserEnumLibrary.UserSearchType();//枚举类型,派发用户的搜索内容
            Type enumType = userSearch.GetType();
            // Each enum member becomes one item, with its name as the text and its integer value
            // as the value; SearchButton_Click matches on these names.
            foreach (int i in Enum.GetValues(enumType))
            {
                ListItem item = new ListItem();
                item.Text = Enum.GetName(enumType, i);
                item.Value = i.ToString();
                InfoDropDownList.Items.Add(item);
            }
        }
        protected void SearchButton_Click(object sender, EventArgs e)
        {
            string url = "";
            // An empty box becomes the literal seacherkeynull, which CDMODUserSearchControl's
            // partner list control reads as no keyword, so the URL still has a key segment.
            if (InfoTextBox.Text == "")
            {
                InfoTextBox.Text = "seacherkeynull";
            }
            // Matching is on the item text, so the enum member names must equal these labels
            // exactly. Labels map to properties as written, for example 施工案例 uses UrgentBuy and
            // 产品信息 uses OrderIndex. For example, 新闻信息 with keyword abc gives the full URL of
            // NewInfo followed by abc.html. Any other label leaves url as the empty string.
            switch (InfoDropDownList.SelectedItem.Text.ToString())
            {
                case "供应信息": url = ChannelHelper.GetFullUrl(Provide) + InfoTextBox.Text.Trim() + ".html"; break;

                case "求购信息": url = ChannelHelper.GetFullUrl(Buy) + InfoTextBox.Text.Trim() + ".html"; break;

                case "施工案例": url = ChannelHelper.GetFullUrl(UrgentBuy) + InfoTextBox.Text.Trim() + ".html"; break;

                case "产品信息": url = ChannelHelper.GetFullUrl(OrderIndex) + InfoTextBox.Text.Trim() + ".html"; break;

                case "公司名录": url = ChannelHelper.GetFullUrl(CompanyName) + InfoTextBox.Text.Trim() + ".html"; break;

                case "招聘信息": url = ChannelHelper.GetFullUrl(Recruitment) + InfoTextBox.Text.Trim() + ".html"; break;

                case "展会信息": url = ChannelHelper.GetFullUrl(ExhibitionInfo) + InfoTextBox.Text.Trim() + ".html"; break;

                case "新闻信息": url = ChannelHelper.GetFullUrl(NewInfo) + InfoTextBox.Text.Trim() + ".html"; break;

                default: break;
            }
            Response.Redirect(url);
        }

    }
}
