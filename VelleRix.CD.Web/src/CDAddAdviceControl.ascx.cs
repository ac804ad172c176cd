/*
 * Collects a visitor's advice entry through a content-model form, optionally behind a captcha and
 * a keyword filter, and saves it as a new Advice record. Page_Load fills the form from the advice
 * type's model XML and puts a captcha code in Session. SaveButton_Click checks the code and the
 * content; then SaveArticleModel and InsertAdvice copy the form's key/value pairs onto an Advice
 * by reflection and add it. The new ID is kept in ViewState as AdviceID, which marks success and
 * lets PassWordButton_Click later set a query password and visibility on the same record. Messages
 * for every outcome go to InvalidMsgLabel.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VelleRix.CD;
using VelleRix;
using VelleRix.CD.Web.Admin;
using System.Reflection;
using Jalterel.Core.ContentModel;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 文章发布表单的基础控件。
    /// 它特意继承自文章表单控件，从而已获得了很多功能。
    /// 而且这个控件可以放在任何模板页里。
    /// 按其模板的基类不同分为：WebForm,MasterPage。
    /// 分发放不同的目录。
    /// </summary>
    public partial class CDAddAdviceControl : CDWebControl
    {
        #region 属性传值
        /// <summary>
        /// Selects the advice type: new advice gets it as TypeID, and InitControls loads this
        /// type's model XML when no advice ID is stored.
        /// </summary>
        private string bindTypeID;
        public string BindTypeID
        {
            get { return bindTypeID; }
            set { bindTypeID = value; }
        }

        /// <summary>
        /// 方案里边提取的css
        /// </summary>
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

        /// <summary>
        /// 是否验证
        /// </summary>
        private string iSValidate;
        /// <summary>
        /// The text "-1" switches on captcha generation, the captcha check and the keyword filter;
        /// any other value, null included, leaves all three off.
        /// </summary>
        public string ISValidate
        {
            get { return iSValidate; }
            set { iSValidate = value; }
        }

                /// <summary>
        /// 是否审核
        /// </summary>
        private string iSFiltrate;
        public string ISFiltrate
        {
            get { return iSFiltrate; }
            set { iSFiltrate = value; }
        }
        

        /// <summary>
        /// 判断是否验证
        /// </summary>
        public string SelectValidate
        {
            // Gives "none" unless ISValidate is "-1", in which case it gives the empty string, so
            // callers get the hiding value exactly when no captcha is checked.
            get
            {
          
                    string selectValidate = "none";
                    if (this.ISValidate != null && this.ISValidate == "-1")
                    {
                        selectValidate = "";
                    }
                    return selectValidate;
            }
       
             
        }


        public string CssClass
        {
            get
            {
                // The value "Custom" in MainCssClass selects the free-text CustomCssClass; any
                // other value, null included, is returned as it is.
                if (MainCssClass == "Custom")
                    return CustomCssClass;
                else
                    return MainCssClass;
            }
        }
        #endregion

        #region 只读属性
        /// <summary>
        /// 获取文章ID，如果为空表示新增文章
        /// 否则表示编辑
        /// </summary>
        private string ArticleID
        {
            get {
                 return GetArticleIDFromURL();}
        }

        /// <summary>
        /// 反馈信息的ｉｄ
        /// </summary>
        private string AdviceID
        {
            // Keyed by this control's ID, so two instances on one page keep separate values. Null
            // is turned into the empty string, so callers only need to test for "", and "" means
            // nothing has been saved yet.
            get
            {
                // 个别情况会因为读取ViewState的时候页面已经被销毁（如第三项Wap发布信息）
                // 因而AdviceID会为空出错。在此设置一个默认值
                string resultString = (string)ViewState[this.ID + "_AdviceID"];
                  if (resultString == null)
                {
                    resultString = "";
                }
                return resultString;
            }
            set
            {
                ViewState[this.ID + "_AdviceID"] = value;
            }
        }


        #endregion

        /// <summary>
        ///生成验证码 
        /// </summary>
        private void GenerateRandomCode()
        {
            // The code lives in Session under one fixed key, so a later postback compares against
            // the most recent code made for this session; with checks off no code is made.
            if (this.ISValidate != null && this.ISValidate == "-1")
            {
                string code = CaptchaImage.GenerateRandomCode();
                Session["AreYouHuman"] = code;
            }
        }


        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SaveButton_Click(object sender, EventArgs e)
        {

            if (Session["SUBMITACTION"] != null && Session["SUBMITACTION"].ToString() == this.ArticleID && Session["SUBMITACTION"] != "")
            {
                this.InvalidMsgLabel.Text = "您的留言已经提交过了，暂时不可以重复提交！";
            }
            if (this.ISValidate != null && this.ISValidate == "-1")
            {
                object expectedCode = Session["AreYouHuman"];
                // A missing Session entry, for example after the session ends, counts as a wrong
                // answer, and the comparison is exact and case-sensitive. A failed try clears the
                // box and issues a fresh code, so each code can be answered at most once.
                if (expectedCode == null || this.ValidateTextBox.Text != expectedCode.ToString())
                {
                    this.InvalidMsgLabel.Text = "错误：您输入的验证码不正确，请重新输入！";
                    ValidateTextBox.Text="";
                    GenerateRandomCode();
                    return;
                }
            }
            if (this.ISValidate != null && this.ISValidate == "-1")
            {
                
                // The keyword filter runs only under the same flag as the captcha and inspects the
                // content model's XML output; HasIllegalContent sets the message itself before
                // this returns.
                if (this.HasIllegalContent(this.AdviceContentModelControl.OutputXml))
                {
                    return;
                }

            }
            SaveArticleModel();
            // SaveArticleModel swallows exceptions, so success is detected through AdviceID, which
            // InsertAdvice sets only after the new record has been added.
            if (AdviceID == "")//未能保存
            {
                return;
            }
            InvalidMsgLabel.Text = "尊敬的用户,您的信息已成功提交。 <br> 为防止人为恶意刷屏,请退出本浏览器重新登陆后方可在此发表言论。";
            // Hiding the form and the save button and showing IsShowCheckBox moves the user on to
            // the password step handled by PassWordButton_Click.
            this.AdviceContentModelControl.Visible = false;
            this.SaveButton.Visible = false;
            this.IsShowCheckBox.Visible = true;

        }


        /// <summary>
        /// 最基本过滤方法
        /// 判断是否有非法的字符
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool HasIllegalContent(string s)
        {
            // Each keyword is looked for as a plain substring anywhere in s. count only decides
            // between true and false; when several keywords match, the message names the last one
            // found, e.g. with keywords x and y both present it reports y. A null s throws.
            KeywordHelper keywordHelper=new KeywordHelper();
            KeyWordGroup kw=keywordHelper.GetKeyWordGroup();
            int count = 0;
            string word = "";
            foreach (KeyWordGroup.Item item in kw.Items)
            {
                if (s.IndexOf(item.Words)>=0)
                {
                    count++;
                    word = item.Words;
                }
            }
            if (count == 0)
            {
                return false;
            }
            else
            {
                this.InvalidMsgLabel.Text = "不能包括" + word + "关键字";
                return true;
            }
        }



        protected void Page_Load(object sender, EventArgs e)
        {
             // Work runs only on the first request. On postbacks the content model keeps its
             // posted state, and the Session code stays until SaveButton_Click replaces it.
             if (!IsPostBack)
                {
                    InitControls();//后台编辑的时候显示的内容//发布文章之后，默认文章事件
                    GenerateRandomCode();
                }
               
            
        }

        /// <summary>
        /// 在前台展示编辑的时候需要将编辑器显示的内容初始化
        /// </summary>
        private void InitControls()
        {
            string modelXml = "";
            // On a first request nothing has been put in ViewState yet, so this normally takes the
            // type's empty model; a stored advice ID would load that advice's own XML instead. An
            // empty result leaves InputXml untouched.
            if (AdviceID != null && AdviceID != "")
            {
                modelXml = AdviceHelper.GetAdviceModel(AdviceID);
            }
            else
            {
                modelXml = AdviceTypeHelper.GetAdviceModel(BindTypeID);
            }
            if (modelXml != null && modelXml != "")
                this.AdviceContentModelControl.InputXml = modelXml;
        }
        #region 对所有增加的 ContentModel Item 的文章保存相关的函数
        /// <summary>
        /// 保存文章模型的函数
        /// </summary>
        private void SaveArticleModel()
        {
            // Any exception from reading the fields or from InsertAdvice, including failed
            // property lookups or type conversions, ends up as one generic message.
            try
            {
                //保存各种与模型相关的字段信息
                //将文章关键字加载到对象
                Hashtable ht = AdviceContentModelControl.ArticleKeysCouple;
                InsertAdvice(ht);
                

            }
            catch (Exception)
            {
                this.InvalidMsgLabel.Text = "错误：您的信息未能保存，请稍后重试！";
            }



        }

        /// <summary>
        /// 插入咨询
        /// </summary>
        /// <returns></returns>
        private Advice InsertAdvice(Hashtable table)
        {

            // An empty AdviceID builds a new Advice with defaults (state -1, shown, zero replies,
            // current time, a fresh SN and a fixed query password); otherwise the stored advice is
            // loaded.
            Advice advice = new Advice();
            advice.ID = AdviceID;//就是唯一标识
            if (advice.ID == null || advice.ID=="")//为空表示新增
            {

                advice.EnumState = StateManagement.StateInitialize();
                advice.CurProcessState = 0.ToString();
                advice.ReplyCount = 0;
                advice.State = -1;
                advice.TypeID = BindTypeID;//这里应该取咨询栏目的
                advice.UserID = AccountID;//这里需要提取当前账号的ｉｄ
                advice.IsShow = 1;
                advice.CreateDate = DateTime.Now;
                advice.Updated = DateTime.Now;
                advice.ModelXml = this.AdviceContentModelControl.OutputXml;
                advice.SN = AdviceHelper.CreateArticleSN();
                advice.MyQueryPwd = "1";//设置默认密码

            }
            else
            {
                advice = AdviceHelper.GetAdvice(advice.ID);
            }
            // Every key of the table must be the exact, case-sensitive name of a public Advice
            // property: GetProperty returns null for anything else, and SetValue then throws.
            // Values pass through Convert.ChangeType, so text meant for an int property must
            // parse. Because this runs after the defaults, table entries override them.
            foreach (string str in table.Keys)
            {
                System.Type type = advice.GetType();
                PropertyInfo StrPro = type.GetProperty(str);
                StrPro.SetValue(advice, Convert.ChangeType(table[str], StrPro.PropertyType), null);
            }

            // The ID returned by AddAdvice is saved into AdviceID in ViewState. This tells
            // SaveButton_Click that the save worked and lets PassWordButton_Click update the same
            // record on a later postback.
            if (advice.ID == null || advice.ID == "")//为空表示新增
            {

                Advice _advice = AdviceHelper.AddAdvice(advice);
                advice.ID = _advice.ID;
                AdviceID = advice.ID;
                SNLabel.Text = advice.SN.ToString();
                
                AdviceHelper.SendNotifyMail(_advice.ID);

                string sLogMsg = string.Format("新建反馈:“{0}”", advice.Title);
                //记日志
                AddLog("新建反馈", sLogMsg);
            }
            return advice;

        }
        #endregion
        /// <summary>
/// 显示查询密码之后，
/// 缓存的查询条件失效吗，不然查询的时候还是没有显示为密码验证之后的
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
        protected void PassWordButton_Click(object sender, EventArgs e)
        {
            // A bare Advice carrying only the ID, the password and IsShow is enough, because
            // UpdateAdvice is given the two column names to write. A checked box stores 0, while
            // the list control's default query asks for IsShow 1, so a checked entry is left out
            // of that default list.
            Advice advice = new Advice();
            advice.ID = AdviceID;
            advice.MyQueryPwd = PassWordTextBox.Text.Trim();
            if (IsShowCheckBox.Checked)
            {
                advice.IsShow =0;
            }
            else
            {
                advice.IsShow = 1;
            }

            string[] strColumns;
            strColumns = new string[] { "IsShow", "MyQueryPwd" };
            AdviceHelper.UpdateAdvice(advice, strColumns);
        }
    }
}
