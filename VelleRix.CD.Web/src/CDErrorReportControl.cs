/*
 * Writes a fixed access-error block after the control's own markup. The CSS class comes from
 * MainClass, or from CustomClass when MainClass is Custom. When the request value t equals
 * permission, a reason line is added.
 */
using System;
using System.Web;
using System.Web.UI;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 错误报告
    /// </summary>
    public partial class CDErrorReportControl : UserControl
    {
        #region 变量
        private string mainClass;
        private string customClass;
        #endregion

        #region 属性
        /// <summary>
        /// 当前选择的样式
        /// </summary>
        public string MainClass
        {
            get { return mainClass; }
            set { mainClass = value; }
        }

        /// <summary>
        /// 自定义样式
        /// </summary>
        public string CustomClass
        {
            get { return customClass; }
            set { customClass = value; }
        }

        /// <summary>
        /// 显示的样式
        /// </summary>
        public string CssClass
        {
            get
            {
                // The literal Custom in MainClass switches to CustomClass; any other value,
                // including null, is used directly as the class.
                if (this.MainClass == "Custom")
                    return this.CustomClass;
                else
                    return this.MainClass;
            }
        }

        /// <summary>
        /// 显示的HTML格式
        /// </summary>
        public string HtmlFormat
        {
            get {
                // Composite format string: {0} is the heading, {1} the summary and {2} the class
                // of the outer div, all filled in by BuildErrorString.
                string html = "<div  class='{2}'>\r\n\t\t\t\t\t\t<div class='Title'>\r\n\t\t\t\t\t\t\t<h1>{0}</h1>\r\n\t\t\t\t\t\t</div>\r\n                        <div class='Summary'>{1}</div>\r\n\t\t\t\t\t</div>";
                return html; 
            }
        }

        /// <summary>
        /// 异常代号
        /// </summary>
        private string ErrorCodeID
        {
            // Request searches the query string, form, cookies and server variables, and returns
            // null when the name is absent.
            get { return this.Request["id"]; }
        }

        /// <summary>
        /// 访问错误的类型
        /// </summary>
        private string ErrorType
        {
            get { return this.Request["t"]; }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 生成错误信息字符串
        /// </summary>
        /// <returns></returns>
        private string BuildErrorString()
        {
            string detail = "对不起！你不能访问该页面。";
            string detailHead="网站访问报告：";
            // The class name is prefixed, so a CssClass of blue gives error_style_blue and a null
            // CssClass gives just error_style_.
            string errorStyle = "error_style_" + CssClass;

            // The null check guards ToLower, and the comparison ignores case, so t=Permission also
            // adds the reason text.
            if (ErrorType != null && ErrorType.ToLower() == "permission")
            {
                detail += "原因：没有访问权限！";
            }
            
            return string.Format(HtmlFormat, detailHead, detail,errorStyle);
        }

       

        /// <summary>
        /// 生成错误信息展现画面
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Base rendering runs first, so any child markup appears before the error block.
            base.Render(writer);
            writer.Write(BuildErrorString());
        }
        #endregion
    }
}
