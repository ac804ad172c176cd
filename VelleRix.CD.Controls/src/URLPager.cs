using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VelleRix.CD.Controls
{
    /// <summary>
    /// A pager of plain links: page n is the URL UrlFormat with {0} = n. Pages count from 1, and the
    /// caller sets PageIndex from the request (query "pg").
    /// </summary>
    public class URLPager : WebControl
    {
        private int pageIndex = 1;
        private int itemCount;
        private string urlFormat;
        private string prefixText;

        public URLPager()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// Items per page; kept in view state, because the caller sets it on the first request only.
        /// </summary>
        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 0 : (int)o; }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>The current page, counted from 1.</summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }

        /// <summary>Items in the whole list.</summary>
        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        /// <summary>The URL of a page, with {0} standing for its number.</summary>
        public string UrlFormat
        {
            get { return urlFormat; }
            set { urlFormat = value; }
        }

        /// <summary>Text written before the links.</summary>
        public string PrefixText
        {
            get { return prefixText; }
            set { prefixText = value; }
        }

        /// <summary>The number of pages.</summary>
        public int MaxPages
        {
            get { return PageSize <= 0 ? 0 : (ItemCount + PageSize - 1) / PageSize; }
        }

        /// <summary>The first item of the current page, counted from 1.</summary>
        public int Begin
        {
            get { return (PageIndex - 1) * PageSize + 1; }
        }

        /// <summary>The items on the current page; negative when PageIndex lies past the last page.</summary>
        public int Count
        {
            get { return Math.Min(PageSize, ItemCount - Begin + 1); }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(prefixText);
            for (int i = 1; i <= MaxPages; i++)
            {
                if (i == PageIndex)
                    writer.Write("<span>" + i + "</span> ");
                else
                    writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(string.Format(urlFormat, i)) + "\">" + i + "</a> ");
            }
        }
    }
}
