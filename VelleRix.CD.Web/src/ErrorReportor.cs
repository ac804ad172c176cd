/*
 * Serves the error page without requiring an account. It loads the site's "[error]" template as a
 * child control, or redirects to /errors.aspx with the id and t query values when no template is
 * set.
 */
using System.IO;
using System.Web.UI;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 错误报告页
    /// </summary>
    public class ErrorReportor : BasePage
    {

        protected override bool NeedAnAccount
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 获取或者设置模板路径。
        /// </summary>
        public string TemplatePath
        {
            // Kept in view state so the path survives postbacks.
            get { return (string)ViewState["$VS_TEMPLATE_PATH"]; }
            set { ViewState["$VS_TEMPLATE_PATH"] = value; }
        }

        /// <summary>
        /// 错误代码
        /// </summary>
        private string ErrorCodeID
        {
            get
            {
                return Request["id"];
            }
        }

        /// <summary>
        /// 错误类型 no-no article-文章不存在。
        /// </summary>
        private string ErrorType
        {
            get
            {
                return Request["t"];
            }
        }

        protected override void OnPageCreate()
        {
             TemplatePath = TemplateHelper.GetDefaultTemplatePath("[error]");
             // Response.Redirect(string) ends the response, so the code below runs only when a
             // template path was found.
             if (TemplatePath == null || TemplatePath == "") Response.Redirect(string.Format("/errors.aspx?id={0}&t={1}", ErrorCodeID, ErrorType));
            if (TemplatePath != null)
            {
                if (File.Exists(Context.Server.MapPath(TemplatePath)))
                {
                    // Adds the loaded template after MapPath confirms the file exists; a missing
                    // file writes a warning instead.
                    Control templateControl = this.LoadControl(TemplatePath);
                    this.Controls.Add(templateControl);
                }
                else Response.Write("警告：指定的模板不存在，请重新指定或检查模板的位置是否正确！");
            }
        }
    }
}
