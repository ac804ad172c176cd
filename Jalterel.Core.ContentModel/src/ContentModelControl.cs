/*
 * Builds an ASP.NET form from a content-model XML template and writes what the user entered back
 * into that XML. ConditionObjMeta is separate: it holds one query condition and turns its operator
 * text into an Ixdario.Data.CriteriaType. ContentModelControl reads the template from InputXml, or
 * from the file in XmlFile. CreateChildControls lays each Document/Items/Item out as label,
 * content and additional cells in a table of one to three items per row. It creates each web
 * control by reflection and, in Add or Modify mode, keeps the controls in Session. OutputXml,
 * XmlIndex and ArticleKeysCouple read those controls back, so CreateChildControls must run in Add
 * or Modify mode first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.Drawing;
using Jalterel.Core.ContentModel;
using Ixdario.Data;
using VelleRix;

namespace Jalterel.Core.ContentModel
{
    /// <summary>
    /// combined class of model dynamic queries
    /// </summary>
    public class ConditionObjMeta
    {
        #region "Parameters"

        /// <summary>
        /// Field name, value and operator text of one condition; the operator stays as text and is
        /// only converted when GetCriteriaType is read.
        /// </summary>
        string conField;
        object conObject;
        /// <summary>
        /// If SetCriteriaType is never assigned, the condition reads as CriteriaType.EQ.
        /// </summary>
        string criteriaType = "=";
        #endregion

        #region "Public Property"

        /// <summary>
        /// Condition Field
        /// </summary>
        public string ConField
        {
            get { return conField; }
            set { conField = value; }
        }

        /// <summary>
        /// CriteriaType
        /// </summary>
        public Ixdario.Data.CriteriaType GetCriteriaType
        {
            // Parsed again on every read, so a later assignment to SetCriteriaType changes what
            // this returns.
            get { return ParseCriteriaType(criteriaType); }
        }

        /// <summary>
        /// CriteriaType
        /// </summary>
        public string SetCriteriaType
        {
            // Write-only; assigning null makes the next GetCriteriaType read throw, because
            // ParseCriteriaType calls ToUpper on the text.
            set { criteriaType = value; }
        }

        /// <summary>
        /// Condition Value
        /// </summary>
        public object ConObject
        {
            get { return conObject; }
            set { conObject = value; }
        }

        #endregion

        #region "Private"
        /// <summary>
        /// Get CriteriaType
        /// </summary>
        private Ixdario.Data.CriteriaType ParseCriteriaType(string type)
        {
            // Upper-casing lets "like", "not like", "desc" and "asc" match in any case; the text
            // must otherwise match exactly, so "NOT  LIKE" with two spaces falls to the default.
            switch (type.ToUpper())
            {
                case "=":
                    return CriteriaType.EQ;
                case "<>":
                    return CriteriaType.NE;
                case "<":
                    return CriteriaType.LT;
                case "<=":
                    return CriteriaType.LE;
                case ">":
                    return CriteriaType.GT;
                case ">=":
                    return CriteriaType.GE;
                case "LIKE":
                    return CriteriaType.LIKE;
                case "NOT LIKE":
                    return CriteriaType.NOTLIKE;
                case "DESC":
                    return CriteriaType.DESC;
                case "ASC":
                    return CriteriaType.ASC;
                // Any unrecognised text, for example "!=", yields EQ instead of raising an error.
                default:
                    return CriteriaType.EQ;
            }
        }
        #endregion

    }
}
namespace Jalterel.Core.ContentModel 
{
    /// <summary>
    /// 根据内容模型XML数据自动创建表单
    /// </summary>
    [DefaultProperty("DataXml"), ToolboxData("<{0}:ContentModelControl runat=server></{0}:ContentModelControl>")]
    public class ContentModelControl : CompositeControl
    {
         /// <summary>
        /// 获得或设置内容模型空白XML文件路径。
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Description("内容模型空白XML文件路径。")]
        public string XmlFile
        {
            get
            {
                // An unset path reads as an empty string; InputXml falls back to loading this path
                // when no XML string has been stored.
                String s = (String)ViewState["XmlFile_" + this.ID];
                return ((s == null) ?  "" : s);
            }

            set
            {
                ViewState["XmlFile_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置用于生成当前控件的XML字符串。
        /// </summary>
        public string InputXml
        {
            get
            {
                // With no stored string, the template is loaded from XmlFile on every read and not
                // saved back, so XmlFile must then name a readable XML file.
                string s = (string)ViewState["InputXml_" + this.ID];
                if (s == null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(XmlFile);
                    return doc.OuterXml;
                }
                return s;
            }

            set
            {
                ViewState["InputXml_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置分隔关键词的字符串逻辑符。
        /// </summary>
        public string outKeyID
        {
            get
            {
                // Optional comma-separated list that GetControlsValue matches against plain text
                // values; empty when never set.
                string s = (string)ViewState["outKeyID_" + this.ID];
                if (s == null)
                {
                    return "";
                }
                return s;
            }
            set
            {
                ViewState["outKeyID_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得根据界面数据生成的XML字符串。
        /// </summary>
        public string OutputXml
        {
            get
            {
                // Rebuilt on every read from InputXml and the controls held in Session; nothing is
                // cached.
                return GetControlsValue(InputXml);
            }
        }

        /// <summary>
        /// 获得生成查询XML索引数据的字符串。
        /// </summary>
        public string XmlIndex
        {
            get
            {
                // Each read runs GetControlsValue again through OutputXml before building the
                // index.
                return GetXmlIndex(OutputXml);
            }
        }

        /// <summary>
        /// 设置 Article 实例对象。
        /// </summary>
        public object Article
        {
            set
            {
                article = value;
            }
        }

        /// <summary>
        /// 生成文章模型关键字符串的 Hashtable 对象。
        /// </summary>
        public Hashtable ArticleKeysCouple
        {
            get
            {
                // Like XmlIndex, each read rebuilds OutputXml first and then extracts the key
                // pairs from it.
                return GetArticleKeysCouple(OutputXml);
            }
        }

        /// <summary>
        /// 获得或设置当前控件的应用模式。 (添加、浏览、修改)
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("Browse"), Description("当前应用模式：添加、浏览、修改。")]
        public ContentModelManage.ContentAppMode AppMode
        {
            get
            {
                object appMode = ViewState["AppMode_" + this.ID];
                // Browse is the mode when nothing has been stored.
                return ((appMode == null) ? ContentModelManage.ContentAppMode.Browse : (ContentModelManage.ContentAppMode)appMode);
            }

            set
            {
                ViewState["AppMode_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件的CSS类名。
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("personalForm"), Description("应用于该控件 CSS 类名。")]
        public override string CssClass
        {
            get
            { 
                // An empty class gives "personalForm"; otherwise the Cols attribute of Items, if
                // present, is appended as a second class.
                if (base.CssClass == null || base.CssClass == "")
                {
                    return "personalForm";
                }
                else
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(InputXml);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                    nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);
                    // The template must contain /Document/Items in the root element's namespace;
                    // when that node is missing, the Attributes access that follows fails.
                    XmlNode parentNode = xmlDoc.SelectSingleNode("/fw:Document/fw:Items", nsmgr);
                    if (parentNode.Attributes["Cols"] != null)
                    {
                        // Example: base class "form" with Cols="Twice" gives "form" padded to 12
                        // characters followed by "Twice", that is two space-separated class names;
                        // a base class of 12 or more characters gets no separator.
                        return base.CssClass.PadRight(12, ' ') + parentNode.Attributes["Cols"].Value;
                    }
                    return base.CssClass;
                }
            }

            set
            {
                base.CssClass = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件左列的CSS类名。
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("formTitle")]
        [Description("应用于标签列 CSS 类名。")]
        public string LabelCssClass
        {
            get
            {
                String s = (String)ViewState["LabelCssClass_" + this.ID];
                // The label, content, addition and column-break class names are joined directly to
                // each item's own CssClass text in CreateChildControls, with no separator of their
                // own.
                return ((s == null) ? "formTitle" : s);
            }

            set
            {
                ViewState["LabelCssClass_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件中列的CSS类名。
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("formValue")]
        [Description("应用于内容列 CSS 类名。")]
        public string ContentCssClass
        {
            get
            {
                String s = (String)ViewState["ContentCssClass_" + this.ID];
                return ((s == null) ? "formValue" : s);
            }

            set
            {
                ViewState["ContentCssClass_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件右列的CSS类名。
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("formValue")]
        [Description("应用于附加列 CSS 类名。")]
        public string AdditionCssClass
        {
            get
            {
                String s = (String)ViewState["AdditionCssClass_" + this.ID];
                return ((s == null) ? "formValue" : s);
            }

            set
            {
                ViewState["AdditionCssClass_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置每列的CSS类名。
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("应用于分栏列 CSS 类名。")]
        public string ColBrkCssClass
        {
            get
            {
                String s = (String)ViewState["ColBrkCssClass_" + this.ID];
                // Used for the spacer cell inserted before the second and later items of a row.
                return ((s == null) ? string.Empty : s);
            }

            set
            {
                ViewState["ColBrkCssClass_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件的列模式 （单列 ，双列 ，三列）。
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("Single")]
        [Description("应用于附加列 CSS 类名。")]
        public ContentModelManage.ContentColMode ColMode
        {
            get
            {
                // The value stored in ViewState is only a fallback: a Cols attribute on Items
                // whose text is "Single", "Twice" or "Trice" decides the mode.
                object cols = ViewState["ColMode_" + this.ID];
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(InputXml);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);
                XmlNode parentNode = xmlDoc.SelectSingleNode("/fw:Document/fw:Items", nsmgr);
                if (parentNode.Attributes["Cols"] != null)
                {
                    cols = parentNode.Attributes["Cols"].Value;
                    if (ContentModelManage.ContentColMode.Single.ToString() == cols.ToString()) return ContentModelManage.ContentColMode.Single;
                    if (ContentModelManage.ContentColMode.Twice.ToString() == cols.ToString()) return ContentModelManage.ContentColMode.Twice;
                    if (ContentModelManage.ContentColMode.Trice.ToString() == cols.ToString()) return ContentModelManage.ContentColMode.Trice;
                }
                return ((cols == null) ? ContentModelManage.ContentColMode.Single : (ContentModelManage.ContentColMode)cols);
            }

            set
            {
                ViewState["ColMode_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 获得或设置当前控件的Hashtable控件的缓存集合。
        /// </summary>
        private Hashtable ctrls
        {
            get
            {
                // The created controls live in Session under a key built from the control ID, so
                // they survive postbacks; this needs a Page, and the value stays null until an Add
                // or Modify build stores it.
                object oCol = this.Page.Session["ctrls_" + this.ID];
                return ((oCol == null) ? null : (Hashtable)oCol);
            }

            set
            {
                this.Page.Session["ctrls_" + this.ID] = value;
            }
        }

        /// <summary>
        /// 呈现当前控件内容。
        /// </summary>
        /// <param name="output"></param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            foreach (Control c in Controls)
            {
                c.RenderControl(output);
            }

            if (ctrls != null)
            {
                // Emits a hidden input with the number of controls held in Session, identified by
                // the client ID plus "_Counter".
                output.WriteLine("<input id=\"{0}\" value=\"{1}\" style=\"display:none\" />", this.ClientID + "_Counter", ctrls.Count);
            }
        }

        /// <summary>
        /// 确保子控件已创建。
        /// </summary>
        protected override void RecreateChildControls()
        {
            //Ensure child controls are created
            EnsureChildControls();
        }

        /// <summary>
        /// 创建子控件集合。
        /// </summary>
        protected override void CreateChildControls()
        {
            //Clear controls first
            Controls.Clear();

            //Validate XMLTemplate
            try
            {
                // The template is checked before any child control is built, so an invalid
                // template stops the build with an exception.
                ContentModelManage.ValidateXmlData(InputXml, false);
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            //Create HTML Table
            Table ct = new Table();
            // Reading CssClass parses InputXml again to pick up the Cols attribute.
            ct.Attributes["Class"] = CssClass;
            ct.EnableViewState = this.EnableViewState;
            this.Controls.Add(ct);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(InputXml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);

            Hashtable ctrlList = new Hashtable();

            //处理每一个Item
            XmlNodeList nodeList = xmlDoc.SelectNodes("/fw:Document/fw:Items/fw:Item", nsmgr);
            TableRow tRow = null;
            TableCell tCell = null;
            String itemLabel;

            // pCols is the number of items per table row; rest counts items already placed.
            short pCols = 0;
            short rest = 0;
            switch (ColMode)
            {
                case ContentModelManage.ContentColMode.Single:
                    pCols = 1;
                    break;
                case ContentModelManage.ContentColMode.Twice:
                    pCols = 2;
                    break;
                case ContentModelManage.ContentColMode.Trice:
                    pCols = 3;
                    break;
                default:
                    pCols = 1;
                    break;
            }
            foreach (XmlNode chNode in nodeList)
            {
                //tableRow 'number of tablerow is same as Number of Cols

                XmlAttribute cssType = chNode.Attributes["CssClass"];
                String cssClass = "";
                if (cssType != null)
                {
                    cssClass = cssType.Value.Trim();
                    if (cssClass != "")
                    {
                        cssClass = cssClass.PadRight(12, ' ') + cssClass;
                    }
                }
                // A new row starts whenever rest is a multiple of pCols. With pCols = 2, items 0,
                // 2, 4 open rows and items 1, 3 get a spacer cell first, so a row holds up to
                // pCols * 4 - 1 cells.
                if (rest % pCols == 0)
                {
                    tRow = new TableRow();
                    tRow.EnableViewState = this.EnableViewState;
                    ct.Rows.Add(tRow);
                }
                else if (rest != 0)
                {
                    tCell = new TableCell();
                    tCell.CssClass = ColBrkCssClass + cssClass;
                    tRow.Cells.Add(tCell);
                }

                //'Label Column
                tCell = new TableCell();
                tCell.EnableViewState = this.EnableViewState;
                tCell.CssClass = LabelCssClass + cssClass;
                // Every Item needs a Label child; its text is both the cell text and the key under
                // which the control is stored.
                itemLabel = chNode.SelectSingleNode("fw:Label", nsmgr).InnerText;
                tCell.Text = itemLabel;
                tRow.Cells.Add(tCell);

                //'Content Column
                WebControl c = CreateCtrlForContent(chNode, nsmgr, ref ctrlList, itemLabel, false);

                tCell = new TableCell();
                tCell.EnableViewState = this.EnableViewState;
                tCell.CssClass = ContentCssClass + cssClass;
                tRow.Cells.Add(tCell);
                tCell.Controls.Add(c);

                //'Additional Column
                tCell = new TableCell();
                tCell.EnableViewState = this.EnableViewState;
                tCell.CssClass = AdditionCssClass + cssClass;
                tRow.Cells.Add(tCell);

                XmlNode additionalNode = chNode.SelectSingleNode("fw:Additional", nsmgr);
                if (additionalNode != null)
                {
                    XmlAttribute simpleDisplay = additionalNode.Attributes["SimpleDisplay"];
                    // BrowseSimple hides the additional control unless Additional has
                    // SimpleDisplay="true"; every other mode always shows it.
                    bool isDisplay = (AppMode != ContentModelManage.ContentAppMode.BrowseSimple ||
                        (simpleDisplay != null && simpleDisplay.Value == "true"));

                    if (isDisplay)
                    {
                        // Passing true makes the Session key for this control the label plus
                        // "_Add", which GetControlsValue uses to find the Additional/Content node
                        // again.
                        c = CreateCtrlForContent(additionalNode, nsmgr, ref ctrlList, itemLabel, true);
                        tCell.Controls.Add(c);
                    }
                }
                // rest counts every item, so the row arithmetic above depends on the number of
                // items processed so far.
                rest++;
            }

            // Only Add and Modify store the controls; in other modes the Session keeps whatever an
            // earlier build stored.
            if (AppMode == ContentModelManage.ContentAppMode.Add || AppMode == ContentModelManage.ContentAppMode.Modify) ctrls = ctrlList;
        }

        /// <summary>
        /// 根据XML创建控件。
        /// </summary>
        /// <param name="itemNode"></param>
        /// <param name="nsmgr"></param>
        /// <returns></returns>
        private WebControl CreateCtrlForContent(XmlNode itemNode, XmlNamespaceManager nsmgr, ref Hashtable ctrlList, string label, bool addition)
        {
            WebControl c = null;
            XmlNodeList selectedNode = itemNode.SelectNodes("fw:Content/fw:SelectedItem", nsmgr);
            // BrowseSimple shows stored selections as text or a link and creates no input control,
            // so nothing is added to ctrlList.
            if (this.AppMode == ContentModelManage.ContentAppMode.BrowseSimple)
            {
                string txt = "", val = "";
                // Texts of all selected items are joined with a full-width semicolon, while val
                // ends up holding only the last item's Value.
                foreach (XmlNode selNode in selectedNode) 
                {
                    if (txt != "") {
                        txt = txt + "；";
                    }
                    txt = txt + selNode.Attributes["Text"].Value.Trim();
                    val = selNode.Attributes["Value"].Value.Trim();
                }

                //取得要构造超级链接的相应关键字。
                string[] urlStr = val.Split('/');

                //检测关键字的合法性
                if (urlStr.Length == 2 && Helper.IsGUID(urlStr[1]))
                {
                    HyperLink hpl = new HyperLink();
                    hpl.Text = HttpUtility.HtmlEncode(txt);
                    // Example: raw URL "/news/abc.html" gives i = 6 and j = 9 - 6 = 3, so "abc" is
                    // replaced by the formatted GUID; Replace swaps every occurrence of that
                    // segment in the lowercased URL.
                    string url = this.Page.Request.RawUrl.ToLower();
                    int i = url.LastIndexOf('/') + 1;
                    int j = url.IndexOf(".html") - i;
                    string front = url.Substring(i, j);
                    string guid = Helper.GUIDToFormatString(urlStr[1]);
                    url = url.Replace(front, guid);
                    hpl.NavigateUrl = url;
                    c = hpl;
                }
                else
                {
                    Label l = new Label();
                    l.Text = HttpUtility.HtmlEncode(txt);
                    c = l;
                }
            }
            else
            {
                // In all other modes each node needs a Control child with a Type attribute.
                XmlNode ctrlNode = itemNode.SelectSingleNode("fw:Control", nsmgr);

                String controlName = null;
                selectedNode = itemNode.SelectNodes("fw:Content/fw:SelectedItem", nsmgr);

                //使系统自动创建控件
                controlName = ctrlNode.Attributes["Type"].Value;
                XmlAttribute customAttribute = ctrlNode.Attributes["Custom"];
                // Custom="true" loads the Dll named in the template from the folder of the
                // executing assembly; Type must then be the full type name.
                if (customAttribute != null && bool.Parse(customAttribute.Value))
                {
                    String path = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                    String dir = Path.GetDirectoryName(path);
                    String dll = ctrlNode.Attributes["Dll"].Value;
                    Assembly asm = Assembly.LoadFrom(Path.Combine(dir, dll));
                    String fullTypeName = controlName;
                    c = (WebControl)asm.CreateInstance(fullTypeName);
                }
                else
                {
                    // Built-in controls are resolved in the WebControl namespace, for example
                    // Type="TextBox" becomes System.Web.UI.WebControls.TextBox.
                    Assembly asm = Assembly.GetAssembly(typeof(WebControl));
                    string prefix = typeof(WebControl).Namespace;
                    string fullTypeName = prefix + "." + controlName;
                    c = (WebControl)asm.CreateInstance(fullTypeName);
                }

                c.EnableViewState = this.EnableViewState;
                // Without an ID attribute the ID comes from the count of controls already
                // collected, so the third control gets "MyCtrl2".
                XmlAttribute ctrlId = ctrlNode.Attributes["ID"];
                if (ctrlId != null)
                {
                    c.ID = ctrlId.Value;
                }
                else
                {
                    //Dynamically generate ControlIDs
                    c.ID = "MyCtrl" + ctrlList.Count;
                }

                // List controls get one ListItem for every Content/ListItem node, each needing
                // Text and Value attributes.
                if (c is ListControl)
                {
                    XmlNodeList listItemNodes = itemNode.SelectNodes("fw:Content/fw:ListItem", nsmgr);
                    ListControl listCtrl = (ListControl)c;
                    listCtrl.EnableViewState = this.EnableViewState;
                    foreach (XmlNode listItemNode in listItemNodes)
                    {
                        ListItem i = new ListItem();
                        i.Text = listItemNode.Attributes["Text"].Value;
                        i.Value = listItemNode.Attributes["Value"].Value;
                        listCtrl.Items.Add(i);
                    }
                }

                // Modify and Browse preselect stored values; each SelectedItem Value must exist
                // among the ListItems, because FindByValue's result is used directly.
                if (AppMode == ContentModelManage.ContentAppMode.Modify || AppMode == ContentModelManage.ContentAppMode.Browse)
                {
                    if (c is ListControl)
                    {
                        ListControl list = (ListControl)c;
                        foreach (XmlNode selNode in selectedNode) list.Items.FindByValue(selNode.Attributes["Value"].Value).Selected = true;
                    }
                    else
                    {
                        // Non-list controls must expose a string Text property; it receives the
                        // first SelectedItem's Text, or an empty string when there is none.
                        PropertyInfo prop = c.GetType().GetProperty("Text");
                        if (selectedNode == null || selectedNode.Count < 1)
                        {
                            prop.SetValue(c, "", null);
                        }
                        else
                        {
                            prop.SetValue(c, selectedNode[0].Attributes["Text"].Value, null);
                        }
                    }
                }
                // Each Control attribute either sets a same-named public property or, when no such
                // property exists, is copied as an HTML attribute, except Type.
                foreach (XmlAttribute attr in ctrlNode.Attributes)
                {
                    PropertyInfo prop = c.GetType().GetProperty(attr.Name);
                    if (prop == null)
                    {
                        if (attr.Name != "Type" && attr.Name != "")
                        {
                            c.Attributes.Add(attr.Name, attr.Value);
                        }
                        continue;
                    }

                    if (prop.PropertyType.IsEnum)
                    {
                        // Enum properties take the member name as written, for example
                        // TextMode="MultiLine".
                        Enum evalue = (Enum)Enum.Parse(prop.PropertyType, attr.Value);
                        prop.SetValue(c, evalue, null);
                    }
                    else
                    {
                        // Types with a static Parse(string), such as Unit or Int32, are parsed
                        // that way, so Width="200px" becomes a Unit.
                        if (prop.PropertyType.GetMethod("Parse", new Type[] { typeof(string) }) != null)
                        {
                            MethodInfo mi = prop.PropertyType.GetMethod("Parse", new Type[] { typeof(string) });
                            object value = mi.Invoke(null, new object[] { attr.Value });
                            prop.SetValue(c, value, null);
                        }
                        else if (prop.PropertyType.IsValueType)
                        {
                            // Color values are converted with ColorConverter, which accepts names
                            // such as "Gray" as well as "#RRGGBB" text.
                            if (prop.PropertyType.Equals(typeof(System.Drawing.Color)))
                            {
                                //fixed过滤Color灰色XML存储无法转换。
                                ColorConverter cc = new ColorConverter();
                                cc.ConvertFromString(attr.Value);
                                prop.SetValue(c, cc.ConvertFromString(attr.Value), null);
                            }
                            else
                            {
                                // Remaining types go through Convert.ChangeType, which covers
                                // strings and IConvertible types.
                                prop.SetValue(c, Convert.ChangeType(attr.Value, prop.PropertyType), null);
                            }
                        }
                        else
                        {
                            prop.SetValue(c, Convert.ChangeType(attr.Value, prop.PropertyType), null);
                        }
                    }
                }
                // Browse shows the same controls as Modify but disabled.
                if (AppMode == ContentModelManage.ContentAppMode.Browse) //浏览模式下控件应Disable
                {
                    c.Enabled = false;
                }
                if (addition) label += "_Add";
                // Hashtable.Add throws on a duplicate key, so two items with the same Label, or
                // with the same Label plus "_Add", cannot be built.
                ctrlList.Add(label, c);
            }
            return c;
        }

        /// <summary>
        /// 生成可安全用于 XPath 表达式的字符串字面量。
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            // Examples: abc gives 'abc', O'Brien gives "O'Brien", and a'b"c gives
            // concat('a',"'",'b"c').
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// 获得当前控件的 XML 字符串。
        /// </summary>
        /// <param name="xmlTemplate"></param>
        /// <returns></returns>
        public string GetControlsValue(String xmlTemplate)
        {
            string[] arrBookMarks = new string[0];
            // A single value without a comma becomes a one-element list; otherwise the list is
            // split on commas without trimming.
            if (outKeyID != null && outKeyID != "")
            {
                if (!outKeyID.Contains(","))
                {
                    arrBookMarks = new string[] { outKeyID };
                }
                else
                {
                    arrBookMarks = outKeyID.Split(new char[] { ',' });
                }
            }

            // An empty or whitespace template throws before the mode is checked.
            if (xmlTemplate.Trim() == string.Empty)
            {
                throw new Exception("模板XML字串为空！");
            }
            // Browse modes return a fixed message string instead of XML.
            if (this.AppMode == ContentModelManage.ContentAppMode.Browse || this.AppMode == ContentModelManage.ContentAppMode.BrowseSimple)
            {
                return "哈哈！浏览模式要我有何贵干？";
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlTemplate);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);

            // Requires ctrls to have been stored by an Add or Modify build in this session; each
            // key maps back to its item through the Label text.
            foreach (string id in ctrls.Keys)
            {

                // Every "_Add" is removed from the key, and the XPath picks the first Item whose
                // Label text equals the result, so duplicate labels resolve to the first match.
                string dataItemLabel = id.Replace("_Add", "");
                XmlNode itemLabel = xmlDoc.SelectSingleNode("/fw:Document/fw:Items/fw:Item/fw:Label[.=" + ToXPathLiteral(dataItemLabel) + "] ", nsmgr);
                if (id.EndsWith("_Add"))
                {
                    // Additional values are written under the item's Additional/Content node,
                    // which must exist for an "_Add" key.
                    XmlNode contentNode = itemLabel.SelectSingleNode("../fw:Additional/fw:Content", nsmgr);
                    WebControl c = (WebControl)ctrls[id];

                    ArrayList selectedNodeList = new ArrayList();
                    foreach (XmlNode selectedNodeTemp in contentNode.SelectNodes("fw:SelectedItem", nsmgr)) selectedNodeList.Add(selectedNodeTemp);
                    //如果选择多个要先把所有行放到一个List中，然后在循环移除每行，不能在第一循环中就移除，不够所有行一次也没
                    //移除掉
                    foreach (XmlNode selectedNodeTemp in selectedNodeList)
                    {
                        contentNode.RemoveChild(selectedNodeTemp);
                    }

                    if (c is ListControl)
                    {
                        ListControl list = (ListControl)c;
                        foreach (ListItem li in list.Items)
                        {
                            if (li.Selected)
                            {
                                XmlNode selectedNode = xmlDoc.CreateNode(XmlNodeType.Element, "SelectedItem", xmlDoc.DocumentElement.NamespaceURI);
                                XmlAttribute txtAtt = xmlDoc.CreateAttribute("Text");
                                selectedNode.Attributes.Append(txtAtt);
                                XmlAttribute valAtt = xmlDoc.CreateAttribute("Value");
                                selectedNode.Attributes.Append(valAtt);

                                selectedNode.Attributes["Text"].Value = li.Text;
                                selectedNode.Attributes["Value"].Value = li.Value;
                                
                                // Prepending reverses list order: selected items A then B end up
                                // as B before A in the XML.
                                contentNode.PrependChild(selectedNode);
                            }
                        }
                    }
                    else
                    {
                        XmlNode selectedNode = xmlDoc.CreateNode(XmlNodeType.Element, "SelectedItem", nsmgr.LookupNamespace("fw"));

                        XmlAttribute txtAtt = xmlDoc.CreateAttribute("Text");
                        selectedNode.Attributes.Append(txtAtt);
                        XmlAttribute valAtt = xmlDoc.CreateAttribute("Value");
                        selectedNode.Attributes.Append(valAtt);
                        string text = (string)c.GetType().GetProperty("Text").GetValue(c, null);
                        selectedNode.Attributes["Text"].Value = text;
                        // The Value becomes the first bookmark that contains the text, else the
                        // text itself. Example: outKeyID "news/123,blog/456" and text "123" give
                        // "news/123"; an empty text matches the first bookmark, since every string
                        // contains "".
                        if (arrBookMarks != null && arrBookMarks.Length > 0)
                        {
                            foreach (string bookmark in arrBookMarks)
                            {
                                if (bookmark.Contains(text))
                                {
                                    selectedNode.Attributes["Value"].Value = bookmark;
                                    break;
                                }
                                else
                                {
                                    selectedNode.Attributes["Value"].Value = text;
                                }
                            }
                        }
                        else
                        {
                            selectedNode.Attributes["Value"].Value = text;
                        }

                        contentNode.PrependChild(selectedNode);
                    }
                }
                else
                {
                    // Main values replace every SelectedItem under the item's Content node the
                    // same way as the additional branch above.
                    XmlNode contentNode = itemLabel.SelectSingleNode("../fw:Content", nsmgr);
                    WebControl c = (WebControl)ctrls[id];

                    ArrayList selectedNodeList = new ArrayList();
                    foreach (XmlNode selectedNodeTemp in contentNode.SelectNodes("fw:SelectedItem", nsmgr)) selectedNodeList.Add(selectedNodeTemp);
                    //如果选择多个要先把所有行放到一个List中，然后在循环移除每行，不能在第一循环中就移除，不够所有行一次也没
                    //移除掉
                    foreach (XmlNode selectedNodeTemp in selectedNodeList)
                    {
                        contentNode.RemoveChild(selectedNodeTemp);
                    }

                    if (c is ListControl)
                    {
                        ListControl list = (ListControl)c;
                        foreach (ListItem li in list.Items)
                        {
                            if (li.Selected)
                            {
                                XmlNode selectedNode = xmlDoc.CreateNode(XmlNodeType.Element, "SelectedItem", xmlDoc.DocumentElement.NamespaceURI);
                                XmlAttribute txtAtt = xmlDoc.CreateAttribute("Text");
                                selectedNode.Attributes.Append(txtAtt);
                                XmlAttribute valAtt = xmlDoc.CreateAttribute("Value");
                                selectedNode.Attributes.Append(valAtt);

                                selectedNode.Attributes["Text"].Value = li.Text;
                                selectedNode.Attributes["Value"].Value = li.Value;

                                contentNode.PrependChild(selectedNode);
                            }
                        }
                    }
                    else
                    {
                        XmlNode selectedNode = xmlDoc.CreateNode(XmlNodeType.Element, "SelectedItem", nsmgr.LookupNamespace("fw"));

                        XmlAttribute txtAtt = xmlDoc.CreateAttribute("Text");
                        selectedNode.Attributes.Append(txtAtt);
                        XmlAttribute valAtt = xmlDoc.CreateAttribute("Value");
                        selectedNode.Attributes.Append(valAtt);
                        string text = (string)c.GetType().GetProperty("Text").GetValue(c, null);
                        selectedNode.Attributes["Text"].Value = text;
                        if (arrBookMarks != null && arrBookMarks.Length > 0)
                        {
                            foreach (string bookmark in arrBookMarks)
                            {
                                if (bookmark.Contains(text))
                                {
                                    selectedNode.Attributes["Value"].Value = bookmark;
                                    break;
                                }
                                else
                                {
                                    selectedNode.Attributes["Value"].Value = text;
                                }
                            }
                        }
                        else
                        {
                            selectedNode.Attributes["Value"].Value = text;
                        }

                        contentNode.PrependChild(selectedNode);
                    }
                }
            }

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// 获得由当前控件字符串生成的 XmlIndex 字符串。
        /// </summary>
        /// <param name="outputXml"></param>
        /// <returns></returns>
        private string GetXmlIndex(String outputXml)
        {
            // Builds a fixed-width string over the items that have a FieldItem, in document order,
            // with one "|"-separated field per item.
            if (outputXml.Trim() == string.Empty)
            {
                throw new Exception("模板XML字串为空！");
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(outputXml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);

            int indexCount = 0;
            string indexStr = "";
            //处理每一个Item
            XmlNodeList nodeList = xmlDoc.SelectNodes("/fw:Document/fw:Items/fw:Item", nsmgr);
            foreach (XmlNode itemNode in nodeList)
            {
                XmlNode fItem = itemNode.SelectSingleNode("fw:FieldItem", nsmgr);

                if (fItem == null)
                {
                    continue;
                }

                // Index and Length must be integer text or Convert.ToInt32 throws; Length sets the
                // field width.
                string fIndexStr = fItem.Attributes["Index"].Value.Trim();
                int fIndex = Convert.ToInt32(fIndexStr);

                string chrLengthstr = fItem.Attributes["Length"].Value.Trim();
                int chrLength = Convert.ToInt32(chrLengthstr);

                if (indexCount != 0) {
                    indexStr += "|";
                }
                indexCount++;

                XmlNodeList selectedNodeList = itemNode.SelectNodes("fw:Content/fw:SelectedItem", nsmgr);

                String selectedVal = "";
                bool firstStr = true;
                foreach (XmlNode selectedNode in selectedNodeList)
                {
                    if (!firstStr)
                    {
                        selectedVal += ";";
                    }
                    selectedVal += selectedNode.Attributes["Value"].Value.Trim();
                    firstStr = false;
                }
                // Values are joined with ";" and left-padded to Length but never cut. Example:
                // Length 5 and 3 with values "ab" and "x;y" give "   ab|x;y"; a value longer than
                // Length keeps its full length.
                selectedVal = selectedVal.PadLeft(chrLength, ' ');

                indexStr += selectedVal;
            }
            return indexStr;
        }

        /// <summary>
        /// 初始化控件。
        /// </summary>
        public void InitControls()
        {
            // Calls EnsureChildControls, which builds the form only when child controls have not
            // been created yet.
            RecreateChildControls();
        }
        
        /// <summary>
        /// 得到文章模型关键字的对应关系。
        /// </summary>
        /// <param name="outputXml"></param>
        /// <returns></returns>
        private Hashtable GetArticleKeysCouple(String outputXml)
        {
            Hashtable itemsKeys = new Hashtable();

            if (outputXml.Trim() == string.Empty)
            {
                throw new Exception("模板XML字串为空！");
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(outputXml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("fw", xmlDoc.DocumentElement.NamespaceURI);

            //处理每一个Item
            XmlNodeList nodeList = xmlDoc.SelectNodes("/fw:Document/fw:Items/fw:Item", nsmgr);
            foreach (XmlNode itemNode in nodeList)
            {
                // Only items with a KeyItem take part; Input must be "true" or "false" in any
                // case, and items marked true are skipped.
                XmlNode fItem = itemNode.SelectSingleNode("fw:KeyItem", nsmgr);
                if (fItem == null)
                {
                    continue;
                }

                bool inputKey = Boolean.Parse(fItem.Attributes["Input"].Value);
                if (inputKey) continue;

                string fName = fItem.Attributes["Name"].Value.Trim();
                XmlNodeList selectedNodeList = itemNode.SelectNodes("fw:Content/fw:SelectedItem", nsmgr);

                String valStr = "";
                bool firstStr = true;
                foreach (XmlNode selectedNode in selectedNodeList)
                {
                    if (!firstStr) valStr += ";";
                    valStr += selectedNode.Attributes["Value"].Value.Trim(); 
                    firstStr = false;
                }
                // Each Name maps to the item's selected Values joined with ";"; a repeated Name
                // makes Add throw.
                itemsKeys.Add(fName, valStr);
            }

            //初始化文章关键字 Hasttable
            return itemsKeys;
        }
        /// <summary>
        /// 事物文章 Article 对象引用。
        /// </summary>
        private object article = null;
    }
}
