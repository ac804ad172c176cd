/*
 * Builds an ASP.NET cascading pick list for a tree of Industry records: one list box per node
 * level, plus a generated client script that rebuilds the whole tree as JavaScript Category
 * objects. InitSelectFrame writes the list boxes and two text inputs into a container control.
 * InitJavascript registers a script made of the fixed function library from the parameterless
 * OutputJavascript, followed by one block of statements per record from the recursive
 * OutputJavascript(string), which collects them in the strJsStore field. List box ids,
 * CatArr/TopCatArr variable names and function names must agree, since all are built from the same
 * node level strings.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;


namespace VelleRix.CD.Module.Product
{
    [Serializable]
    [VelleRix.Utils.Helper("VelleRix.IndustryCascadeHelper")]
    public class IndustryCascadeHelper : BaseHelper
    {
        /// <summary>
        /// Looks up the application-wide helper factory in HttpContext application state on every
        /// access, so it only works during a request where HttpContext.Current is set and the
        /// factory has been stored under its ApplicationID.
        /// </summary>
        protected IndustryHelper IndustryHelper
        {
            get
            {
                VelleRix.Utils.HelperFactory factory = (VelleRix.Utils.HelperFactory)HttpContext.Current.Application[VelleRix.Utils.HelperFactory.ApplicationID];
                return factory.GetHelper<IndustryHelper>();
            }
        }

        /// <summary>
        /// 输出选择表单
        /// </summary>
        /// <param name="curControl"></param>
        public void InitSelectFrame(ref HtmlGenericControl curControl)
        {
            // Each level string becomes the suffix of a list box id: levels "1", "2", "3" give
            // CatForm1, CatForm2 and CatForm3. A null result leaves the control untouched.
            List<string> nodeLevels = IndustryHelper.GetNodeLevels();
            if(nodeLevels == null)return;

            string strHTML = "";
            for (int i = 0; i < nodeLevels.Count; i++)
            {
                // The last list has nothing below it, so it gets no onchange, and its onblur
                // passes no second list, which makes the client set the leaf flag to "1". Each
                // earlier list refills the next one from TopCatArr of its own level when its
                // selection changes.
                if (i == nodeLevels.Count - 1)
                {
                    strHTML += "\r\n<select name=\"CatForm" + nodeLevels[i].Trim() + "\" size=\"8\" style=\"width: 129px;\" id=\"CatForm" + nodeLevels[i].Trim() + "\" onblur=\"onSelectCatForm(CatForm" + nodeLevels[ i] + ")\"></select>";
                }
                else
                {
                    strHTML += "\r\n<select name=\"CatForm" + nodeLevels[ i].Trim() + "\" size=\"8\" style=\"width: 129px;\" id=\"CatForm" + nodeLevels[ i].Trim() + "\" onblur=\"onSelectCatForm(CatForm" + nodeLevels[ i] + ",CatForm" + nodeLevels[ i + 1] + ")\" onchange=\"onChangeCatForm(CatForm" + nodeLevels[ i].Trim() + ",CatForm" + nodeLevels[ i + 1].Trim() + ",TopCatArr" + nodeLevels[ i].Trim() + ")\"></select>";
                }
            }
            // onSelectCatForm writes the chosen value into SelFormValue and the leaf flag ("1" or
            // "0") into SelFormLeaf, looked up by these ids; the form posts them under the same names.
            strHTML += "\r\n<input type=\"text\" id=\"SelFormValue\" name=\"SelFormValue\" runat=\"server\" />";
            strHTML += "\r\n<input type=\"text\" id=\"SelFormLeaf\" name=\"SelFormLeaf\" runat=\"server\" />";

            // Replaces any content the container already had.
            curControl.InnerHtml = strHTML;
        }

        /// <summary>
        /// 输出Javascript
        /// </summary>
        /// <param name="curControl"></param>
        public void InitJavascript(ref HtmlGenericControl curControl)
        {
            string strHTML = "";
            strHTML += "\r\n<script language=\"JavaScript\" type=\"text/javascript\">";
            // The function library and the per-level variable declarations come first, because the
            // record statements appended after them assign to those variables and call Category.
            strHTML += OutputJavascript();//生成js文件内容

            //初始化数据
            strJsStore = "";
            // Starts the depth-first walk at the records whose parent is the empty GUID. The walk
            // appends to strJsStore, which was just cleared so that statements from an earlier
            // call on this instance are not repeated.
            OutputJavascript(VelleRix.Helper.EmptyGUID);
            strHTML += strJsStore;


            strHTML += "\r\n</script>";

            // Startup scripts are keyed by type and name, so a second call on the same page does
            // not add either script twice.
            curControl.Page.ClientScript.RegisterStartupScript(this.GetType(), "IndustryCascade_clientScript", strHTML);
            // Startup scripts run after the form markup in the order registered, so the tree
            // script finds the list boxes rendered and initTopCategoryForm finds the tree.
            curControl.Page.ClientScript.RegisterStartupScript(this.GetType(), "IndustryCascade_Init", "<script language=\"JavaScript\" type=\"text/javascript\">initTopCategoryForm();</script>");
        }

        /// <summary>
        /// Accumulator shared by every level of the recursive OutputJavascript(string) walk. It
        /// keeps its content between calls until InitJavascript resets it.
        /// </summary>
        private string strJsStore = "";

 /// <summary>
        /// 输出Javascript
        /// </summary>
        /// <param name="parentID">表示上一节点ID</param>
        private void OutputJavascript(string parentID)
        {
            // Pre-order walk: each record's statements are emitted before its children's, so a
            // parent's CatArr variable is assigned before any child passes it to the Category
            // constructor. A null list ends that branch.
            List<Industry> _industrys = IndustryHelper.GetIndustrys(parentID);
            if(_industrys == null)return;

            foreach (Industry _industry in _industrys)
            {
               
                // The parent's variable comes from the number of '-' separated parts of NO minus
                // one: NO "01-03-07" has three parts, giving CatArr2. That names the right parent
                // only when the parent's NodeLevel equals that number; because of the pre-order
                // walk, CatArr2 then still holds this record's parent.
                string[] arrParent =_industry.NO.Split('-');
                string strParent=Convert.ToString(arrParent.Length-1);

                if(_industry.ParentID == VelleRix.Helper.EmptyGUID)
                {
                    strJsStore += "\r\n CatArr" + _industry.NodeLevel + "=new Category(null, \"" + _industry.ID + "\",\"" + HttpUtility.JavaScriptStringEncode(_industry.Title) + "\")";
                }
                else
                {
                    // Passing "true" as isleaf makes the client Category skip its child arrays and
                    // getChildOptions, which the onchange handler tests for.
                    if (_industry.IfLeaf == "1")
                    {
                        strJsStore += "\r\n CatArr" + _industry.NodeLevel + "=new Category(CatArr" + strParent + ", \"" + _industry.ID + "\",\"" + HttpUtility.JavaScriptStringEncode(_industry.Title) + "\",\"true\")";
                    }
                    else
                    {
                        strJsStore += "\r\n CatArr" + _industry.NodeLevel + "=new Category(CatArr" + strParent + ", \"" + _industry.ID + "\",\"" + HttpUtility.JavaScriptStringEncode(_industry.Title) + "\")";
                    }
                }
                // TopCatArr of a level collects every record at that level under all parents;
                // onChangeCatForm searches it by id to find the selected Category.
                strJsStore += "\r\n TopCatArr" + _industry.NodeLevel + " = TopCatArr" + _industry.NodeLevel + ".concat(CatArr" + _industry.NodeLevel + ")";


                OutputJavascript(_industry.ID);

            }
        }

        /// <summary>
        /// 得到js文件内容
        /// </summary>
        /// <returns></returns>
        private string OutputJavascript()
        {

            List<string> nodeLevels = IndustryHelper.GetNodeLevels();
            // A null level list yields an empty library.
            if(nodeLevels == null)return "";


            string strjs = "";
            strjs += "\r\n var beginIndex = 0;";
            strjs += "\r\n if (beginIndex > 1) beginIndex = 1;";
            // Every Category gets an Option built from its title and id, shown grayed when the id
            // compares below zero, and adds itself to its parent's child lists. Only a non-leaf
            // gets child arrays, addChildCategory and getChildOptions.
            strjs += "\r\n function Category(parent, id, title, isleaf) {";
            strjs += "\r\n if(parent){this.parent = parent;}";
            strjs += "\r\n this.id = id;";
            strjs += "\r\n this.title = title;";
            strjs += "\r\n if(!isleaf){";
            strjs += "\r\n this.childCategorys = new Array();";
            strjs += "\r\n this.childOptions = new Array();";
            strjs += "\r\n this.addChildCategory = addChildCategory;}";
            strjs += "\r\n this.option = new Option(this.title, this.id);";
            strjs += "\r\n if(this.id < 0){";
            strjs += "\r\n this.option.style.color=\"#CCCCCC\";}";
            strjs += "\r\n if(!isleaf){";
            strjs += "\r\n this.getChildOptions = getChildOptions;}";
            strjs += "\r\n if(parent)parent.addChildCategory(this);}";
            strjs += "\r\n function addChildCategory(category) {";
            strjs += "\r\n this.childCategorys = this.childCategorys.concat(category);";
            strjs += "\r\n this.childOptions = this.childOptions.concat(category.option);}";
            strjs += "\r\n function getChildOptions() {return this.childOptions;}";
            // Clears the lower list's value, then either empties it when nothing is selected
            // above, or refills it with the child options of the category whose id matches the
            // selected value in curCatArr. With beginIndex 0 every old option is removed, counting
            // down so each removal leaves the indexes still to be visited unchanged.
            strjs += "\r\n function onChangeCatForm(curObj, subObj, curCatArr){";
            strjs += "\r\n subObj.value = \"\";";
            strjs += "\r\n if (curObj.selectedIndex == -1 || (curObj.selectedIndex == 0 && beginIndex == 1))";
            strjs += "\r\n{if (beginIndex == 1)curObj.options[0].selected = true;";
            strjs += "\r\n var len = subObj.options.length;";
            strjs += "\r\n for (var i = len - 1; i > beginIndex - 1; i--){";
            strjs += "\r\n subObj.options[i] = null;}}";
            strjs += "\r\n else {var selectedCategory;";
            strjs += "\r\n for(var j =0;j<curCatArr.length;j++){";
            strjs += "\r\n if(curObj.options[curObj.selectedIndex].value == curCatArr[j].id){";
            strjs += "\r\n selectedCategory = curCatArr[j];}}";
            // A leaf has no getChildOptions: its lower list is only cleared.
            strjs += "\r\n var subOptions = selectedCategory.getChildOptions ? selectedCategory.getChildOptions() : [];";
            strjs += "\r\n var len = subObj.options.length;";
            strjs += "\r\n for (var i = len - 1; i > beginIndex - 1; i--) {";
            strjs += "\r\n subObj.options[i] = null;}";
            strjs += "\r\n for (var i = 0; i < subOptions.length; i++) {";
            strjs += "\r\n subObj.options[i + beginIndex] = subOptions[i];}}";
            strjs += "\r\n if (beginIndex == 1)subObj.options[0].selected = true;}";


            // Per-level globals are emitted for each level. initTopCategoryForm is emitted only
            // once, on the first level: it fills the first list from that level's TopCatArr and,
            // when a second level exists, cascades once into the second list.
            for (int i = 0; i < nodeLevels.Count; i++)
            {
                if (i == 0)
                {
                    strjs += "\r\n function initTopCategoryForm(){";
                    strjs += "\r\n var size = TopCatArr" + nodeLevels[ i] + ".length;";
                    strjs += "\r\n for (var i = 0; i < size; i++) {";
                    strjs += "\r\n CatForm" + nodeLevels[ i] + ".options[i + beginIndex] = TopCatArr" + nodeLevels[ i] + "[i].option;}";
                    if (i != nodeLevels.Count - 1)
                    {
                        strjs += "\r\n onChangeCatForm(CatForm" + nodeLevels[ i] + ",CatForm" + nodeLevels[ i + 1] + ",TopCatArr" + nodeLevels[ i] + ");";
                    }
                    strjs += "}";
                }

                strjs += "\r\n var TopCatArr" + nodeLevels[ i] + "=new Array();";
                strjs += "\r\n var CatArr" + nodeLevels[ i] + ";";

                strjs += "\r\n var CatForm" + nodeLevels[ i] + "= document.getElementById(\"CatForm" + nodeLevels[ i] + "\");";

                // Emitted once per level with identical text, so the last definition is the one in
                // effect. SelFormLeaf becomes "0" only when a lower list is given and holds
                // options. A missing or empty lower list gives "1", so a selection whose lower
                // list is empty counts as a leaf.
                strjs += "\r\n function onSelectCatForm(curForm, subForm){";
                strjs += "\r\n if(curForm){";
                strjs += "\r\n var tmpValue=document.getElementById(\"SelFormValue\");";
                strjs += "\r\n if(curForm.options.length>0 && curForm.selectedIndex != -1){";
                strjs += "\r\n tmpValue.value=curForm.options[curForm.selectedIndex].value;}";
                strjs += "\r\n else{tmpValue.value=\"\";}";
                strjs += "\r\n}";
                strjs += "\r\n var tmpValue=document.getElementById(\"SelFormLeaf\");";
                strjs += "\r\n if(subForm){";
                strjs += "\r\n if(subForm.options.length>0){";
                strjs += "\r\n tmpValue.value=\"0\";}";
                strjs += "\r\n else{tmpValue.value=\"1\";}";
                strjs += "\r\n}else{tmpValue.value=\"1\";}}";
            }

            return strjs;
        }
    }

    /// <summary>
    /// Industry tree node as returned by IndustryHelper. IfLeaf "1" marks a leaf, and NodeLevel
    /// together with the '-' separated NO places the node in the tree. Created and Updated default
    /// to the time of construction.
    /// </summary>
    [Serializable]
    public class Industry
    {
        private string id;
        private string no;
        private string code;
        private string title;
        private string parentID;
        private string nodeLevel;
        private string ifLeaf;
        private string description;
        private DateTime created = DateTime.Now;
        private DateTime updated = DateTime.Now;
        private int index;
        private string remark;
        private string attributeName;
        private string enumState;
        private string fullUrl;
        private string productsCount;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        public string NO
        {
            get { return no; }
            set { no = value; }
        }
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }
        public string NodeLevel
        {
            get { return nodeLevel; }
            set { nodeLevel = value; }
        }
        public string IfLeaf
        {
            get { return ifLeaf; }
            set { ifLeaf = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }
        public DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        public string AttributeName
        {
            get { return attributeName; }
            set { attributeName = value; }
        }
        public string EnumState
        {
            get { return enumState; }
            set { enumState = value; }
        }
        public string FullUrl
        {
             // The getter derives the value from ID and appends ".html", so whatever the setter
             // stores does not change what is returned.
             get { return VelleRix.Helper.GUIDToFormatString(ID) + ".html"; }
            set { fullUrl = value; }
        }
        public string ProductsCount
        {
            get { return productsCount; }
            set { productsCount = value; }
        }
    }
}
