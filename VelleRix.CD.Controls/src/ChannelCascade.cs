/*
 * Renders a row of linked list boxes, one per configured level, and emits client script that lets
 * a user drill down a channel tree. Choosing an entry in one box fills the next box with that
 * entry's children and records the choice in hidden inputs. At render time the channel tree is
 * walked depth-first into script that builds one category object per channel, hooks it under its
 * parent and adds it to a per-level array. A startup call then fills the first box. Every client
 * identifier is the control ID plus a fixed suffix, so several instances can share one page.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using VelleRix.Utils;
using VelleRix.CD;

namespace VelleRix.CD.Controls
{
	[DefaultProperty("Text"), 
		ToolboxData("<{0}:ChannelCascade runat=server></{0}:ChannelCascade>")]
	public class ChannelCascade : WebControl,IPostBackDataHandler
	{
        #region	属性
		/// <summary>
		/// One entry per box, in drill-down order. Each entry is appended to the generated names of
		/// that level's box and script arrays, and must equal the NodeLevel text of the channels
		/// shown at that level. Kept in ViewState under a key prefixed with the control ID; null
		/// renders no boxes.
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Bindable(true), Localizable(true)]
        public string[]	NodeLevelList
        {
			get
            {
				string key = this.ID + "NodeLevelList";
                return (string[])this.ViewState[key];
            }
			set
			{
				string key = this.ID + "NodeLevelList";
				this.ViewState[key] = value;
			}
		}
		/// <summary>
		/// Top-level channels, whose RemoteChannels hold their children and are walked recursively.
		/// Null or empty suppresses all output.
		/// </summary>
		public RemoteChannel[] ChannelList
		{
			get
			{
				string key = this.ID + "ChannelList";
				return (RemoteChannel[])this.ViewState[key];
			}
			set
			{
				string key = this.ID + "ChannelList";
				this.ViewState[key] = value;
			}
		}
		/// <summary>
		/// This and the name helpers below share one pattern. The first read stores the control ID
		/// plus a fixed suffix in ViewState under a fixed key, and later reads return that stored
		/// text. For example, ID cc1 gives cc1beginindex.
		/// </summary>
		private string beginindex
		{
			get
			{
				if(this.ViewState["beginindex"]==null)
				{
					this.ViewState["beginindex"]=this.ID+"beginindex";
				}
				return (string)this.ViewState["beginindex"];
			}
		}
		/// <summary>
		/// 末尾隐藏域的名字
		/// </summary>
		private string selformleaf
		{
			get
			{
				if(this.ViewState["SelFormLeaf"]==null)
				{
					this.ViewState["SelFormLeaf"]=this.ID+"SelFormLeaf";
				}
				return (string)this.ViewState["SelFormLeaf"];
			}
		}
		private string onChangeForm
		{
			get
			{
				if(this.ViewState["onChangeForm"]==null)
				{
					this.ViewState["onChangeForm"]=this.ID+"onChangeForm";
				}
				return (string)this.ViewState["onChangeForm"];
			}
		}
		private string selformvalue
		{
			get
			{
				if(this.ViewState["SelFormValue"]==null)
				{
					this.ViewState["SelFormValue"]=this.ID+"SelFormValue";
				}
				return (string)this.ViewState["SelFormValue"];
			}
		}
		/// <summary>
		/// Prefix both for each level's box id and for the script variable that holds that box
		/// element.
		/// </summary>
		private string form
		{
			get
			{
				if(this.ViewState["Form"]==null)
				{
					this.ViewState["Form"]=this.ID+"Form";
				}
				return (string)this.ViewState["Form"];
			}
		}
		private string initTopCategoryForm
		{
			get
			{
				if(this.ViewState["initTopCategoryForm"]==null)
				{
					this.ViewState["initTopCategoryForm"]=this.ID+"initTopCategoryForm";
				}
				return (string)this.ViewState["initTopCategoryForm"];
			}
		}
		private string chcategory
		{
			get
			{
				if(this.ViewState["ChCategory"]==null)
				{
					this.ViewState["ChCategory"]=this.ID+"ChCategory";
				}
				return (string)this.ViewState["ChCategory"];
			}
		}
		private string addChildCategory
		{
			get
			{
				if(this.ViewState["addChildCategory"]==null)
				{
					this.ViewState["addChildCategory"]=this.ID+"addChildCategory";
				}
				return (string)this.ViewState["addChildCategory"];
			}
		}
		/// <summary>
		/// 获得类别的子列表的js函数名
		/// </summary>
		private string getChildOptions
		{
			get
			{
				if(this.ViewState["getChildOptions"]==null)
				{
					this.ViewState["getChildOptions"]=this.ID+"getChildOptions";
				}
				return (string)this.ViewState["getChildOptions"];
			}
		}
		private string formObjs
		{
			get
			{
				if(this.ViewState["formObjs"]==null)
				{
					this.ViewState["formObjs"]=this.ID+"formObjs";
				}
				return (string)this.ViewState["formObjs"];
			}
		}

		/// <summary>
		/// Prefix of the per-level arrays that hold every channel of one level, searched by id in
		/// the change handler.
		/// </summary>
		private string TopArr
		{
			get
			{
				if(this.ViewState["TopArr"]==null)
				{
					this.ViewState["TopArr"]=this.ID+"TopArr";
				}
				return (string)this.ViewState["TopArr"];
			}
		}
		/// <summary>
		/// Prefix of the per-level variable holding the channel object most recently created at
		/// that level.
		/// </summary>
		private string Arr
		{
			get
			{
				if(this.ViewState["Arr"]==null)
				{
					this.ViewState["Arr"]=this.ID+"Arr";
				}
				return (string)this.ViewState["Arr"];
			}
		}
		#endregion
		#region 重写代码

		protected override void Render(HtmlTextWriter output)
		{
				// The boxes are written before the inline script because its getElementById
				// lookups run as the script is parsed. The channel arrays come after the helper
				// functions and the per-level declarations they use.
				if ( ChannelList==null || ChannelList.Length <=0 ) return;
				//输出左侧相应层次的select
				InitSelectFrame(output,ChannelList);
				output.WriteLine("<script language=\"JavaScript\" type=\"text/javascript\">");
				OutputJavascript(output);
				//输出层次列表数组
				OutputJavascript(output,ChannelList);
				// The startup call is registered under the init function's own name, so it is
				// registered once per instance and runs after this block has built the arrays.
				output.WriteLine("</script>");
				//输出初始化代码
				this.Page.ClientScript.RegisterStartupScript(this.GetType(),this.initTopCategoryForm,"<script language=\"JavaScript\" type=\"text/javascript\">"+this.initTopCategoryForm+"();</script>");		
		}
		/// <summary>
		/// 输出select框
		/// </summary>
		private void InitSelectFrame(HtmlTextWriter output,RemoteChannel[] list)
		{
			// For levels ["1","2"], the first box's handler receives itself, the second box and
			// the level-1 array; the last box passes null as its next box.
			if(this.NodeLevelList!=null)
			{
				for(int i =0; i<this.NodeLevelList.Length;i++)
				{
					if(i==this.NodeLevelList.Length-1)
					{
						output.WriteLine("<select name=\""+form+this.NodeLevelList[i].Trim()+"\" size=\"8\" style=\"width: 117px;\" id=\""+form+this.NodeLevelList[i].Trim()+"\" onchange=\""+onChangeForm+"("+form+this.NodeLevelList[i].Trim()+",null,"+TopArr+this.NodeLevelList[i].Trim()+")\"></select>");

					}
					else
					{
						output.WriteLine("<select name=\""+form+this.NodeLevelList[i].Trim()+"\" size=\"8\" style=\"width: 117px;\" id=\""+form+this.NodeLevelList[i].Trim()+"\" onchange=\""+onChangeForm+"("+form+this.NodeLevelList[i].Trim()+","+form+this.NodeLevelList[i+1].Trim()+","+TopArr+this.NodeLevelList[i].Trim()+")\"></select>");
					}

				}
				// Hidden fields for the chosen channel id and its leaf flag, set by the change
				// handler and posted under their ids.
				output.WriteLine("<div style=\"display:none\">");
				output.WriteLine("<input type=\"text\" id=\""+selformvalue+"\" name=\""+selformvalue+"\" runat=\"server\" />");
				output.WriteLine("<input type=\"text\" id=\""+selformleaf+"\" name=\""+selformleaf+"\" runat=\"server\" />");
				output.WriteLine("</div>");
			}
			
		}

		#endregion
		//输出层次的js
		private void OutputJavascript(HtmlTextWriter output,RemoteChannel[] list)
		{
			// Children are written right after their parent and before its next sibling. This
			// order matters because a child names its parent through the single variable for the
			// parent's level, which at that point still holds that parent.
			if(list==null)
			{
				return;
			}
			foreach(RemoteChannel ch in list)
			{
				//输出层次的Option数组
				string nodeLevel = ch.NodeLevel.ToString();
				string chID = JsString(Convert.ToString(ch.ID));
				string chName = JsString(Convert.ToString(ch.Name));
				// A parent id starting with the zero-GUID prefix marks a top-level channel built
				// without a parent. ParentID must be non-null and at least ten characters long, or
				// Substring throws.
				if(ch.ParentID.Substring(0,"{00000000-".Length)=="{00000000-")
				{
					output.WriteLine(this.Arr+nodeLevel+"=new "+this.chcategory+"(null, \""+chID+"\",\""+chName+"\")");
				}
				else
				{
					string parentnodeLevel = ch.ParentNodeLevel.ToString();
					output.WriteLine(this.Arr+nodeLevel+"=new "+this.chcategory+"("+Arr+parentnodeLevel+", \""+chID+"\",\""+chName+"\")");
				}
				// NodeLevel must match a NodeLevelList entry, since only those levels get a
				// declared array to concatenate onto.
				output.WriteLine(TopArr+nodeLevel+" = "+this.TopArr+nodeLevel+".concat("+this.Arr+nodeLevel+")");
				OutputJavascript(output,ch.RemoteChannels);
			}
		}
		//转义为js字符串内容
		private static string JsString(string value)
		{
			if(value==null) return string.Empty;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
			foreach(char c in value)
			{
				if(c < 0x20 || c=='"' || c=='\'' || c=='\\' || c=='<' || c=='>' || c=='&' || c=='\u2028' || c=='\u2029')
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		//输出js类别
		private void OutputJavascript(HtmlTextWriter output) 
		{
			// beginindex is the number of leading options a box keeps when it is cleared or
			// refilled. It is emitted as 0 and the clamp leaves it at 0, so every option is
			// cleared and children start at index 0.
			if(NodeLevelList==null)return;
			output.WriteLine("var "+this.beginindex+" = 0;");
			output.WriteLine("if ("+this.beginindex+" > 1) "+this.beginindex+" = 1;");
			// The channel walk always passes three arguments, so isleaf is undefined and every
			// object gets child arrays and both methods. The Option built here is the same object
			// later placed into a box.
			output.WriteLine("function "+this.chcategory+"(parent, id, title, isleaf) {");
			output.WriteLine("if(parent){this.parent = parent;}");
			output.WriteLine("this.id = id;");
			output.WriteLine("this.title = title;");
			output.WriteLine("if(!isleaf){");
			output.WriteLine("this.childCategorys = new Array();");
			output.WriteLine("this.childOptions = new Array();");
			output.WriteLine("this."+this.addChildCategory+" = "+this.addChildCategory+";}");
			output.WriteLine("this.option = new Option(this.title, this.id);");
			output.WriteLine("if(this.id < 0){");
			output.WriteLine("this.option.style.color=\"#CCCCCC\";}");
			output.WriteLine("if(!isleaf){");
			output.WriteLine("this."+this.getChildOptions+" = "+this.getChildOptions+";}");
			output.WriteLine("if(parent)parent."+this.addChildCategory+"(this);}");
			output.WriteLine("function "+this.addChildCategory+"(category) {");
			output.WriteLine("this.childCategorys = this.childCategorys.concat(category);");
			output.WriteLine("this.childOptions = this.childOptions.concat(category.option);}");
			output.WriteLine("function "+this.getChildOptions+"() {return this.childOptions;}");

			// curObj is the changed box, subObj the next box or null, and curChArr all channels at
			// curObj's level. With no selection, it clears subObj. Otherwise it finds the channel
			// whose id equals the selected value and stores that id in the value input. It then
			// refills subObj with the channel's children and stores "0" in the leaf input if there
			// are children, or "1" if not.
			output.WriteLine("function "+this.onChangeForm+"(curObj, subObj, curChArr){");
			output.WriteLine("if(subObj)subObj.value = \"\";");
			output.WriteLine("if (curObj.selectedIndex == -1 || (curObj.selectedIndex == 0 && "+this.beginindex+" == 1))");
			output.WriteLine("{if ("+this.beginindex+" == 1)curObj.options[0].selected = true;");
			output.WriteLine("if(subObj){var len = subObj.options.length;");
			output.WriteLine("for (var i = len - 1; i > "+this.beginindex+" - 1; i--){");
			output.WriteLine("subObj.options[i] = null;}}}");
			output.WriteLine("else {var selectedChCategory;");
			output.WriteLine("for(var j =0;j<curChArr.length;j++){");
			output.WriteLine("if(curObj.options[curObj.selectedIndex].value == curChArr[j].id){");
			output.WriteLine("selectedChCategory = curChArr[j];");
			output.WriteLine("var tmpValue = document.getElementById(\""+this.selformvalue+"\");");
			output.WriteLine("tmpValue.value = curObj.options[curObj.selectedIndex].value;}}");
			output.WriteLine("if(subObj){var len = subObj.options.length;");
			output.WriteLine("for (var i = len - 1; i > "+this.beginindex+" - 1; i--) {");
			output.WriteLine("subObj.options[i] = null;}}");
			output.WriteLine("var tmpValue = document.getElementById(\""+this.selformleaf+"\");");
			output.WriteLine("if (selectedChCategory.childOptions) {");
			output.WriteLine("var subOptions = selectedChCategory."+this.getChildOptions+"();");
			output.WriteLine("if (subOptions.length > 0){tmpValue.value = \"0\";}");
			output.WriteLine("else{ tmpValue.value = \"1\"; }");
			output.WriteLine("for (var i = 0; i < subOptions.length; i++) {");
			output.WriteLine("subObj.options[i + "+this.beginindex+"] = subOptions[i];}");
			output.WriteLine("}else{tmpValue.value = \"1\";}}");
			output.WriteLine("if ("+this.beginindex+" == 1)subObj.options[0].selected = true;");
			// The handler then finds subObj in formObjs and, unless subObj is the last box, calls
			// itself on subObj and the box after it with a null array. With no selection in
			// subObj, that call takes the clearing branch, which never reads the array, so deeper
			// levels are emptied in turn.
			output.WriteLine("if(subObj){for (var i = 0; i < "+this.formObjs+".length; i++){");
			output.WriteLine("if (subObj.name == "+this.formObjs+"[i].name && i < "+this.formObjs+".length - 1)");
			output.WriteLine("{"+this.onChangeForm+"("+this.formObjs+"[i], "+this.formObjs+"[i + 1], null); }}}}");
			// Holds the box variables in level order; the cascade uses position i+1 to reach the
			// next box.
			output.WriteLine("var "+this.formObjs+"=new Array("+this.NodeLevelList.Length+");");
			for(int i=0; i<this.NodeLevelList.Length;i++)
			{
				// Written once, on the first pass. It copies each first-level option into the
				// first box and, when a second level exists, runs the handler on the unselected
				// first box to clear the second. It can name arrays declared later because it runs
				// only from the startup call.
				if(i==0)
				{
					output.WriteLine("function "+this.initTopCategoryForm+"(){");
					output.WriteLine("var size = "+this.TopArr+this.NodeLevelList[i]+".length;");
					output.WriteLine("for (var i = 0; i < size; i++) {");
					output.WriteLine(this.form+this.NodeLevelList[i]+".options[i + "+this.beginindex+"] = "+this.TopArr+this.NodeLevelList[i]+"[i].option;}");
					if(i!=this.NodeLevelList.Length-1)
					{
						output.WriteLine(onChangeForm+"("+form+this.NodeLevelList[i]+","+form+this.NodeLevelList[i+1]+","+TopArr+this.NodeLevelList[i]+");"); 
					}
					output.WriteLine("}");
				}
				// Variable names use the untrimmed entry while the onchange attributes use the
				// trimmed one, so entries must have no surrounding spaces for the names to match.
				output.WriteLine("var "+TopArr+this.NodeLevelList[i]+"=new Array();");
				output.WriteLine("var "+Arr+this.NodeLevelList[i]+";");
				output.WriteLine("var "+form+this.NodeLevelList[i]+"= document.getElementById(\""+this.form+this.NodeLevelList[i].Trim()+"\");");
				output.WriteLine(formObjs+"["+i+"]="+form+this.NodeLevelList[i]+";");
			}
		}

		#region IPostBackDataHandler 成员

		public event EventHandler TextChanged;
    	

		/// <summary>
		/// Forwards to OnTextChanged, which raises TextChanged only when a handler is attached.
		/// </summary>
		public virtual void RaisePostDataChangedEvent()
		{
			OnTextChanged(EventArgs.Empty);
		}
    
		protected virtual void OnTextChanged(EventArgs e)
		{
			if(TextChanged!=null)TextChanged(this,e);
		}
    

		/// <summary>
		/// Reads nothing from the post and reports no change. The chosen id and leaf flag arrive as
		/// ordinary form fields under the hidden inputs' names.
		/// </summary>
		public virtual bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return false;
		}
    
		#endregion
		
		/// <summary>
		/// Captures one parent id so that FindChannel can serve as a match test, for example as a
		/// Predicate&lt;Channel&gt;. A channel matches when its ID equals the captured value.
		/// </summary>
		public class Finder
		{
			private	string	extParentID;
    		
			public Finder(string parentID)
			{
				extParentID		= parentID;
			}
    		
			public bool	FindChannel(Channel ch)
			{
				return ch.ID==extParentID;
			}
		}
	}
}
