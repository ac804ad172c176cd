/*
 * Renders a back-office navigation menu as nested HTML lists, using the MenuItem lists that
 * MenuHelper returns for the parent held in ParentID. On the first request OnLoad calls
 * Initialize, which replaces MenuItems with the children of ParentID. That list lives in view
 * state, so postbacks render the same items without asking MenuHelper again. Render writes a top
 * bar, drawn only when ParentID equals Helper.EmptyGUID, which fetches each top item's sub-items
 * as it goes. It then writes a UL, whose id is ClassID, holding the recursive item tree. ActiveID
 * decides which item gets the active class.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using VelleRix.Utils;
using System.Web;

namespace VelleRix.CD.Controls
{
    /// <summary>
    /// 后台左侧菜单数
    /// </summary>
    [ToolboxData("<{0}:CDMenuControl runat=server></{0}:CDMenuControl>")]
    [DefaultProperty("Text")]
    public class CDMenuControl : WebControl
    {
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                // An unset Text reads as an empty string rather than null.
                String s = (String)ViewState["Text"];
                return ((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// 获取当前登录的AccountID
        /// </summary>
        protected string AccountID
        {
            get
            {

                HttpContext context = HttpContext.Current;
                // Reads the session entry stored under AccountHelper.AccountSessionKey; the as
                // cast yields null when that entry is missing or is not a string.
                return context.Session[AccountHelper.AccountSessionKey] as string;
            }
        }


        /// <summary>
        /// 获取菜单处理类
        /// </summary>
        protected MenuHelper MenuHelper
        {
            get
            {
                // The factory is looked up in application state on every access, so each use of
                // MenuHelper repeats the lookup and the cast.
                HelperFactory hf = (HelperFactory)HttpContext.Current.Application[HelperFactory.ApplicationID];
                return hf.GetHelper<MenuHelper>();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only the first request loads items; on a postback MenuItems comes back from the view
            // state saved with the previous response.
            if (!Page.IsPostBack)
            {
                Initialize();
            }

        }

        /// <summary>
        /// 初始化菜单项
        /// </summary>
        public void Initialize()
        {
            
            // Clearing first makes a repeated call replace the list instead of appending
            // duplicates.
            MenuItems.Clear();

            //获取左边的菜单列表
            MenuItems.AddRange(MenuHelper.GetMenuList(ParentID));

            
           
        }

        /// <summary>
        /// 父链ID
        /// </summary>
        public string ParentID
        {
            get
            {
                // Null until set; RenderMenuItems and RenderTopBar compare it with
                // Helper.EmptyGUID and with the literal "{99999}" to choose what to draw.
                return (string)ViewState["$ParentID"];
            }
            set
            {
                ViewState["$ParentID"] = value;
            }
        }


        /// <summary>
        /// 特制当前ID
        /// </summary>
        public string ActiveID
        {
            get
            {
                // Compared for equality with each MenuItem.ID while rendering; the matching item
                // is written with class="active".
                return (string)ViewState["$ActiveID"];
            }
            set
            {
                ViewState["$ActiveID"] = value;
            }
        }

        /// <summary>
        /// 菜单的样式
        /// </summary>
        public string ClassID
        {
            get
            {
                // Written as the id attribute of the outer UL element in Render.
                return (string)ViewState["$ClassID"];
            }
            set
            {
                ViewState["$ClassID"] = value;
            }
        }
        
        /// <summary>
        /// The top bar is a separate block written before the UL, and both read the same MenuItems.
        /// When ParentID equals Helper.EmptyGUID the UL stays empty, because RenderMenuItems writes
        /// nothing in that case.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            //输出默认的菜单,如关于.以及在线帮助
            RenderTopBar(MenuItems, output);
            output.WriteLine(string.Format("<UL id=\"{0}\">", ClassID));
            RenderMenuItems(MenuItems, output);
            output.WriteLine("</ul>");


        }

        public List<MenuItem> MenuItems
        {
            get
            {
                // Creates and stores the list on first read. The getter therefore always returns
                // the instance held in view state, and the in-place Clear and AddRange changes are
                // what gets saved.
                List<MenuItem> lst = (List<MenuItem>)ViewState["$MenuItems"];
                if (lst == null)
                {
                    lst = new List<MenuItem>();
                    ViewState["$MenuItems"] = lst;
                }
                return lst;
            }
        }

        /// <summary>
        /// Chooses by ParentID. An ordinary parent renders the items recursively, "{99999}" renders
        /// two fixed links, and Helper.EmptyGUID renders nothing here because RenderTopBar draws
        /// that menu. Example: an item with two children gives li, a, ul, two li, /ul, /li.
        /// </summary>
        private void RenderMenuItems(List<MenuItem> items, HtmlTextWriter output)
        {
            if (ParentID != Helper.EmptyGUID && ParentID != "{99999}")
            {
                foreach (MenuItem item in items)
                {
                    // ActiveID is checked at every depth, so a nested item can also be the active
                    // one.
                    if (item.ID == ActiveID)
                    {
                        output.WriteLine("<li class=\"active\">");
                    }
                    else
                    {
                        output.WriteLine("<li>");
                    }
                    // Href and Title are attribute-encoded and Name is HTML-encoded before they go
                    // into the markup.
                    output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}</A>", HttpUtility.HtmlAttributeEncode(item.Href), HttpUtility.HtmlAttributeEncode(item.Title), HttpUtility.HtmlEncode(item.Name)));
                    // Recurses into the children with the same writer, nesting one ul per level;
                    // an item without children gets no empty ul.
                    if (item.Items.Count > 0)
                    {
                        output.WriteLine("<ul>");
                        RenderMenuItems(item.Items, output);
                        output.WriteLine("</ul>");
                    }
                    output.WriteLine("</li>");
                }
            }
            else
            {
                if (ParentID == "{99999}")
                {
                    output.WriteLine("<li>");
                    output.WriteLine(string.Format("<a href=\"{0}\" >关于我们</A>", "/Help/About.aspx"));
                    output.WriteLine("</li>");
                    output.WriteLine("<li>");
                    output.WriteLine(string.Format("<a href=\"{0}\" >在线帮助</A>", "http://help.example/help/"));
                    output.WriteLine("</li>");
                }
            }
        }
        private void RenderTopBar(List<MenuItem> items, HtmlTextWriter output)
        {
            // The whole bar is written only for the root parent; for any other ParentID this
            // method writes nothing.
            if (ParentID == Helper.EmptyGUID)
            {
                output.WriteLine(" <div class=\"menuforrender\">");

                output.WriteLine("<ul>");
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" Target=\"_blank\">网站首页</A>", "/Default.aspx"));
                output.WriteLine("</li>");
                output.WriteLine("</ul>");

                // The admin home entry is marked active when the request path, lower-cased,
                // contains "administration.aspx".
                output.WriteLine("<ul>");
				
				//管理首页的回退链接加样式
				
                if(HttpContext.Current.Request.Url.AbsolutePath.ToLower().IndexOf("administration.aspx")>-1)
					output.WriteLine("<li class=\"active\">");
					else  output.WriteLine("<li>");

                output.WriteLine(string.Format("<a href=\"{0}\" >管理首页</A>","/administration.aspx"));
                output.WriteLine("</li>");
                output.WriteLine("</ul>");


                // Each top-level item becomes its own ul with a dropdown. The conditional comments
                // let IE 7 and other browsers close the anchor right after the name. IE 6 and
                // earlier keep the anchor open around a table that holds the sub-list.
                foreach (MenuItem item in items)
                {


                    output.WriteLine("<ul>");
                    if (item.ID == ActiveID)
                    {
                        output.WriteLine("<li class=\"active\">");
                    }
                    else
                    {
                        output.WriteLine("<li>");
                    }
                    output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}<!--[if IE 7]><!--></a>", HttpUtility.HtmlAttributeEncode(item.Href), HttpUtility.HtmlAttributeEncode(item.Title), HttpUtility.HtmlEncode(item.Name)));
                    output.WriteLine("<!--<![endif]--><!--[if lte IE 6]>");
                    output.WriteLine("<table class=\"popmenu\"><tr><td><![endif]-->");
                    output.WriteLine("<ul>");

                    // Sub-items are fetched from MenuHelper during rendering and are not stored in
                    // MenuItems. Each root-level item costs one GetMenuList call per render, and
                    // only items whose ParentID is Helper.EmptyGUID get sub-items.
                    if (item.ParentID == Helper.EmptyGUID)
                    {
                        List<MenuItem> menus = MenuHelper.GetMenuList(item.ID);

                        // With no sub-items the dropdown is written as an empty ul.
                        if (menus.Count != 0)
                        {
                            foreach (MenuItem mi in menus)
                            {
                                output.WriteLine("<li>");
                                output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}</A>", HttpUtility.HtmlAttributeEncode(mi.Href), HttpUtility.HtmlAttributeEncode(mi.Title), HttpUtility.HtmlEncode(mi.Name)));
                                output.WriteLine("</li>");


                            }
                        }
                    }
                    output.WriteLine("</ul>");
                    output.WriteLine("<!--[if lte IE 6]></td></tr></table></a><![endif]-->");

                    output.WriteLine("</li>");
                    output.WriteLine("</ul>");
                }

                // The help dropdown is marked active when the lower-cased path contains
                // "about.aspx". Its two links are the same fixed pair that RenderMenuItems writes
                // for "{99999}".
                output.WriteLine("<ul>");
                
				//帮助的回退链接加样式
				
                if(HttpContext.Current.Request.Url.AbsolutePath.ToLower().IndexOf("about.aspx")>-1)
					output.WriteLine("<li class=\"active\">");
					else  output.WriteLine("<li>");

                output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}<!--[if IE 7]><!--></a>", "/Help/about.aspx", "帮助", "帮助"));
                output.WriteLine("<!--<![endif]--><!--[if lte IE 6]>");
                output.WriteLine("<table class=\"popmenu\"><tr><td><![endif]-->");
                output.WriteLine("<ul>");
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" >关于我们</A>", "/Help/About.aspx"));
                output.WriteLine("</li>");
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" >在线帮助</A>", "http://help.example/help/"));
                output.WriteLine("</li>");
                output.WriteLine("</ul>");
                output.WriteLine("<!--[if lte IE 6]></td></tr></table></a><![endif]-->");
                output.WriteLine("</li>");
                output.WriteLine("</ul>");

                //退出按钮
                output.WriteLine("<ul>");
                //退出按钮回退链接加样式
				
                if(HttpContext.Current.Request.Url.AbsolutePath.ToLower().IndexOf("about.aspx")>-1)
					output.WriteLine("<li class=\"active\">");
					else  output.WriteLine("<li>");

                // Both logout entries go to Signin.aspx with action=logout and differ only in the
                // exit value, allWeb or localWeb; the top-level link uses allWeb.
                output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}<!--[if IE 7]><!--></a>", "/Signin.aspx?action=logout&exit=allWeb", "退出", "退出"));
                output.WriteLine("<!--<![endif]--><!--[if lte IE 6]>");
                output.WriteLine("<table class=\"popmenu\"><tr><td><![endif]-->");
                output.WriteLine("<ul>");
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" >整站退出</A>", "/Signin.aspx?action=logout&exit=allWeb"));
                output.WriteLine("</li>");
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" >本站退出</A>", "/Signin.aspx?action=logout&exit=localWeb"));
                output.WriteLine("</li>");
                output.WriteLine("</ul>");
                output.WriteLine("<!--[if lte IE 6]></td></tr></table></a><![endif]-->");
                output.WriteLine("</li>");
                output.WriteLine("</ul>");

                output.WriteLine(" </div> ");



            }
           
        }


        /// <summary>
        /// 添加关于,帮助
        /// </summary>
        private void MenuitemByManual(HtmlTextWriter output)
        {

            // Builds two fixed items whose ParentID is "{99999}" and writes each one as an li,
            // placing Href, Title and Name into the markup as given.
            List<MenuItem> menuList = new List<MenuItem>();
            MenuItem menuitem = null;

            menuitem = new MenuItem();
            menuitem.ID = "{88888}";
            menuitem.ParentID = "{99999}";
            menuitem.Href = "/help/About.aspx";
            menuitem.Name = "关于我们";
            menuitem.Title = "关于我们";
            menuitem.Type = 0;
            menuList.Add(menuitem);

            menuitem = new MenuItem();
            menuitem.ID = "{77777}";
            menuitem.ParentID = "{99999}";
            menuitem.Href = "http://help.example/help/";
            menuitem.Name = "在线帮助";
            menuitem.Title = "在线帮助";
            menuitem.Type = 0;
            menuList.Add(menuitem);

            foreach (MenuItem item in menuList)
            {
                output.WriteLine("<li>");
                output.WriteLine(string.Format("<a href=\"{0}\" title=\"{1}\">{2}</A>", item.Href, item.Title, item.Name));
                output.WriteLine("</li>");
            }

        }

    }
}
