/*
 * Renders a navigation menu of channels as HTML, either as a horizontal bar with sub-layers shown
 * on hover or as a nested list. Page_Load registers the ImageMenu.js include, and Render writes
 * the base output followed by the menu string; vertical mode also registers a startup call to
 * menuFix with MenuID. Both builders take channels from GetChannels, skip channels lacking Tag,
 * render the current channel and its ancestors as active spans, and add one sub-level when Level
 * is "1". The parent whose children are listed comes from ParentID, from a level above the current
 * channel, or from the current channel itself.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;

using Thinkment.Data;
using VelleRix.CD;

namespace VelleRix.CD.Web
{
    public class CDPopmenuControl : CDWebControl
    {
        /// <summary>
        /// When non-empty, this overrides both Level and the URL channel in choosing whose children
        /// GetChannels lists.
        /// </summary>
        private string parentID;
        /// <summary>
        /// Numeric string with two roles: GetChannels uses it to pick an ancestor of the current
        /// channel as parent, and the value "1" also makes the builders add a sub-level under each
        /// channel.
        /// </summary>
        private string level;
        /// <summary>
        /// When non-empty, only channels having a ChannelTag with this Identifier are shown, at the
        /// cost of one tag lookup per channel.
        /// </summary>
        private string tag;
        /// <summary>
        /// "-1" orders channels by Name; any other value orders them by Index.
        /// </summary>
        private string orderIndex;
        /// <summary>
        /// "-1" selects the horizontal layout; any other value, including null, selects the
        /// vertical one.
        /// </summary>
        private string horizonMenu;
        private string mainCssClass;
        private string customCssClass;

        /// <summary>
        /// Gets the channel ID.
        /// </summary>
        /// <value>The channel ID.</value>
        public string ChannelID
        {
            get
            {
                return base.GetChannelIDFromURL();
            }
        }

        /// <summary>
        /// Gets or sets the parent ID.
        /// </summary>
        /// <value>The parent ID.</value>
        public string ParentID
        {
            get
            {
                return parentID;
            }
            set
            {
                parentID = value;
            }
        }

        /// <summary>
        /// Gets or sets the channel level.
        /// </summary>
        /// <value>The channel level.</value>
        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets or sets the order index.
        /// </summary>
        /// <value>The order index.</value>
        public string OrderIndex
        {
            get { return orderIndex; }
            set { orderIndex = value; }
        }

        /// <summary>
        /// Gets or sets the horizon menu.
        /// </summary>
        /// <value>The horizon menu.</value>
        public string HorizonMenu
        {
            get { return horizonMenu; }
            set { horizonMenu = value; }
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
        /// Gets the menu ID.
        /// </summary>
        /// <value>The menu ID.</value>
        public string MenuID
        {
            get
            {
                // Serves as the ul id in the vertical menu and as the argument to menuFix, so the
                // two stay in step.
                return "pop_menu_" + CssClass + "_nav";
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            ClientScriptManager cs = Page.ClientScript;
            string csname1 = VelleRix.CD.Constants.ControlUrlPath + "/js/ImageMenu.js";
            if (!cs.IsClientScriptIncludeRegistered("ImageMenu_js"))
                cs.RegisterClientScriptInclude(this.GetType(), "ImageMenu_js", csname1);
        }

        /// <summary>
        /// Renders the specified <see cref="T:System.Web.UI.HtmlTextWriter"/> object, which writes the content to be rendered on the client.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> object that receives the server control content.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Base output is written first, so the menu markup follows anything the base control
            // renders.
            base.Render(writer);

            if (HorizonMenu != null && HorizonMenu == "-1")
            {
                writer.Write(BuildHorizonMenu());
            }
            else
            {
                // RegisterStartupScript keeps only the first script for a given type and key, so
                // with several vertical menus on one page only the first MenuID is passed to
                // menuFix.
                string csname1 = "<script language=javascript>" + "menuFix('" + MenuID + "')" + "</script>";
                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered("StartMenu"))
                    cs.RegisterStartupScript(this.GetType(), "StartMenu", csname1);

                writer.Write(BuildVerticalMenu());
            }
        }

        /// <summary>
        /// Builds the horizon menu.
        /// </summary>
        /// <returns></returns>
        public string BuildHorizonMenu()
        {
            // Each top-level link shows and hides the layer whose id is the channel ID, and
            // BuildSubHorizonMenu emits that layer with the same id, so both sides must keep using
            // c.ID.
            StringBuilder sb = new StringBuilder();
            List<Channel> list = GetChannels();

            sb.Append("<div class=\"pop_menu_" + CssClass + "\">");
            for (int i = 0; i < list.Count; i++)
            {
                Channel c = list[i];

                // filter with tag
                if (Tag != null && Tag.Length > 0)
                {
                    List<ChannelTag> lct = ChannelHelper.GetTags(c.ID);
                    List<string> ls = new List<string>();
                    foreach (ChannelTag ct in lct)
                    {
                        ls.Add(ct.Identifier);
                    }
                    if (!ls.Contains(Tag)) { continue; }
                }

                // The active channel becomes a plain span without hover handlers or the trailing
                // separator, though its sub-layer is still emitted when Level is "1".
                if (IsActiveChannel(c.ID))
                {
                    sb.Append(string.Format("<span class=\"active\" >{0}</span>", c.Name));
                }
                else
                {
                    sb.Append(string.Format("<a  onmouseover=\"MM_showHideLayers('{0}','','show')\" class=\"onelevelmenu\" onmouseout=\"MM_showHideLayers('{1}','','hide')\" href=\"{2}\">{3}</a>  |  ",
                        c.ID, c.ID, c.RealUrl, c.Name));
                }

                // level
                if (Level == "1")
                {
                    // The index i also counts channels skipped by the tag filter, so class numbers
                    // follow positions in the full list. Example: if the second of three channels
                    // lacks the tag, the remaining layers get twolevelmenu0 and twolevelmenu2.
                    sb.Append(BuildSubHorizonMenu(c.ID, i));
                }
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        private string BuildSubHorizonMenu(string parentid, int j)
        {
            StringBuilder sb = new StringBuilder();
            // Sub-links use FullUrl while top-level links use RealUrl.
            List<Channel> list = base.ChannelHelper.GetChannels(parentid, true);

            sb.Append("<div id=\"" + parentid + "\" onmouseover=\"MM_showHideLayers('" + parentid + "','','show')\" class=\"twolevelmenu" + j.ToString() + "\"" +
                "    onmouseout=\"MM_showHideLayers('" + parentid + "','','hide')\"> ");
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append(string.Format("<a    href=\"{0}\">{1}</a>  |  ", list[i].FullUrl, list[i].Name));
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the vertical menu.
        /// </summary>
        /// <returns></returns>
        public string BuildVerticalMenu()
        {
            // Emits ul/li markup whose outer ul id is MenuID for menuFix; each sub-list is nested
            // inside its parent's li.
            StringBuilder sb = new StringBuilder();
            List<Channel> list = GetChannels();

            sb.Append("<div class=\"pop_menu_" + CssClass + "\"><ul id=\"" + MenuID + "\">");
            for (int i = 0; i < list.Count; i++)
            {
                Channel c = list[i];

                // filter with tag
                if (Tag != null && Tag.Length > 0)
                {
                    List<ChannelTag> lct = ChannelHelper.GetTags(c.ID);
                    List<string> ls = new List<string>();
                    foreach (ChannelTag ct in lct)
                    {
                        ls.Add(ct.Identifier);
                    }
                    if (!ls.Contains(Tag)) { continue; }
                }

                // li
                sb.Append("<li>");
                if (IsActiveChannel(c.ID))
                {
                    sb.Append(string.Format("<span class=\"active\" >{0}</span>", c.Name));
                }
                else
                {
                    sb.Append(string.Format("<a href=\"{0}\">{1}</a>", c.RealUrl, c.Name));
                }
                // level
                if (Level == "1")
                {
                    sb.Append(BuildSubVerticalMenu(c.ID));
                }
                sb.Append("</li>");
            }
            sb.Append("</ul></div>");
            return sb.ToString();
        }
        private string BuildSubVerticalMenu(string parentid)
        {
            StringBuilder sb = new StringBuilder();
            List<Channel> list = base.ChannelHelper.GetChannels(parentid, true);

            sb.Append("<ul>");
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append("<li>");
                sb.Append(string.Format("<a  href=\"{0}\">{1}</a>", list[i].FullUrl, list[i].Name));
                sb.Append("</li>");
            }
            sb.Append("</ul>");
            return sb.ToString();
        }


        private List<Channel> GetChannels()
        {
            // Only channels in the Normal state are listed, ordered by Index unless OrderIndex is
            // "-1".
            Criteria c = new Criteria(CriteriaType.None);
            Order[] oc = { new Order("Index") };
            c.Add(CriteriaType.Equal, "State", (int)ChannelStates.Normal);

            // The parent is chosen in this order: an explicit ParentID, then the ancestor given by
            // Level, then the current URL channel, which lists its own children.
            if (ParentID != null && ParentID.Length > 0)
            {
                c.Add(CriteriaType.Equal, "ParentID", ParentID);
            }
            else if (Level != null && Level.Length > 0)
            {
                c.Add(CriteriaType.Equal, "ParentID", GetParentIDByLevel(ChannelID, Level));
            }
            else
            {
                c.Add(CriteriaType.Equal, "ParentID", ChannelID);
            }

            if (OrderIndex != null && OrderIndex == "-1")
            {
                oc = new Order[] { new Order("Name") };
            }

            return this.ChannelHelper.Assistant.List<Channel>(c, oc);
        }

        private string GetParentIDByLevel(string channelID, string level)
        {
            // load all 
            List<string> lsID = new List<string>();
            // Builds the chain from the current channel up to the root, one lookup per ancestor,
            // then appends EmptyGUID as the top. Example: C under B under A gives [C, B, A,
            // Empty]; level 1 returns Empty, meaning top-level channels, level 2 returns A, and
            // level 4 returns C.
            Channel c = ChannelHelper.GetChannel(channelID, new string[] { "ID", "ParentID" });

            int i = Convert.ToInt32(level);

            lsID.Add(channelID);
            while (c.ParentID != Helper.EmptyGUID)
            {
                c = ChannelHelper.GetChannel(c.ParentID, new string[] { "ID", "ParentID" });
                lsID.Add(c.ID);
            }
            lsID.Add(Helper.EmptyGUID);

            // Levels deeper than the chain are clamped, so level 9 in the example above still
            // returns the current channel C.
            if (lsID.Count < i)
            {
                i = lsID.Count;
            }

            return lsID[lsID.Count - i];
        }

        private bool IsActiveChannel(string channelID)
        {
            // A channel is active when it is the current channel or any ancestor of it, so the
            // whole path stays highlighted; the walk does one GetChannel lookup per level.
            if (this.ChannelID == channelID)
            {
                return true;
            }
            else
            {
                // With an empty current channel ID, only the direct comparison above applies.
                if (!Helper.IsEmptyID(this.ChannelID))
                {
                    Channel c = ChannelHelper.GetChannel(this.ChannelID, new string[] { "ID", "ParentID" });
                    while (c.ParentID != Helper.EmptyGUID)
                    {
                        if (c.ParentID == channelID)
                        {
                            return true;
                        }

                        c = ChannelHelper.GetChannel(c.ParentID, new string[] { "ID", "ParentID" });
                    }
                }

                return false;
            }
        }
    }
}
