/*
 * Lists an account's articles or photos in a DataList, with optional paging. The account ID and a
 * search key come from the request: the query string, the article ID in the URL, or pieces of the
 * page's file name. Page_Load sets the pager and layout and binds the control's own expressions.
 * BindingProduct then picks the content kind from TypeSelect and runs either a counted, paged
 * query or one fixed-size query. It trims titles and summaries and binds the list. Flags use "-1"
 * as their on value, and the *Select properties turn them into CSS display values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Thinkment.Data;
using System.IO;
using VelleRix;
using VelleRix.Controls;

namespace VelleRix.CD.Web
{
    public partial class CDMODStorePhotoListControl : CDWebControl
    {
        private string bindColumnID;
        public string BindColumnID
        {
            get { return bindColumnID; }
            set { bindColumnID = value; }
        }

        private string parentID;
        public string ParentID
        {
            // Formatted through FormatChannelGUID on read; BindingProduct passes the raw parentID
            // field instead.
            get { return FormatChannelGUID(parentID); }
            set { parentID = value; }
        }

        private string dateFormat;
        public string DateFormat
        {
            get { return dateFormat; }
            set { dateFormat = value; }
        }

        private string pictureVisble;
        public string PictureVisble
        {
            get { return pictureVisble; }
            set { pictureVisble = value; }
        }
        private string tag;
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private string allowPager;
        public string AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }

        private string desVisble;
        public string DesVisble
        {
            get { return desVisble; }
            set { desVisble = value; }
        }

        private string lookVisble;
        public string LookVisble
        {
            get { return lookVisble; }
            set { lookVisble = value; }
        }

        private int summaryMaxLength = 0;
        public int SummaryMaxLength
        {
            set { summaryMaxLength = value; }
            get { return summaryMaxLength; }
        }

        private int pageSize;
        public int PageSize
        {
            set { pageSize = value; }
            get { return pageSize; }
        }

        private int repeatColumns;
        public int RepeatColumns
        {
            set { repeatColumns = value; }
            get { return repeatColumns; }
        }

        private int titleMaxLength;
        public int TitleMaxLength
        {
            set { titleMaxLength = value; }
            get { return titleMaxLength; }
        }
        private string showAtHome;
        public string ShowAtHome
        {
            set { showAtHome = value; }
            get { return showAtHome; }
        }
        private string showDate;
        public string ShowDate
        {
            set { showDate = value; }
            get { return showDate; }
        }

        private string orderIndex;
        public string OrderIndex
        {
            set { orderIndex = value; }
            get { return orderIndex; }
        }

        private string repeatDirections;
        public string RepeatDirections
        {
            set { repeatDirections = value; }
            get { return repeatDirections; }
        }

        private string typeSelect;
        public string TypeSelect
        {
            set { typeSelect = value; }
            get { return typeSelect; }
        }

        private string selectType;
        public string SelectType
        {
            set { selectType = value; }
            get { return selectType; }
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
        private string AccountIDs
        {
            get
            {
                // A query-string accountID takes priority over the URL article ID; only when both
                // are absent is the ID taken from the page's file name.
                string accountID = base.GetArticleIDFromURL();
                if (Request["accountID"] != null)
                {
                    accountID = Request["accountID"].ToString();
                }
                else if (accountID == "")
                {
                    // For example, path /a/abcAccountHelperkey.html is cut to abcAccountHelperkey
                    // and split on the literal AccountHelper; the first piece, abc, is the account
                    // ID.
                    string url = this.Context.Request.Path;
                    int pos = url.LastIndexOf("/");
                    if (pos > -1)
                    {
                        url = url.Remove(0, pos + 1);
                    }
                    int pos2 = url.LastIndexOf(".");
                    if (pos2 > -1)
                    {
                        url = url.Remove(pos2, url.Length - pos2);
                    }
                    accountID = url.Split(new string[] { "AccountHelper" }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
                return accountID;
            }
        }
        public string SearcherKey
        {
            get
            {
                 // Uses the same derivation as AccountIDs but returns the piece after
                 // AccountHelper, key in that example. It stays the empty string when the account
                 // comes from the query string or the URL article ID, or when the name has no
                 // second piece.
                 string searchKey = "";
                string accountID = base.GetArticleIDFromURL();
                if (Request["accountID"] != null)
                {
                    accountID = Request["accountID"].ToString();
                }
                else if (accountID == "")
                {
                    string url = this.Context.Request.Path;
                    int pos = url.LastIndexOf("/");
                    if (pos > -1)
                    {
                        url = url.Remove(0, pos + 1);
                    }
                    int pos2 = url.LastIndexOf(".");
                    if (pos2 > -1)
                    {
                        url = url.Remove(pos2, url.Length - pos2);
                    }
                    if (url.Split(new string[] { "AccountHelper" }, StringSplitOptions.RemoveEmptyEntries).Length > 1)
                    {
                        searchKey = url.Split(new string[] { "AccountHelper" }, StringSplitOptions.RemoveEmptyEntries)[1];
                    }

                }
                return searchKey;
            }
        }
        /// <summary>
        /// 分类名称
        /// </summary>
        private string ColumnName
        {
            get
            {
                return GetChannelNameFromURL();
            }
        }

        /// <summary>
        /// 日期是否显示
        /// </summary>
        public string DateTimeSelect
        {
            get
            {
                // "-1" gives an empty display value, which shows the element; anything else gives
                // "none", which hides it. LookSelect, PictureSelect and DesSelect follow the same
                // rule.
                if (ShowDate != null && ShowDate == "-1")
                {
                    return "";
                }
                else
                {
                    return "none";
                }
            }
        }

        public string LookSelect
        {
            get
            {
                if (LookVisble != null && LookVisble == "-1")
                {
                    return "";
                }
                else
                {
                    return "none";
                }
            }
        }

        public string PictureSelect
        {
            get
            {
                if (PictureVisble != null && PictureVisble == "-1")
                {
                    return "";
                }
                else
                {
                    return "none";
                }
            }
        }
        public string DesSelect
        {
            get
            {
                if (DesVisble != null && DesVisble == "-1")
                {
                    return "";
                }
                else
                {
                    return "none";
                }
            }
        }
        public string MoreSelect
        {
            get
            {
                // The more link depends on BindColumnID being set, not on a "-1" flag.
                if (BindColumnID != null && BindColumnID != "")
                {
                    return "";
                }
                else
                {
                    return "none";
                }
            }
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
            // A zero or negative PageSize is raised to 1 before it reaches the pager and the
            // queries.
            if (!(PageSize > 0))
                PageSize = 1;
            PhotosPager.PageSize = PageSize;
            ProductListDataList.RepeatColumns = RepeatColumns;
            // "-1" fills the columns top to bottom; anything else, null included, fills rows left
            // to right.
            if (RepeatDirections != null && RepeatDirections == "-1")
            {
                ProductListDataList.RepeatDirection = RepeatDirection.Vertical;
            }
            else
            {
                ProductListDataList.RepeatDirection = RepeatDirection.Horizontal;
            }
            // Binds the control's own data-binding expressions before the list is fetched, and
            // BindingProduct then binds the DataList itself. This handler runs on every request,
            // postbacks included.
            DataBind();
            BindingProduct();
            // After binding, the pager area is hidden when one page holds every record, for
            // example PageSize 10 with 8 records.
            if (PhotosPager.PageSize > PhotosPager.RecorderCount)
            {
                PagerDiv.Visible = false;
            }
        }
        private void BindingProduct()
        {
            
            {
                List<Article> list = new List<Article>();
                // type is passed to every query along with InfoType; it stays 0 unless TypeSelect
                // is 4 or 5.
                int type = 0;
                string InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.ProductInfo); //默认类型为研发及创新
                // The checks are independent ifs on distinct values, so at most one matches.
                // Values 1 to 3 swap the product info kind. Values 4 and 5 both use the news
                // article kind, with type 2 for news articles and type 1 for images. Any other
                // value keeps the default.
                if (TypeSelect != null && TypeSelect == "1")
                {
                    InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.HistoryArticles);  //产品研发与创新
                }
                if (TypeSelect != null && TypeSelect == "2")
                {
                    InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.RecommendArticles);  //自主设计
                }
                if (TypeSelect != null && TypeSelect == "3")
                {
                    InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ProductInfoType.HotArticles);  //典型案例
                }
                if (TypeSelect != null && TypeSelect == "4")
                {
                    InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ArticleType.NewsArticle);
                    //取新闻文章
                    type = 2;
                }
                if (TypeSelect != null && TypeSelect == "5")              
                {
                    InfoType = StateManagement.ConvertEnumToStr(UserEnumLibrary.ArticleType.NewsArticle);  //文章                    
                    //取图片
                    type = 1;
                }
                if (AllowPager != null && AllowPager == "-1")
                {
                    // The literal seacherkeynull is the text CDMODUserSearchControl writes when
                    // its search box is empty, so it means no keyword. Any other value, the empty
                    // string included, is passed on as the key.
                    if (SearcherKey == "seacherkeynull")
                    {
                        // The total is set on the pager, and FreshMyself is called before Begin
                        // and Count are read for the page query. The pager area shows only when
                        // there are more records than one page holds.
                        PhotosPager.RecorderCount = ArticleHelper.ShopPhotoCount(AccountIDs, InfoType, type, parentID);                        
                        PagerDiv.Visible = PhotosPager.RecorderCount > PageSize ? true : false;
                        PhotosPager.FreshMyself();
                        list = ArticleHelper.ProductQueryPhotos(AccountIDs, InfoType, PhotosPager.Begin, PhotosPager.Count, true, type, parentID);
                    }
                    else
                    {
                        PhotosPager.RecorderCount = ArticleHelper.ShopPhotoCount(AccountIDs, InfoType, type, parentID,SearcherKey);
                        PagerDiv.Visible = PhotosPager.RecorderCount > PageSize ? true : false;
                        PhotosPager.FreshMyself();
                        list = ArticleHelper.ProductQueryPhotos(AccountIDs, InfoType, PhotosPager.Begin, PhotosPager.Count, true, type, parentID,SearcherKey);
                    }

                }
                else
                {
                    // Without paging, ShowAtHome "-1" switches the recommend filter from
                    // NotRecommend to FreeComments; the filter is used only when Tag is empty.
                    string homeRecommend = StateManagement.ConvertEnumToStr(UserEnumLibrary.HomeRecommend.NotRecommend);
                    if (ShowAtHome != null && ShowAtHome == "-1")
                    {
                        homeRecommend = StateManagement.ConvertEnumToStr(UserEnumLibrary.HomeRecommend.FreeComments);
                    }
                    // OrderIndex "-1" sorts by Index, and anything else sorts by Updated; PageSize
                    // is the count requested.
                    string orderIndex = "Updated";
                    if (OrderIndex != null && OrderIndex == "-1")
                        orderIndex = "Index";
                    if (Tag != null && Tag.Length > 0)
                        list = ArticleHelper.ProductArticlesAtHomepage(AccountIDs, InfoType, Tag, PageSize, orderIndex, type, parentID);
                    else
                       list = ArticleHelper.GetProductArticle(AccountIDs, homeRecommend, InfoType, PageSize, orderIndex, type, parentID);
                }
                if (list != null)
                {
                    foreach (Article article in list)
                    {
                        article.LinkUrl = article.GetFullUrlWithChannel(ChannelHelper.GetFullUrl(article.OwnerID));
                        // A zero TitleMaxLength or SummaryMaxLength turns trimming off. For
                        // example, a 30-character title with TitleMaxLength 12 keeps its first 12
                        // characters.
                        if (TitleMaxLength > 0 && article.Title != null && article.Title.Length > TitleMaxLength)
                        {
                            article.Title = article.Title.Substring(0, TitleMaxLength);
                        }
                        if (SummaryMaxLength > 0 && article.Description != null && article.Description.Length > SummaryMaxLength)
                        {
                            article.Description = article.Description.Substring(0, SummaryMaxLength);
                        }

                        // A null DateFormat gives the general date and time format.
                        article.TimeNote = article.Updated.ToString(DateFormat);
                    }
                }
                ProductListDataList.DataSource = list;
                ProductListDataList.DataBind();
            }

        }

        protected void PhotosPager_Fired(object sender, EventArgs e)
        {
            // A pager event rebinds the list at the pager's new position.
            BindingProduct();
        }

        public string GetProductUrl()
        {
            // For example, BindColumnID c1 gives /shop/c1/, then the account ID as formatted by
            // GUIDToFormatString, then .html.
            return "/shop/" + BindColumnID + "/" + Helper.GUIDToFormatString(AccountIDs) + ".html";
        }

    }
}
