/*
 * Emits a script block that writes an embedded SWF slideshow of homepage articles. Render appends
 * BuildFlashImageString after the base output, and that method loads articles through
 * LoadArticles. It then fills JSFormatString's six placeholders with the size properties and three
 * pipe-separated lists built from the same article list. The three list builders share one filter,
 * so images, links and titles stay aligned by position.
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
    public class CDFlashImageControl : VelleRix.CD.CDWebControl
    {
        #region flash specific data members

        private int count;
        public int Count
        {
            get { return count; }
            set { count = value; }
        }
        private int titleMaxLength;
        public int TitleMaxLength
        {
            get { return titleMaxLength; }
            set { titleMaxLength = value; }
        }
        private string tag;
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// The value "-1" turns on the matching filter in LoadArticles. Any other value, including
        /// null, passes false.
        /// </summary>
        private string filterByHomePageOption;
        public string FilterByHomePageOption
        {
            get { return filterByHomePageOption; }
            set { filterByHomePageOption = value; }
        }
        private string filterByImageOption;
        public string FilterByImageOption
        {
            get { return filterByImageOption; }
            set { filterByImageOption = value; }
        }
        private int imageWidth;
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }
        private int imageHeight;
        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
        private int titleHeight;
        public int TitleHeight
        {
            get { return titleHeight; }
            set { titleHeight = value; }
        }


        #endregion

        public string JSFormatString
        {
            get
            {
                // This is used as a string.Format pattern with placeholders {0} to {5}, so any
                // literal brace added to the script must be doubled or Format will throw.
                // Placeholders 3 to 5 sit inside single-quoted script strings, and the list values
                // are passed through Helper.FilterJSChars before they are inserted.
                string format=
                    "<script type=\"text/javascript\">\r\n" +
                    "\t<!--\r\n" +
                    "\tvar focus_width={0}\r\n" +
                    "\tvar focus_height={1}\r\n" +
                    "\tvar text_height={2}\r\n" +
                    "\tvar swf_height = focus_height+text_height\r\n" +
                    "\t\r\n" +
                    "\tvar pics='{3}'\r\n" +
                    "    var links='{4}'\r\n" +
                    "\tvar texts='{5}'\r\n" +
                    "\r\n" +
                    "\tdocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');\r\n" +
                    "\tdocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/cgi-bin/templates/controls/images/focusviewer.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');\r\n" +
                    "\tdocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');\r\n" +
                    "\tdocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');\r\n" +
                    "\tdocument.write('<embed src=\"/cgi-bin/templates/controls/images/focusviewer.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#FFF\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ focus_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');\t\t\r\n" +
                    "    document.write('</object>');\r\n" +
                    "\t \t\r\n" +
                    "\t//-->\r\n" +
                    "                    \r\n" +
                    " </SCRIPT>\r\n\r\n";
                return format;
            }
        }

        private string BuildFlashImageString()
        {
            List<Article> list = LoadArticles(); 
            string format = JSFormatString;  
            format = string.Format(format,
                ImageWidth,
                ImageHeight,
                TitleHeight,
                GetImagesString(list),
                GetLinksString(list),
                GetTitlesString(list));
            return format;
        }

        private List<Article> LoadArticles()
        {
            // Count and Tag pass straight to the query, and the homepage and image flags come from
            // the "-1" options.
            List<Article> list = this.ArticleHelper.QueryArticlesAtHomepage("",
                this.FilterByHomePageOption != null && this.FilterByHomePageOption == "-1",
                this.FilterByImageOption != null && this.FilterByImageOption == "-1",
                this.Tag, this.Count, null, true);
            foreach (Article article in list)
            {
                // Titles longer than TitleMaxLength are cut to that length, and with the default
                // of 0 every non-empty title becomes empty. Example: "Annual report" with a limit
                // of 6 becomes "Annual".
                if (article.Title != null && article.Title.Length > TitleMaxLength)
                {
                    article.Title = article.Title.Substring(0, TitleMaxLength);
                }
                // LinkUrl is rebuilt from the owning channel's full URL. The article objects are
                // changed in place before the string builders read them.
                article.LinkUrl = article.GetFullUrlWithChannel(ChannelHelper.GetFullUrl(article.OwnerID));
            }
            return list; 
        }

        private string GetImagesString(List<Article> list)
        {
            string imagesStr = ""; 
            for(int i=0;i<list.Count; i++)
            {
                // Only articles with a non-empty Thumbnail are included. GetLinksString and
                // GetTitlesString test the same condition, so the Nth image, link and title belong
                // to the same article.
                if (list[i].Thumbnail != null && list[i].Thumbnail.Length > 0)
                    imagesStr = imagesStr + VelleRix.Helper.FilterJSChars(list[i].Thumbnail) + "|";
            }
            // Drops the trailing separator. Example: thumbnails a.jpg and b.jpg give
            // "a.jpg|b.jpg|" and then "a.jpg|b.jpg". With no thumbnails the result is empty.
            if (imagesStr.EndsWith("|")) imagesStr = imagesStr.Remove(imagesStr.Length - 1);
            return imagesStr;
        }

        private string GetLinksString(List<Article> list)
        {
            string linksStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                // The filter is on Thumbnail, not LinkUrl, so that links keep the same positions
                // as GetImagesString.
                if (list[i].Thumbnail != null && list[i].Thumbnail.Length > 0)
                    linksStr = linksStr + VelleRix.Helper.FilterJSChars(list[i].LinkUrl) + "|";
            }
            if (linksStr.EndsWith("|")) linksStr = linksStr.Remove(linksStr.Length - 1);
            return linksStr;
        }

        private string GetTitlesString(List<Article> list)
        {
            string titlesStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                // The same Thumbnail test as the other two builders keeps each title next to its
                // image.
                if (list[i].Thumbnail != null && list[i].Thumbnail.Length > 0)
                    titlesStr = titlesStr + VelleRix.Helper.FilterJSChars(list[i].Title) + "|";
            }
            if (titlesStr.EndsWith("|")) titlesStr = titlesStr.Remove(titlesStr.Length - 1);
            return titlesStr;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // The script is written after whatever the base class renders.
            writer.Write(BuildFlashImageString()); 
        }
 
    }
}
