/*
 * Renders a cascade of select lists, one per level named in NodeLevelList, together with client
 * script that builds a tree from the channels in ChannelList. Choosing an entry in one list fills
 * the next. Render first writes the selects and two hidden inputs, then a script declaring the
 * helper functions and per-level arrays, then one statement per channel. A startup script then
 * fills the top list. Each script name is the control ID plus a fixed suffix, so several of these
 * controls can share a page. The chosen channel id and a leaf flag are posted as form fields;
 * LoadPostData itself returns false.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;

namespace VelleRix.CD.Controls
{
    public enum DisplayType
    {
        Block,
        Inline
    }

    [ToolboxData("<{0}:LocalChannelCascade runat=server></{0}:LocalChannelCascade>")]
    [DefaultProperty("Text")]
    public class LocalChannelCascade : WebControl, IPostBackDataHandler
    {
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public string[] NodeLevelList
        {
            // Each entry names one level and must equal the string form of some
            // RemoteChannel.NodeLevel. The select ids use the trimmed entry, and the script looks
            // the selects up by it.
            get
            {
                // The view state key is built from the control ID, so on postback the list is
                // found again only while the ID stays the same.
                string key = this.ID + "NodeLevelList";
                return (string[])ViewState[key];
            }

            set
            {
                string key = this.ID + "NodeLevelList";
                ViewState[key] = value;
            }
        }

        public RemoteChannel[] ChannelList
        {
            get
            {
                string key = this.ID + "ChannelList";
                // Holds the whole channel tree; each RemoteChannel carries its children in
                // RemoteChannels, which the script writer walks recursively.
                return (RemoteChannel[])ViewState[key];
            }

            set
            {
                string key = this.ID + "ChannelList";
                ViewState[key] = value;
            }
        }


        /// <summary>
        /// Each of these private names is ID plus a suffix, computed on first read and cached in
        /// view state, so once cached it does not follow later changes to ID. They become element
        /// ids, function names and global variables in the emitted script.
        /// </summary>
        private string beginindex
        {
            get
            {
                if (ViewState["beginindex"] == null)
                {
                    ViewState["beginindex"] = this.ID + "beginindex";
                }
                return (string)ViewState["beginindex"];
            }
        }

        /// <summary>
        /// Id and name of the hidden input that receives "0" when the chosen channel has children
        /// and "1" otherwise.
        /// </summary>
        private string selformleaf
        {
            get
            {
                if (ViewState["SelFormLeaf"] == null)
                {
                    ViewState["SelFormLeaf"] = this.ID + "SelFormLeaf";
                }
                return (string)ViewState["SelFormLeaf"];
            }
        }

        private string onChangeForm
        {
            get
            {
                if (ViewState["onChangeForm"] == null)
                {
                    ViewState["onChangeForm"] = this.ID + "onChangeForm";
                }
                return (string)ViewState["onChangeForm"];
            }
        }

        /// <summary>
        /// Id and name of the hidden input that receives the id of the channel last chosen in any
        /// list.
        /// </summary>
        private string selformvalue
        {
            get
            {
                if (ViewState["SelFormValue"] == null)
                {
                    ViewState["SelFormValue"] = this.ID + "SelFormValue";
                }
                return (string)ViewState["SelFormValue"];
            }
        }

        private string form
        {
            get
            {
                if (ViewState["Form"] == null)
                {
                    ViewState["Form"] = this.ID + "Form";
                }
                return (string)ViewState["Form"];
            }
        }

        /// <summary>
        /// Name of the function that fills the first list; Render also uses it as the startup
        /// script key.
        /// </summary>
        private string initTopCategoryForm
        {
            get
            {
                if (ViewState["initTopCategoryForm"] == null)
                {
                    ViewState["initTopCategoryForm"] = this.ID + "initTopCategoryForm";
                }
                return (string)ViewState["initTopCategoryForm"];
            }
        }

        private string chcategory
        {
            get
            {
                if (ViewState["ChCategory"] == null)
                {
                    ViewState["ChCategory"] = this.ID + "ChCategory";
                }
                return (string)ViewState["ChCategory"];
            }
        }

        private string addChildCategory
        {
            get
            {
                if (ViewState["addChildCategory"] == null)
                {
                    ViewState["addChildCategory"] = this.ID + "addChildCategory";
                }
                return (string)ViewState["addChildCategory"];
            }
        }

        private string getChildOptions
        {
            get
            {
                if (ViewState["getChildOptions"] == null)
                {
                    ViewState["getChildOptions"] = this.ID + "getChildOptions";
                }
                return (string)ViewState["getChildOptions"];
            }
        }

        /// <summary>
        /// Name of a script array that holds the select elements in level order; onChangeForm uses
        /// it to find the list that follows a given one.
        /// </summary>
        private string formObjs
        {
            get
            {
                if (ViewState["formObjs"] == null)
                {
                    ViewState["formObjs"] = this.ID + "formObjs";
                }
                return (string)ViewState["formObjs"];
            }
        }

        /// <summary>
        /// Prefix of one global array per level that collects every channel object at that level
        /// across all parents; onChangeForm searches it by id. Example: ID "ch" and level "A" give
        /// chTopArrA.
        /// </summary>
        private string TopArr
        {
            get
            {
                if (ViewState["TopArr"] == null)
                {
                    ViewState["TopArr"] = this.ID + "TopArr";
                }
                return (string)ViewState["TopArr"];
            }
        }

        /// <summary>
        /// Prefix of one variable per level that holds the most recently created channel object at
        /// that level; child statements use it as their parent reference.
        /// </summary>
        private string Arr
        {
            get
            {
                if (ViewState["Arr"] == null)
                {
                    ViewState["Arr"] = this.ID + "Arr";
                }
                return (string)ViewState["Arr"];
            }
        }

        protected override void Render(HtmlTextWriter output)
        {

            // Nothing is written when there are no channels, including the startup call.
            if (ChannelList == null || ChannelList.Length <= 0) return;


            // The selects are written before the script because the script looks them up with
            // getElementById as soon as it runs.
            InitSelectFrame(output, ChannelList);


            output.WriteLine("<script language=\"JavaScript\" type=\"text/javascript\">");

            // The general script must come first, since it declares each TopArr array as empty and
            // the per-channel statements that follow concatenate onto them.
            OutputJavascript(output);
            OutputJavascript(output, ChannelList);
            output.WriteLine("</script>");
            // The startup script runs after the page markup, so the top list is filled once every
            // array exists. The key is the control's own init function, so each of these controls
            // on a page registers its call.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), initTopCategoryForm, "<script language=\"JavaScript\" type=\"text/javascript\">" + initTopCategoryForm + "();</script>");
        }

        /// <param name="output"></param>
        /// <param name="list"></param>
        private void InitSelectFrame(HtmlTextWriter output, RemoteChannel[] list)
        {
            // Requires NodeLevelList to be set. Each select's onchange passes itself, the next
            // level's select (null for the last) and its own level's TopArr array. Example: ID
            // "ch" with levels {"A","B"} gives selects chFormA and chFormB, and the first one
            // calls chonChangeForm(chFormA,chFormB,chTopArrA).
            for (int i = 0; i < NodeLevelList.Length; i++)
            {
                if (i == NodeLevelList.Length - 1)
                {
                    output.WriteLine("<select name=\"" + form + NodeLevelList[i].Trim() + "\" size=\"8\" style=\"width: 117px; height:auto;\" id=\"" + form + NodeLevelList[i].Trim() + "\" onchange=\"" + onChangeForm + "(" + form + NodeLevelList[i].Trim() + ",null," + TopArr + NodeLevelList[i].Trim() + ")\"></select>");
                }
                else
                {
                    output.WriteLine("<select name=\"" + form + NodeLevelList[i].Trim() + "\" size=\"8\" style=\"width: 117px; height:auto;\" id=\"" + form + NodeLevelList[i].Trim() + "\" onchange=\"" + onChangeForm + "(" + form + NodeLevelList[i].Trim() + "," + form + NodeLevelList[i + 1].Trim() + "," + TopArr + NodeLevelList[i].Trim() + ")\"></select>");
                }
            }

            output.WriteLine("<div style=\"display:none\">");
            // The script writes the chosen channel id and the leaf flag into these inputs, which the
            // browser submits under their ids.
            output.WriteLine("<input type=\"text\" id=\"" + selformvalue + "\" name=\"" + selformvalue + "\" runat=\"server\" />");
            output.WriteLine("<input type=\"text\" id=\"" + selformleaf + "\" name=\"" + selformleaf + "\" runat=\"server\" />");
            output.WriteLine("</div>");
        }

        /// <param name="output"></param>
        /// <param name="list"></param>
        private void OutputJavascript(HtmlTextWriter output, RemoteChannel[] list)
        {
            // Recursion ends at channels whose RemoteChannels is null.
            if (list == null) return;

            foreach (RemoteChannel child in list)
            {
                string nodeLevel = child.NodeLevel.ToString();
                // A ParentID that starts with "{00000000-" marks a root, which is created with no
                // parent. Any other channel takes the Arr variable of its ParentNodeLevel as its
                // parent.
                if (child.ParentID.Substring(0, "{00000000-".Length) == "{00000000-")
                {
                    output.WriteLine(Arr + nodeLevel + "=new " + chcategory + "(null, \"" + HttpUtility.JavaScriptStringEncode(child.ID) + "\",\"" + HttpUtility.JavaScriptStringEncode(child.Name) + "\")");
                }
                else
                {
                    // Relies on depth-first order: the parent was the last object assigned to that
                    // Arr variable before its children are written. Example: root R at level A,
                    // then child C at level B, gives chArrA=new ...(null,"R",...) followed by
                    // chArrB=new ...(chArrA,"C",...).
                    string parentNodeLevel = child.ParentNodeLevel.ToString();
                    output.WriteLine(Arr + nodeLevel + "=new " + chcategory + "(" + Arr + parentNodeLevel + ", \"" + HttpUtility.JavaScriptStringEncode(child.ID) + "\",\"" + HttpUtility.JavaScriptStringEncode(child.Name) + "\")");
                }
                // Appends the new object to its level's TopArr so the onchange handler can find it
                // by id.
                output.WriteLine(TopArr + nodeLevel + " = " + TopArr + nodeLevel + ".concat(" + Arr + nodeLevel + ")");
                // Children are written right after their parent and before the parent's next
                // sibling.
                OutputJavascript(output, child.RemoteChannels);
            }
        }




        /// <param name="output"></param>
        private void OutputJavascript(HtmlTextWriter output)
        {
            if (NodeLevelList == null) return;

            // beginindex is the first option slot the script fills and the lowest slot it keeps
            // when clearing. It is emitted as 0 and the clamp on the next line leaves it at 0, so
            // lists are emptied and filled from the first slot.
            output.WriteLine("var " + beginindex + " = 0;");
            output.WriteLine("if (" + beginindex + " > 1) " + beginindex + " = 1;");

            // Script constructor for a channel node. It stores id and title, builds an Option for
            // the node and, when given a parent, registers itself through the parent's add
            // function. It is always called with three arguments here, so isleaf is undefined and
            // every node gets child arrays.
            output.WriteLine("function " + chcategory + "(parent, id, title, isleaf) {"); //创建类对象
            output.WriteLine("if(parent){this.parent = parent;}");
            output.WriteLine("this.id = id;");
            output.WriteLine("this.title = title;");
            output.WriteLine("if(!isleaf){");
            output.WriteLine("this.childCategorys = new Array();");
            output.WriteLine("this.childOptions = new Array();");
            output.WriteLine("this." + addChildCategory + " = " + addChildCategory + ";}");
            output.WriteLine("this.option = new Option(this.title, this.id);");
            // Ids that compare below zero are shown in grey.
            output.WriteLine("if(this.id < 0){");
            output.WriteLine("this.option.style.color=\"#CCCCCC\";}");
            output.WriteLine("if(!isleaf){");
            output.WriteLine("this." + getChildOptions + " = " + getChildOptions + ";}");
            output.WriteLine("if(parent)parent." + addChildCategory + "(this);}");

            output.WriteLine("function " + addChildCategory + "(category) {");
            output.WriteLine("this.childCategorys = this.childCategorys.concat(category);");
            output.WriteLine("this.childOptions = this.childOptions.concat(category.option);}");

            output.WriteLine("function " + getChildOptions + "() {return this.childOptions;}");

            // Handler for one list. With no selection it trims the next list back to beginindex.
            // Otherwise it finds the selected node in curChArr by id, writes that id to the value
            // input, refills the next list with the node's child options and sets the leaf input
            // to "0" or "1".
            output.WriteLine("function " + onChangeForm + "(curObj, subObj, curChArr){"); //onchange的响应函数
            output.WriteLine("if(subObj)subObj.value = \"\";");
            output.WriteLine("if (curObj.selectedIndex == -1 || (curObj.selectedIndex == 0 && " + beginindex + " == 1))");
            output.WriteLine("{if (" + beginindex + " == 1)curObj.options[0].selected = true;");
            output.WriteLine("if(subObj){var len = subObj.options.length;");
            output.WriteLine("for (var i = len - 1; i > " + beginindex + " - 1; i--){");
            output.WriteLine("subObj.options[i] = null;}}}");
            output.WriteLine("else {var selectedChCategory;");
            output.WriteLine("for(var j =0;j<curChArr.length;j++){");
            output.WriteLine("if(curObj.options[curObj.selectedIndex].value == curChArr[j].id){");
            output.WriteLine("selectedChCategory = curChArr[j];");
            output.WriteLine("var tmpValue = document.getElementById(\"" + selformvalue + "\");");
            output.WriteLine("tmpValue.value = curObj.options[curObj.selectedIndex].value;}}");
            output.WriteLine("if(subObj){var len = subObj.options.length;");
            output.WriteLine("for (var i = len - 1; i > " + beginindex + " - 1; i--) {");
            output.WriteLine("subObj.options[i] = null;}}");
            output.WriteLine("var tmpValue = document.getElementById(\"" + selformleaf + "\");");
            output.WriteLine("if (selectedChCategory.childOptions) {");
            output.WriteLine("var subOptions = selectedChCategory." + getChildOptions + "();");
            output.WriteLine("if (subOptions.length > 0){tmpValue.value = \"0\";}");
            output.WriteLine("else{ tmpValue.value = \"1\"; }");
            output.WriteLine("for (var i = 0; i < subOptions.length; i++) {");
            output.WriteLine("subObj.options[i + " + beginindex + "] = subOptions[i];}");
            output.WriteLine("}else{tmpValue.value = \"1\";}}");
            output.WriteLine("if (" + beginindex + " == 1)subObj.options[0].selected = true;");
            // Then finds subObj in formObjs and calls itself on subObj and the list after it,
            // carrying the change down the chain. It stops at the last list, which has no
            // successor.
            output.WriteLine("if(subObj){for (var i = 0; i < " + formObjs + ".length; i++){");
            output.WriteLine("if (subObj.name == " + formObjs + "[i].name && i < " + formObjs + ".length - 1)");
            output.WriteLine("{" + onChangeForm + "(" + formObjs + "[i], " + formObjs + "[i + 1], null); }}}}");

            // formObjs gets one slot per level and is filled below in the same order as the
            // selects.
            output.WriteLine("var " + formObjs + "=new Array(" + NodeLevelList.Length + ");");

            for (int i = 0; i < NodeLevelList.Length; i++)
            {
                // The init function is emitted once, during the first level's pass. It copies
                // every top-level Option into the first list starting at beginindex and, when
                // there is a second level, runs the handler once to fill the lists below.
                if (i == 0)
                {
                    output.WriteLine("function " + initTopCategoryForm + "(){");
                    output.WriteLine("var size = " + TopArr + NodeLevelList[i] + ".length;");
                    output.WriteLine("for (var i = 0; i < size; i++) {");
                    output.WriteLine(form + NodeLevelList[i] + ".options[i + " + beginindex + "] = " + TopArr + NodeLevelList[i] + "[i].option;}");
                    if (i != NodeLevelList.Length - 1)
                    {
                        output.WriteLine(onChangeForm + "(" + form + NodeLevelList[i] + "," + form + NodeLevelList[i + 1] + "," + TopArr + NodeLevelList[i] + ");");
                    }
                    output.WriteLine("}");
                }
                // Declares the level's TopArr as an empty array, and its Arr variable, before any
                // channel statement uses them.
                output.WriteLine("var " + TopArr + NodeLevelList[i] + "=new Array();");
                output.WriteLine("var " + Arr + NodeLevelList[i] + ";");
                // Runs while the page loads, so it finds the select because InitSelectFrame wrote
                // it before this script.
                output.WriteLine("var " + form + NodeLevelList[i] + "= document.getElementById(\"" + form + NodeLevelList[i].Trim() + "\");");
                output.WriteLine(formObjs + "[" + i + "]=" + form + NodeLevelList[i] + ";");
            }
        }

        #region IPostBackDataHandler 接口

        public event EventHandler TextChanged;

        /// <summary>
        /// Raises TextChanged; because LoadPostData returns false, the page does not call this by
        /// itself after a postback.
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
        {
            OnTextChanged(EventArgs.Empty);
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        public virtual bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // Reports no change and reads nothing from the posted values.
            return false;
        }

        #endregion
        #region Channel
        /// <summary>
        /// Holds a parent id; FindChannel has the shape of a Predicate&lt;Channel&gt; and matches a
        /// Channel whose ID equals that id exactly.
        /// </summary>
        public class Finder
        {
            string extParentID;
            public Finder(string parentID)
            {
                this.extParentID = parentID;
            }


            public bool FindChannel(Channel ch)
            {
                return ch.ID == this.extParentID;
            }

        }
       
        #endregion
    }
}
