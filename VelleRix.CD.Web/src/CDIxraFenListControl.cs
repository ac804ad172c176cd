/*
 * Lists the articles of one channel in a repeater, with an optional pager driven by the URL. On
 * the first request Page_Load sizes the pager, reads the province and city from a GB2312-decoded
 * query string, and calls LoadArticles. A later province/city change reloads the list from the
 * text boxes. LoadArticles joins a lazily built ArticleQuery with two paths looked up in
 * c-index.xml, a list definition and a query form, and passes the query form's XML after the
 * chosen province, city and request type are written into it. Both paths are kept in ViewState
 * once they have been resolved.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

using VelleRix.CD;
using VelleRix.CD.Controls;

using System.IO;
using System.Text;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// list control.
    /// </summary>
    public class CDIxraFenListControl : CDWebControl
    {
        /// <summary>
        /// Raw value as assigned; the BindColumnID getter passes it through FormatChannelGUID on
        /// every read.
        /// </summary>
        private string bindColumnID;
        /// <summary>
        /// Rows per page; Page_Load raises values of zero or below to 1 before the pager receives
        /// them.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// Only the string "-1" puts LoadArticles into paged mode; any other value, including null,
        /// shows one unpaged batch.
        /// </summary>
        private string allowPager;
        /// <summary>
        /// Numeric string matched against item values in c-index.xml; -1 means no list or query
        /// definition. It also becomes the two-digit EnumState of the query. Non-numeric text makes
        /// the Convert and int.Parse calls throw.
        /// </summary>
        private string informationType;

        /// <summary>
        /// Either a class name or the literal "Custom", which makes CssClass return customCssClass
        /// instead.
        /// </summary>
        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// Gets or sets the bind column ID.
        /// </summary>
        /// <value>The bind column ID.</value>
        public string BindColumnID
        {
            get
            {
                return FormatChannelGUID(bindColumnID);
            }
            set
            {
                bindColumnID = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Gets or sets the allow pager.
        /// </summary>
        /// <value>The allow pager.</value>
        public string AllowPager
        {
            get { return allowPager; }
            set { allowPager = value; }
        }

        /// <summary>
        /// Gets or sets the type of the information.
        /// </summary>
        /// <value>The type of the information.</value>
        public string InformationType
        {
            get { return informationType; }
            set { informationType = value; }
        }

        /// <summary>
        /// Gets or sets the main CSS class.
        /// </summary>
        /// <value>The main CSS class.</value>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }

        /// <summary>
        /// Gets or sets the custom CSS class.
        /// </summary>
        /// <value>The custom CSS class.</value>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }
                
        /// <summary>
        /// Gets the CSS class.
        /// </summary>
        /// <value>The CSS class.</value>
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
        /// Gets the owner ID.
        /// </summary>
        /// <value>The owner ID.</value>
        public string OwnerID
        {
            get
            {
                // An explicitly bound channel wins; with a null or empty BindColumnID the channel
                // comes from the current URL, so the control lists whichever channel page hosts
                // it.
                if (BindColumnID != null && BindColumnID != "")
                {
                    return BindColumnID;
                }
                else
                {
                    return base.GetChannelIDFromURL();
                }
            }
        }

        private string CompanyType
        {
            get
            {
                string value = "0";
                // Request's indexer also looks beyond the query string; an absent value defaults
                // to "0", which ContentQueryXML treats the same as an explicit 0.
                if (Request["type"] != null)
                {
                    value = Request["type"];
                }
                return value;
            }
        }

        /// <summary>
        /// Page used when no pg parameter is present; PageNumber overwrites it on each read when
        /// one is.
        /// </summary>
        private int _resultsPageNumber = 1;

        /// <summary>
        /// Province filter for the query form, set by Initialize on the first request and by
        /// SelectProvinceCity_TextChanged on a postback; it is a plain field, not kept in
        /// ViewState.
        /// </summary>
        private string selectProvince;

        private string SelectProvince
        {
            get { return selectProvince; }
            set { selectProvince = value; }
        }

        private string selectCity;

        private string SelectCity
        {
            get { return selectCity; }
            set { selectCity = value; }
        }

        /// <summary>
        /// Child controls are expected to be bound to these fields by matching IDs in the control's
        /// markup.
        /// </summary>
        protected VelleRix.CD.Controls.ProvinceCityCascade SelectProvinceCity;
        protected Repeater RepeaterList;
        protected VelleRix.CD.Controls.URLPager ArticleUPager;
        protected Button DownButton;
        protected TextBox ProvinceTextBox;
        protected TextBox CityTextBox;

        protected int PageNumber
        {
            get
            {
                // A non-numeric pg value makes Convert.ToInt32 throw.
                if (Request.QueryString["pg"] != null)
                    _resultsPageNumber = Convert.ToInt32(Request.QueryString["pg"]);
                return _resultsPageNumber;
            }
        }

        private ArticleQuery query = null;

        private ArticleQuery CurrentQuery
        {
            get
            {
                // Built once per control instance and shared by the count and page queries in
                // LoadArticles, so the State set there carries over to both.
                if (query == null)
                {
                    string articleState = "";
                    // EnumState is a two-digit code: InformationType 3 gives "03", 12 gives "12",
                    // and -1 or any negative gives an empty string. A null InformationType
                    // converts to 0 and gives "00".
                    int InformationTypeInt = Convert.ToInt16(InformationType);
                    if (InformationTypeInt > 9)
                        articleState = InformationTypeInt.ToString();
                    else if (InformationTypeInt > -1)
                        articleState = "0" + InformationTypeInt.ToString();
                    else
                        articleState = "";
                    query = new ArticleQuery();
                    query.ChannelID = OwnerID;
                    query.EnumState = articleState;
                    // Most recently updated articles come first.
                    query.OrderKey = "Updated";
                    query.OrderDesc = true;
                }
                return query;
            }
        }

        private string ContentListXML
        {
            get
            {
                string contentListXML = string.Empty;
                // The resolved path is cached in ViewState under its own key, so after the first
                // lookup c-index.xml is not read again and a later change of InformationType is
                // not picked up.
                if (this.ViewState["$Article_ContentListXML"] != null)
                    contentListXML = (string)this.ViewState["$Article_ContentListXML"];
                else
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, external entities or DTDs referenced by the file are not
                    // fetched.
                    xmldoc.XmlResolver = null;
                    // Model files sit under the site root in Constants.ContentModelXmlPath;
                    // c-index.xml there maps each information type value to its list and query
                    // definitions.
                    string ContentModelXmlPath = System.IO.Path.Combine(Server.MapPath(@"/"), Constants.ContentModelXmlPath);
                    string filename = System.IO.Path.Combine(ContentModelXmlPath, "c-index.xml");
                    if (File.Exists(filename))
                    {
                        xmldoc.Load(filename);

                        int InformationTypeInt = Convert.ToInt16(InformationType);
                        if (InformationTypeInt != -1)
                        {
                            XmlNodeList itemnodes = xmldoc.SelectNodes("/configuration/item");
                            // Every item is scanned, and a later item with the same value
                            // overwrites an earlier match. Each item needs a numeric value
                            // attribute for Convert.ToInt32.
                            foreach (XmlNode conf in itemnodes)
                            {
                                int iValue = Convert.ToInt32(conf.Attributes["value"].Value);
                                if (iValue == InformationTypeInt)
                                {
                                    XmlAttribute path = conf.Attributes["listpath"];
                                    if (path != null)
                                    {
                                        string listpath = path.Value;
                                        // A listpath is resolved against the model directory; a
                                        // missing or empty attribute leaves the result empty.
                                        if (listpath != String.Empty)
                                        {
                                            contentListXML = System.IO.Path.Combine(ContentModelXmlPath, listpath);
                                        }
                                        else
                                        {
                                            contentListXML = String.Empty;
                                        }
                                    }
                                    else
                                    {
                                        contentListXML = String.Empty;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing c-index.xml yields an empty path, which is cached like any
                        // other result.
                        contentListXML = string.Empty;
                    }
                    this.ViewState["$Article_ContentListXML"] = contentListXML;
                }
                return contentListXML;
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request loads the list here; postbacks rely on handlers such as
            // SelectProvinceCity_TextChanged to reload it.
            if (!IsPostBack)
            {
                // Sizes below 1 are raised to 1 before the pager receives them.
                if (PageSize <= 0)
                    PageSize = 1;

                ArticleUPager.PageSize = PageSize;

                // Initialize must run before LoadArticles, because ContentQueryXML reads
                // SelectProvince and SelectCity, which Initialize fills from the URL.
                Initialize();
                LoadArticles();
            }
        }

        private void Initialize()
        {
            SelectProvince = "";
            // The query string is decoded as GB2312, so province and city names encoded in that
            // charset arrive as readable text.
            System.Collections.Specialized.NameValueCollection getCollection = HttpUtility.ParseQueryString(Request.Url.Query, Encoding.GetEncoding("gb2312"));
            if (getCollection["province"] != null)
            {
                SelectProvince = getCollection["province"];
            }
            SelectCity = "";
            if (getCollection["City"] != null)
            {
                SelectCity = getCollection["city"];
            }
        }

        /// <summary>
        /// Resolves the query-form file for the current InformationType from the qureypath
        /// attribute, spelled as the code reads it, and caches it in ViewState like ContentListXML.
        /// Unlike that property, it loads c-index.xml without checking that the file exists and
        /// expects an item with the matching value, so a missing file or item throws rather than
        /// yielding an empty string.
        /// </summary>
        public string ContentLoadingQueryXML
        {
            get
            {
                string ContentLoadingQueryXML = string.Empty;
                if (this.ViewState["$Article_ContentQueryXML"] != null)
                    ContentLoadingQueryXML = (string)this.ViewState["$Article_ContentQueryXML"];
                else
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    string ContentModelXmlPath = System.IO.Path.Combine(Server.MapPath(@"/"), Constants.ContentModelXmlPath);
                    string filename = System.IO.Path.Combine(ContentModelXmlPath, "c-index.xml");
                    xmldoc.Load(filename);
                    if (int.Parse(InformationType) != -1)
                    {
                        // The XPath compares against the parsed integer, so an InformationType of
                        // "07" matches an item whose value is '7'.
                        XmlNode InformationTypeNode = xmldoc.SelectSingleNode("/configuration/item[@value='" + int.Parse(InformationType) + "']");
                        XmlAttribute path = InformationTypeNode.Attributes["qureypath"];
                        if (path != null)
                        {
                            string querypath = path.Value;
                            if (querypath != String.Empty)
                            {
                                ContentLoadingQueryXML = System.IO.Path.Combine(ContentModelXmlPath, querypath);
                            }
                            else
                            {
                                ContentLoadingQueryXML = String.Empty;
                            }
                        }
                        else
                        {
                            ContentLoadingQueryXML = String.Empty;
                        }
                    }
                    this.ViewState["$Article_ContentQueryXML"] = ContentLoadingQueryXML;
                }
                return ContentLoadingQueryXML;
            }
        }

        /// <summary>
        /// Returns the query form's XML with the current filters filled in; it is rebuilt from disk
        /// on every read, not cached.
        /// </summary>
        public string ContentQueryXML
        {
            get
            {
                // Without a query form (InformationType -1) nothing is selected.
                if (ContentLoadingQueryXML == String.Empty)
                    return String.Empty;
                // load
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(ContentLoadingQueryXML);

                // 名字空间
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
                // The prefix fw is bound to whatever namespace the root element declares, so the
                // XPath below follows the form file's namespace.
                nsmgr.AddNamespace("fw", xmldoc.DocumentElement.NamespaceURI);

                // Each Item is expected to have FieldItem, Control and Content/SelectedItem
                // children; the loop writes the current filter into SelectedItem according to
                // FieldName.
                XmlNodeList itemnodes = xmldoc.SelectNodes("/fw:Document/fw:Items/fw:Item", nsmgr);
                foreach (XmlNode itemnode in itemnodes)
                {
                    // FieldItems
                    XmlNode fielditem = itemnode.SelectSingleNode("fw:FieldItem", nsmgr);

                    // Controls
                    XmlNode controlnode = itemnode.SelectSingleNode("fw:Control", nsmgr);

                    // Content about Options
                    XmlNode ContentNode = itemnode.SelectSingleNode("fw:Content/fw:SelectedItem", nsmgr);

                    // Province and City are written into both Text and Value, so an empty
                    // selection writes empty strings rather than removing the node.
                    if (fielditem.Attributes["FieldName"].Value == "Province")
                    {
                        ContentNode.Attributes["Text"].Value = SelectProvince;
                        ContentNode.Attributes["Value"].Value = SelectProvince;
                    }
                    if (fielditem.Attributes["FieldName"].Value == "City")
                    {
                        ContentNode.Attributes["Text"].Value = SelectCity;
                        ContentNode.Attributes["Value"].Value = SelectCity;
                    }
                    if (fielditem.Attributes["FieldName"].Value == "CompanyType")
                    {
                        // Only type values "0" and "1" set the selection, each with its own fixed
                        // label; any other value leaves SelectedItem as the file has it.
                        if (CompanyType == "0")
                        {
                            ContentNode.Attributes["Text"].Value = "奔驰经销商";
                            ContentNode.Attributes["Value"].Value = "0";
                        }
                        else if (CompanyType == "1")
                        {
                            ContentNode.Attributes["Text"].Value = "奔驰维修站";
                            ContentNode.Attributes["Value"].Value = "1";
                        }
                    }

                    // Every control that declares a Visible attribute is forced visible, whatever
                    // the form file says.
                    if (controlnode.Attributes["Visible"] != null)
                    {
                        controlnode.Attributes["Visible"].Value = "true";
                    }
                }
                // The serialized document, not a file path, is what LoadArticles hands to
                // ArticleHelper.
                return xmldoc.OuterXml;
            }
        }

        /// <summary>
        /// Loads the articles.
        /// </summary>
        private void LoadArticles()
        {
            // Fills RepeaterList from ArticleHelper.QueryArticlesByChannel, passing the cached
            // query, the column list, the filled query-form XML and the list-definition path.
            DataTable dt = new DataTable();
            // Columns requested for each row; ID is later replaced by the article's page URL, so
            // templates bound to ID receive the link.
            string[] headers = { "ID", "Title", "Updated", "ContentType", "OwnerID", "State", "IsShow", "EnumState", "ChannelFullUrl", "AccountID" };

            string ContentModelXmlPath = System.IO.Path.Combine(Server.MapPath(@"/"), Constants.ContentModelXmlPath);
            // ContentListXML already holds a rooted path, so Path.Combine returns it unchanged;
            // when it is empty, the result is just the model directory.
            string queryPath = System.IO.Path.Combine(ContentModelXmlPath, ContentListXML);
            string QueryXML = ContentQueryXML;

            if (AllowPager != null && AllowPager == "-1")
            {
                // Paged mode widens the query to ArticleStates.All, and since CurrentQuery is
                // cached, the count query and the page query below share this state.
                CurrentQuery.State = ArticleStates.All;
                // pager
                ArticleUPager.PageIndex = PageNumber;
                // The total is the row count of the same query run with a start and count of zero.
                ArticleUPager.ItemCount = ArticleHelper.QueryArticlesByChannel(CurrentQuery, 0, 0, headers, QueryXML, queryPath).Rows.Count;
                // Braces already in the raw URL are doubled so that only the pg value {0} acts as
                // a format placeholder when page links are built.
                ArticleUPager.UrlFormat = Helper.AddParamToUrl(Request.RawUrl.Replace("{", "{{").Replace("}", "}}"), "pg", "{0}");
                ArticleUPager.PrefixText = "共 " + ArticleUPager.MaxPages + "  页 ·   第 " + ArticleUPager.PageIndex + "  页 · ";

                // The pager's Begin is shifted down by one before being passed as the start, with
                // Count as the number of rows on this page.
                dt = ArticleHelper.QueryArticlesByChannel(CurrentQuery, ArticleUPager.Begin - 1, ArticleUPager.Count, headers, QueryXML, queryPath);
            }
            else
            {
                // Unpaged mode hides the pager and shows only the first PageSize rows under the
                // query's own state.
                ArticleUPager.Visible = false;
                dt = ArticleHelper.QueryArticlesByChannel(CurrentQuery, 0, PageSize, headers, QueryXML, queryPath);
            }

            foreach (DataRow dr in dt.Rows)
            {
                string ChannelPath = ChannelHelper.GetFullUrl(OwnerID);
                // Each ID becomes the owning channel's URL plus the formatted GUID plus ".html",
                // giving a static page link for the article.
                dr["ID"] = ChannelPath + Helper.GUIDToFormatString(dr["ID"].ToString()) + ".html";
            }
            RepeaterList.DataSource = dt;
            RepeaterList.DataBind();
        }

        /// <summary>
        /// Handles a province/city change on postback. It reads both text boxes, strips 省 and 市
        /// from the province and 市 from the city, then reloads. Initialize does not run on this
        /// path, so the filters come only from the text boxes.
        /// </summary>
        protected void SelectProvinceCity_TextChanged(object sender, EventArgs e)
        {
            SelectProvince = ProvinceTextBox.Text.Trim();
            if (SelectProvince.Contains("省")) SelectProvince = SelectProvince.Replace("省", "");
            if (SelectProvince.Contains("市")) SelectProvince = SelectProvince.Replace("市", "");
            SelectCity = CityTextBox.Text.Trim();
            if (SelectCity.Contains("市")) SelectCity = SelectCity.Replace("市", "");

            LoadArticles();
        }
    }
}
