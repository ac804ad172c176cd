/*
 * Builds an ASP.NET input form from an XML product-attribute template and writes what the user
 * entered back into that XML. InitControl reads DataXml and adds one table row per fw:Item: a
 * label cell, a WebControl created by reflection from the item's Control node, and a cell with the
 * Additional text. Each control is stored in Ctrls under its label text. GetControlsValue later
 * walks Ctrls, finds each item by that label in a template and replaces its Value nodes with the
 * control's current state, so AppMode and DataXml must be set and InitControl run first.
 * GetXmlTemplate, GetProductAttr and SaveProductAttr load the template from the article's
 * industry, and load or store the filled XML through Assistant; ValidateXmlData checks a file or
 * string against its schema.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VelleRix.Utils;

using Thinkment.Data;
using System.Xml.Schema;

namespace VelleRix.CD.Module.Product
{
    [Serializable]
    [HelperAttribute("VelleRix.ProductAttributeHelper")]
    public class ProductAttributeHelper : BaseHelper
    {
        #region 私有属性
        /// <summary>
        /// Shared between ValidateXmlData and OnValidateError: it is reset at the start of each
        /// validation and set to false by any error event.
        /// </summary>
        bool isXmlValid = true;
        private ProductAttrMode appMode;
        private string dataXml;
        /// <summary>
        /// Maps each item's label text to the control built for it; InitControl fills it and
        /// GetControlsValue reads it.
        /// </summary>
        private Hashtable ctrls;

        #endregion

        #region 公开属性
        /// <summary>
        /// Captured once when the helper is constructed, so HelperFactory reads the Application
        /// state of the request that created this instance.
        /// </summary>
        private HttpContext context = HttpContext.Current;
        protected HelperFactory HelperFactory
        {
            get
            {
                return (HelperFactory)context.Application[HelperFactory.ApplicationID];
            }
        }

        protected ArticleHelper ArticleHelper
        {
            get
            {
                return HelperFactory.GetHelper<ArticleHelper>();
            }
        }

        public ProductAttrMode AppMode
        {
            set { appMode = value; }
            get { return appMode; }
        }

        public string DataXml
        {
            set
            {
                // Null and "" are rejected, but a whitespace-only string passes here and only
                // fails later when InitControl parses it.
                if (value == null || value == "")
                    throw new Exception("要修改或查看的 XML 为空，请检查！");
                dataXml = value;
            }
            get { return dataXml; }
        }

        public Hashtable Ctrls
        {
            set { ctrls = value; }
            get { return ctrls; }
        }


        #endregion
        #region constructor
        public ProductAttributeHelper() {
            this.ctrls = new Hashtable();
        } 
        #endregion
        #region 方法集

        public bool ValidateXmlData(string xml, bool isFileName)
        {
            // Reset first so a failure from an earlier call on this instance does not carry over.
            isXmlValid = true;

            XmlValidatingReader validatingReader;
            XmlTextReader textReader;
            if (isFileName)
            {
                if (!File.Exists(xml))
                {
                    throw new Exception(xml + " 文件不存在！");
                }
            }
            else
            {
                if (xml.Trim() == "")
                {
                    throw new Exception(xml + " 文件内容为空！");
                }
            }

            if (isFileName)
            {
                textReader = new XmlTextReader(xml);

                validatingReader = new XmlValidatingReader(textReader);
            }
            else
                validatingReader = new XmlValidatingReader(xml, XmlNodeType.Document, new XmlParserContext(null, null, null, XmlSpace.None, Encoding.UTF8));

            // With no resolver, external resources such as schema locations or DTDs are not
            // fetched.
            validatingReader.XmlResolver = null;
            // Because a handler is attached below, schema errors go to OnValidateError instead of
            // being thrown, and the read loop runs to the end.
            validatingReader.ValidationType = ValidationType.Schema;
            validatingReader.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(this.OnValidateError);

            while (validatingReader.Read()) ;

            validatingReader.Close();


            return isXmlValid;
        }

        private void OnValidateError(object sender, ValidationEventArgs e)
        {
            // Only errors count: a document without a schema raises warnings only.
            if (e.Severity == XmlSeverityType.Error)
                isXmlValid = false;
        }

        public void InitControl(ref Control ctrl)
        {
            // Clearing first lets the form be rebuilt on each request without rows piling up.
            ctrl.Controls.Clear();

            Table contentTable = new Table();
            contentTable.Attributes["id"] = "personalForm";
            contentTable.EnableViewState = true;

            ctrl.Controls.Add(contentTable);

            XmlDocument xmlTemplateDoc = new XmlDocument();
            xmlTemplateDoc.XmlResolver = null;
            xmlTemplateDoc.LoadXml(dataXml);

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlTemplateDoc.NameTable);
            nsMgr.AddNamespace("fw", xmlTemplateDoc.DocumentElement.NamespaceURI);
            // "fw" is bound to the root element's namespace, so the template may use any namespace
            // URI as long as Document, Items, Item and their children share it.
            XmlNodeList nodes = xmlTemplateDoc.SelectNodes(@"/fw:Document/fw:Items/fw:Item", nsMgr);

            TableRow newRow = null;
            TableCell newCell = null;
            // Emptying the map restarts the generated IDs at MyCtrl0 and drops controls from a
            // previous build.
            ctrls.Clear();

            foreach (XmlNode node in nodes)
            {
                newRow = new TableRow();
                newRow.EnableViewState = true;
                contentTable.Rows.Add(newRow);

                newCell = new TableCell();
                newCell.EnableViewState = true;
                newCell.CssClass = "formTitle";
                string sLabel = node.SelectSingleNode(@"fw:Label", nsMgr).InnerText;
                newCell.Text = sLabel;
                newRow.Cells.Add(newCell);

                WebControl ctrlNew = null;
                //   当前 Control 节点
                XmlNode ctrlNode = node.SelectSingleNode(@"fw:Control", nsMgr);
                // 当前 Control 控件类型
                string type = null;
                //   当前 Control 存储的值节点列表，此列表仅有单值有效
                XmlNodeList ctrlValueNodes = node.SelectNodes(@"fw:Content/fw:Value", nsMgr);

                // Type is required and names a class in System.Web.UI.WebControls; Type="TextBox"
                // becomes System.Web.UI.WebControls.TextBox. An unknown name makes CreateInstance
                // return null and the next cast or property access throw.
                type = ctrlNode.Attributes["Type"].Value;

                // 创建控件实例
                Assembly asm = Assembly.GetAssembly(typeof(WebControl));
                string space = typeof(WebControl).Namespace;
                string className = space + "." + type;
                ctrlNew = (WebControl)asm.CreateInstance(className);

                ctrlNew.EnableViewState = true;
                // ctrls.Count grows by one per finished item, so the first item gets MyCtrl0 and
                // the second MyCtrl1; the same template yields the same IDs on every postback.
                ctrlNew.ID = "MyCtrl" + ctrls.Count;

                // 对于 ListControl 要额外加载
                if (ctrlNew is ListControl)
                {
                    XmlNodeList listItems = node.SelectNodes(@"fw:Content/fw:ListItem", nsMgr);

                    ListControl ctrlList = (ListControl)ctrlNew;
                    ctrlList.EnableViewState = true;
                    foreach (XmlNode item in listItems)
                    {
                        // Items.Add(string) uses the text as both Text and Value, which is what
                        // FindByValue below and GetControlsValue rely on.
                        ctrlList.Items.Add(item.InnerText);
                    }
                }

                // 如果模式为修改或查看
                if (appMode == ProductAttrMode.Modify || appMode == ProductAttrMode.Browse)
                {
                    // 如果控件是 ListControl ，处理值
                    if (ctrlNew is ListControl)
                    {
                        ListControl ctrlList = (ListControl)ctrlNew;
                        foreach (XmlNode item in ctrlValueNodes)
                        {
                            // Every stored Value must equal a ListItem text exactly; an unmatched
                            // value makes FindByValue return null and this line throw.
                            ctrlList.Items.FindByValue(item.InnerText).Selected = true;
                        }
                    }
                    else if (type == "TextBox")
                        ((TextBox)ctrlNew).Text = ctrlValueNodes[0].InnerText;


                }


                //   添加控件属性
                foreach (XmlAttribute attr in ctrlNode.Attributes)
                {
                    PropertyInfo pi = null;
                    if ((pi = ctrlNew.GetType().GetProperty(attr.Name)) == null)
                    {
                        // 当属性名不为type时才当作附加属性处理
                        if (attr.Name != "Type")
                        {
                            ctrlNew.Attributes.Add(attr.Name, attr.Value);
                        }
                        continue;
                    }
                    else
                    {
                        // 当属性类型为枚举类型
                        if (pi.PropertyType.IsEnum)
                        {
                            Enum enm = (Enum)Enum.Parse(pi.PropertyType, attr.Value);
                            pi.SetValue(ctrlNew, enm, null);
                        }
                        else
                            // 如果属性类型有 Parse 方法则调用 Parse  （string 转换为其他类型使用）
                            if (pi.PropertyType.GetMethod("Parse", new Type[] { typeof(string) }) != null)
                            {
                                MethodInfo md = pi.PropertyType.GetMethod("Parse", new Type[] { typeof(string) });
                                object value = md.Invoke(null, new object[] { attr.Value });
                                pi.SetValue(ctrlNew, value, null);
                            }
                            else
                                // 如果参数类型为 Value  则直接赋值  --临时处理
                                if (pi.PropertyType.IsValueType)
                                {
                                    pi.SetValue(ctrlNew, Convert.ChangeType(attr.Value, pi.PropertyType), null);
                                }
                        continue;
                    }
                }

                // 如果上下文为浏览
                if (appMode == ProductAttrMode.Browse)
                {
                    // Applied after the attributes, so an Enabled attribute in the template cannot
                    // re-enable a control in Browse mode.
                    ctrlNew.Enabled = false;
                }

                // 添加控件
                newCell = new TableCell();
                newCell.CssClass = "formValue";
                newRow.Cells.Add(newCell);
                newCell.Controls.Add(ctrlNew);

                // 添加描述文字
                newCell = new TableCell();
                // Every item must have an Additional node, even an empty one, or this throws.
                string additional = node.SelectSingleNode(@"fw:Additional", nsMgr).InnerText;
                newCell.Text = additional;
                newCell.CssClass = "formExtend";
                newRow.Cells.Add(newCell);

                // Labels act as keys, so two items with the same label make Hashtable.Add throw
                // and stop the build.
                ctrls.Add(sLabel, ctrlNew);
            }


        }

        /// <summary>
        /// 根据输入的XMLDocument格式字符，获取控件中的内容并重组为XML格式字符并返回
        /// </summary>
        /// <param name="xmlTemplate"></param>
        /// <returns></returns>
        public string GetControlsValue(string xmlTemplate)
        {
            XmlDocument xmlTemplateDoc;
            XmlNamespaceManager nsMgr;

            if (xmlTemplate.Trim() == "")
            {
                throw new Exception("模板XML字串为空！");
            }

            xmlTemplateDoc = new XmlDocument();
            xmlTemplateDoc.XmlResolver = null;
            xmlTemplateDoc.LoadXml(xmlTemplate);

            nsMgr = new XmlNamespaceManager(xmlTemplateDoc.NameTable);
            nsMgr.AddNamespace("fw", xmlTemplateDoc.DocumentElement.NamespaceURI);


            // Each item is rewritten on its own, so the Hashtable's unordered key order does not
            // change the result.
            foreach (string ctrlName in ctrls.Keys)
            {
                // 从模板 XML 中选择节点
                XmlNode templateNode = xmlTemplateDoc.SelectSingleNode(@"/fw:Document/fw:Items/fw:Item/fw:Label[.=" + ToXPathLiteral(ctrlName) + "] ", nsMgr);
                // Goes from the Label up to its Item and down to the sibling Content that holds
                // the Value nodes.
                XmlNode itemNode = templateNode.SelectSingleNode(@"../fw:Content", nsMgr);
                // 获取当前控件
                WebControl ctrl = (WebControl)ctrls[ctrlName];

                // 删除当前 Content 节点下所有原始值节点
                XmlNodeList oldValues = itemNode.SelectNodes(@"fw:Value", nsMgr);
                // Count reads the whole selection before the first node is removed, so a removal
                // cannot cut the selection short.
                for (int i = oldValues.Count - 1; i >= 0; i--)
                {
                    itemNode.RemoveChild(oldValues[i]);
                }

                // 如果是 ListControl
                if (ctrl is ListControl)
                {
                    // 寻找被选中的控件，并插入一个新的 Value 节点
                    ListControl ctrlList = (ListControl)ctrl;
                    foreach (ListItem item in ctrlList.Items)
                    {
                        if (item.Selected)
                        {
                            XmlNode newNode = xmlTemplateDoc.CreateNode(XmlNodeType.Element, "Value", xmlTemplateDoc.DocumentElement.NamespaceURI);
                            newNode.InnerText = item.Value;
                            // PrependChild puts each new Value first, so selections come out in
                            // reverse list order: with A and C selected the Content starts with
                            // Value C, then Value A.
                            itemNode.PrependChild(newNode);
                        }
                    }
                }
                else
                    if (ctrl is TextBox)
                    {
                        TextBox txt = (TextBox)ctrl;
                        XmlNode newNode = xmlTemplateDoc.CreateNode(XmlNodeType.Element, "Value", nsMgr.LookupNamespace("fw"));
                        newNode.InnerText = txt.Text;
                        itemNode.PrependChild(newNode);
                    }
            }

            // The whole template comes back with only the Value nodes replaced; ListItem and
            // Control nodes are unchanged.
            return xmlTemplateDoc.OuterXml;
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the value is wrapped in whichever
        /// quote it lacks, or split with concat when it has both.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value.IndexOf('\'') < 0)
                return "'" + value + "'";
            if (value.IndexOf('"') < 0)
                return "\"" + value + "\"";
            // For a'b"c this yields concat('a',"'",'b"c'): each apostrophe becomes its own
            // double-quoted piece between single-quoted parts.
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// 根据文章标识取得对应产品属性XML数据结构说明文档
        /// </summary>
        /// <param name="articleID"></param>
        /// <returns></returns>
        public string GetXmlTemplate(string articleID)
        {
            // The template is found in two hops: article ID to the article's IndustryID, then that
            // industry's Description, which holds the template XML.
            Criteria articleCriteria = new Criteria(CriteriaType.Equal, "ID", articleID);
            if (Assistant.Count<VelleRix.CD.Article>(articleCriteria) <= 0)
            {
                // An unknown article gives an empty string rather than an exception; an unknown
                // industry below does the same.
                return String.Empty;
            }
            // 获取当前文章所属的行业
            string industryID = Assistant.List<VelleRix.CD.Article>(articleCriteria, null)[0].IndustryID;

            Criteria industryCriteria = new Criteria(CriteriaType.Equal, "ID", industryID);
            if (Assistant.Count<Industry>(industryCriteria) <= 0)
            {
                return String.Empty;
            }
            // 数据
            return Assistant.List<Industry>(industryCriteria, null)[0].Description;
        }

        /// <summary>
        /// 根据文章标识取得文章产品属性XML数据内容
        /// </summary>
        /// <param name="articleID"></param>
        /// <returns></returns>
        public string GetProductAttr(string articleID)
        {
            // Only the first ProductInfo row for the article is used; with none, the result is an
            // empty string.
            Criteria attrCriteria = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
            if (Assistant.Count<ProductInfo>(attrCriteria) <= 0)
            {
                return String.Empty;
            }
            return Assistant.List<ProductInfo>(attrCriteria, null)[0].Attributes;
        }

        /// <summary>
        /// 根据文章标识让文章产品属性XML数据保存到文章产品属性信息表
        /// </summary>
        /// <param name="xmlData"></param>
        /// <param name="articleID"></param>
        public void SaveProductAttr(string xmlData, string articleID)
        {
            ProductInfo productInfo = null;
            Article articleInfo = null;
            Criteria attrCriteria = new Criteria(CriteriaType.Equal, "ArticleID", articleID);
            try
            {
                // Inserts a new ProductInfo when the article has none, otherwise updates the
                // Attributes of the first existing one; both paths also set the article's Updated
                // time.
                if (Assistant.Count<ProductInfo>(attrCriteria) <= 0)
                {
                    Criteria articleCriteria = new Criteria(CriteriaType.Equal, "ID", articleID);
                    if (Assistant.Count<Article>(articleCriteria) <= 0)
                    {
                        throw new Exception("文章主表信息已经不存在或数据已经被破坏！");
                    }
                    articleInfo = Assistant.List<Article>(articleCriteria, null)[0];
                    articleInfo.Updated = DateTime.Now;
                    productInfo = new ProductInfo();
                    productInfo.ID = Helper.CreateNewID();
                    productInfo.Attributes = xmlData;
                    productInfo.ArticleID = articleInfo.ID;
                    // The article's timestamp is written before the attribute row is inserted, so
                    // a failing insert leaves the article already marked as updated.
                    ArticleHelper.UpdateArticle(articleInfo, new string[] { "Updated" });
                    Assistant.Insert(productInfo);

                }
                else
                {
                    productInfo = Assistant.List<ProductInfo>(attrCriteria, null)[0];
                    productInfo.Attributes = xmlData;
                    Criteria articleCriteria = new Criteria(CriteriaType.Equal, "ID", articleID);

                    if (Assistant.Count<Article>(articleCriteria) <= 0)
                    {
                        throw new Exception("文章主表信息已经不存在或数据已经被破坏！");
                    }
                    articleInfo = Assistant.List<Article>(articleCriteria, null)[0];
                    articleInfo.Updated = DateTime.Now;
                    ArticleHelper.UpdateArticle(articleInfo, new string[] { "Updated" });
                    Assistant.Update(productInfo, new string[] { "Attributes" });
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #region public enum

        /// <summary>
        /// Add builds empty controls; Browse fills them from the stored Value nodes and disables
        /// them; Modify fills them and leaves them editable.
        /// </summary>
        public enum ProductAttrMode
        {
            Add,
            Browse,
            Modify
        }

        #endregion

        #endregion
    }

}
