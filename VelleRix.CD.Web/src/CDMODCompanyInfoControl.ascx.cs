/*
 * Runs a company registration form. On the first load it stores a captcha code in session and
 * fills the role and industry drop-downs, reading each through the cache when caching is enabled.
 * On submit it checks the captcha, creates the account and company records in one helper call,
 * marks the form finished in view state and redirects to the login page. Any exception on that
 * path is caught and shown through Messages, and the finished flag is cleared so the form can be
 * submitted again. Both lists follow the same cache pattern, keyed by this control's ID.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VelleRix.CD;
using VelleRix.CD.Module.Product;
using Jalterel.Cache;
using VelleRix.CD.Module.CompanyInfo;
using VelleRix.CD.Web.Admin;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 企业信息模块
    /// </summary>
    public partial class CDMODCompanyInfoControl : CDWebControl
    {
        #region 属性

        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// 获取或设置头型样式名, 如果是自定义类型，则使用CustomCssClass属性制定的自定义类型名称
        /// </summary>
        public string MainCssClass
        {
            get
            {
                return mainCssClass;
            }
            set
            {
                mainCssClass = value;
            }
        }

        /// <summary>
        /// 自定义CSS类型，当MainCssClass设定为Custom时启用
        /// </summary>
        public string CustomCssClass
        {
            get
            {
                return customCssClass;
            }
            set
            {
                customCssClass = value;
            }
        }

        /// <summary>
        /// 实际的CSS类型，由HtmlTitleType的设定确定
        /// </summary>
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
        /// <summary>
        /// 企业信息基本Helper
        /// </summary>
        protected CompanyBaseInfoHelper CompanyBaseInfoHelper
        {
            get
            {
                return HelperFactory.GetHelper<CompanyBaseInfoHelper>();
            }
        }
        /// <summary>
        /// 企业行业Helper
        /// </summary>
        protected IndustryHelper IndustryHelper
        {
            get
            {
                return HelperFactory.GetHelper<IndustryHelper>();
            }
        }
        /// <summary>
        /// 门户Helper
        /// </summary>
        protected CDHelper CDHelper
        {
            get
            {
                return HelperFactory.GetHelper<CDHelper>();
            }
        }

        private bool finished;
        /// <summary>
        /// 是否完成
        /// </summary>
        protected bool Finished
        {
            // The getter reads ViewState, so the flag survives postbacks on this page, and it
            // returns false until the setter has run once.
            get
            {
                if (ViewState["$VS_CDMODCompanyInfo_Finished"] != null)
                {
                    return (bool)ViewState["$VS_CDMODCompanyInfo_Finished"];
                }
                return false;
            }
            set
            {
                finished = value;
                ViewState["$VS_CDMODCompanyInfo_Finished"] = finished;
            }
        }

        #endregion

        #region 事件和方法

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. A postback keeps the session captcha the user is
            // answering, and the drop-downs keep their items through view state when it is
            // enabled.
            if (!IsPostBack)
            {
                GenerateRandomCode();
                Initialize();
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            #region 绑定会员角色
            // DistinctionDropDownList 角色的下拉框
            bool enableCache = CDHelper.Config.EnableCache == "true";
            // Caching is on only when the config value is exactly lowercase "true". Otherwise
            // cacheServiceFactory stays null and is never used.
            We7Cache cacheServiceFactory = null;
            if (enableCache)
            {
                cacheServiceFactory = We7Cache.GetCacheService();
            }
            List<Role> roleList = null;
            // 绑定种类
            if (enableCache)
            {
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.Successful;
                // Formatting the key with the control ID gives each instance of the control its
                // own cache entry.
                string cacheKey = string.Format(CacheKeyConstants.Para_CDMODCompanyInfoControl_Role, ID);
                // This check runs before the read, so any entry it removes counts as a miss for
                // this lookup.
                CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheServiceFactory);
                roleList = cacheServiceFactory.RetrieveObject(cacheKey) as List<Role>;
                // A companion entry under the key plus "flag" overrides the default Successful
                // flag when it is present.
                object oFlag = cacheServiceFactory.RetrieveOriginObject(cacheKey + "flag");
                if (oFlag != null)
                {
                    flag = (We7Cache.CacheFlag)oFlag;
                }
                // The roles are reloaded and cached only on a miss while the flag is Successful.
                // With any other flag the list stays null and the drop-down is not bound.
                if (roleList == null && flag == We7Cache.CacheFlag.Successful)
                {
                    roleList = AccountHelper.GetLeaguerRoles();
                    cacheServiceFactory.AddObject(cacheKey, roleList, true);
                }
            }
            else
            {
                roleList = AccountHelper.GetLeaguerRoles();
            }
            // A null list skips binding, leaving whatever items the markup declares.
            if (roleList != null)
            {
                DistinctionDropDownList.DataSource = roleList;
                // Each role shows its Name and posts its ID as the selected value.
                DistinctionDropDownList.DataTextField = "Name";
                DistinctionDropDownList.DataValueField = "ID";
                DistinctionDropDownList.DataBind();
            }
            #endregion

            #region 绑定企业行业
            // IndustryDropDownList 所属行业的下拉框
            List<Module.Product.Industry> industryList = null;
            //仅当启用缓存的时候才从缓存中获取
            if (enableCache)
            {
                We7Cache.CacheFlag flag = We7Cache.CacheFlag.Successful;
                string cacheKey = string.Format(CacheKeyConstants.Para_CDMODCompanyInfoControl_Industry, ID);
                CachesFileMonitor.CheckAndRemoveCache(cacheKey, cacheServiceFactory);
                industryList = cacheServiceFactory.RetrieveObject(cacheKey) as List<Module.Product.Industry>;
                object oFlag = cacheServiceFactory.RetrieveOriginObject(cacheKey + "flag");
                if (oFlag != null)
                {
                    flag = (We7Cache.CacheFlag)oFlag;
                }
                // Same rule as for roles: reload and store only on a miss with a Successful flag,
                // otherwise leave the list null.
                if (industryList == null && flag == We7Cache.CacheFlag.Successful)
                {
                    industryList = IndustryHelper.GetCompanyIndustryRoot();
                    cacheServiceFactory.AddObject(cacheKey, industryList, true);
                }
            }
            else
            {
                industryList = IndustryHelper.GetCompanyIndustryRoot();
            }



            if (industryList != null)
            {
                IndustryDropDownList.DataSource = industryList;
                // Each industry shows its Title and posts its ID.
                IndustryDropDownList.DataTextField = "Title";
                IndustryDropDownList.DataValueField = "ID";
                IndustryDropDownList.DataBind();
            }
        #endregion
    }
    /// <summary>
    /// The code is kept in Session under "AreYouHuman", which RegisterButton_Click compares with
    /// the user's entry.
    /// </summary>
    private void GenerateRandomCode()
    {
        //生成验证码   
        string storeRandomCode = CaptchaImage.GenerateRandomCode();
        Session["AreYouHuman"] = storeRandomCode;
    }
    protected void RegisterButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Once Finished is true in view state, further clicks on this page do nothing, which
            // blocks a second registration.
            if (!Finished)
            {
                object expectedCode = Session["AreYouHuman"];
                // The comparison is exact and case-sensitive, and a missing session value, such as
                // after the session expires, counts as a mismatch. A fresh code is stored before
                // the throw, so the next attempt must match the new one.
                if (expectedCode == null || this.ValidateTextBox.Text != expectedCode.ToString())
                {
                    GenerateRandomCode();
                    throw new Exception("您输入的验证码不正确，请重新输入！");
                }
                this.RegisterCompany();
                this.Finished = true;
                Response.Redirect("/login.aspx");
            }
        }
        catch (Exception ex)
        {
            // Registers a startup call to the page's setpcontrol(2) function under an empty key.
            // Duplicate registrations with the same type and key within one request are ignored.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>setpcontrol(2);</script>");
            this.Messages.ShowMessage("注册出错！错误原因：\r\n" + ex.Message);
            // Clearing the flag lets the user correct the form and submit again.
            this.Finished = false;
        }
    }

    /// <summary>
    /// 插入user表
    /// </summary>
    protected void RegisterCompany()
    {
        Account account = new Account();
        account.DepartmentID = Helper.EmptyGUID;
        account.LoginName = this.NameTextBox.Text;
        // The password comes from RepeatPassTextBox, the second entry box, not from a first
        // password field.
        account.Password = this.RepeatPassTextBox.Text;
        account.CompanyState = 1;
        account.LastName = this.CompanyNameTextBox.Text;
        account.State = 1;

        CompanyBaseInfo companyBaseInfo = new CompanyBaseInfo();
        companyBaseInfo.CompanyName = this.CompanyNameTextBox.Text;

        // Only a true result lets registration continue. A false result clears the name box, sets
        // the validator message and throws, and RegisterButton_Click shows that message.
        bool nameIsFree = CompanyBaseInfoHelper.ExistnterCompany(this.CompanyNameTextBox.Text);
        if (nameIsFree == true)
        {

        }
        else
        {
            this.CompanyNameTextBox.Text = "";
            CompanyNameTextBoxRequiredFieldValidator.ErrorMessage = "此公司名称已存在，请重新输入！";
            throw new Exception("此公司名称已存在，请重新输入！");
        }

        CompanyExtendInfo companyInfo = new CompanyExtendInfo();
        companyInfo.Type = TypeDropDownList.SelectedItem.Text;

        CompanyIndustry companyIndustry = new CompanyIndustry();
        // With nothing selected, companyIndustry and companyBaseInfo keep their default industry
        // fields.
        if (IndustryDropDownList.SelectedIndex != -1)
        {
            companyIndustry.IndustryID = this.IndustryDropDownList.SelectedValue;
            companyIndustry.IndustryText = this.IndustryDropDownList.SelectedItem.ToString();
            companyBaseInfo.IndustryID = companyIndustry.IndustryID;
        }

        CompanyContact enterprisecontact = new CompanyContact();

        // The default role name from config is passed with all five objects to AddCompanyBaseInfo,
        // which creates the records in a single call.
        System.String companyRole = this.CDHelper.Config.DefaultCompanyRole;
        CompanyBaseInfoHelper.AddCompanyBaseInfo(account, companyBaseInfo, companyInfo, companyIndustry, enterprisecontact, companyRole);
    }

    #endregion
    }
}
