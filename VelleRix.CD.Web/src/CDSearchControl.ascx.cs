/*
 * Searches articles using the trimmed text of the Header box and binds the results into GridView1,
 * only when Button1 is clicked.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    public partial class CDSearchControl : CDWebControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }

        public void Binding()
        {
            // DateTime.MinValue and DateTime.MaxValue leave the date range open, and "Updated" is
            // passed as the sort field.
            GridView1.DataSource = ArticleHelper.QueryArticlesByAll(null, Header.Text.Trim(), null, DateTime.MinValue, DateTime.MaxValue, -1, 1, false, 0, 0, null, "Updated", false);
            GridView1.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Binding();
        }
    }
}
