/*
 * Exposes, through VideoCode, the video code of the article whose ID comes from the request URL,
 * along with the usual choice between main and custom CSS class. Page_Load does no work.
 */
using System; 
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls; 
 
namespace VelleRix.CD.Web
{
    public class CDMODVideoControl : VelleRix.CD.CDWebControl
    {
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
      
        public string ProductID
        {
            get {
                return this.GetArticleIDFromURL();
            }
        }

        public string VideoCode
        {
            get {
                string videoCode = "";
                // Each read of VideoCode fetches the article again. A missing article or a null
                // code yields an empty string, never null.
                Article article = this.ArticleHelper.GetArticle(ProductID);
                if (article != null && article.VideoCode!=null)
                {
                    videoCode = article.VideoCode;
                }
                return videoCode;
            }
        }
         
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
        }
    }
}
