/*
 * Emits a nested channel menu as HTML list markup after the control's base output, and registers
 * jQuery menu scripts on load. GetChannels picks top-level channels in the Normal state. Their
 * parent comes from ParentID, from a Level counted down from the root toward the URL's channel, or
 * from the URL's channel itself. BuildMainMenu filters those channels by Tag, marks the current
 * channel and its ancestors as active, and BuildSubMenu recurses into children as deep as MaxClass
 * allows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;

using Thinkment.Data;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// CDSlideMenuControl 的摘要说明
    /// </summary>
    public class CDSlideMenuControl : CDWebControl
    {
        private string parentID;            //父频道ID
        /// <summary>
        /// Parsed with Convert.ToInt32 in GetParentIDByLevel, which throws FormatException on
        /// non-numeric text.
        /// </summary>
        private string level;               //上面第几级为根
        private string tag;                 //按照频道标签来判断
        /// <summary>
        /// "-1" orders channels by Name; anything else orders them by Index.
        /// </summary>
        private string orderIndex;         //排序方式  Index 还是Name 
        #region  样式增加处理

        /// <summary>
        /// "-1" selects the horizontal "jd_menu" class; any other value selects the vertical class.
        /// </summary>
        private string horizonMenu;//水平还是垂直
        private string mainCssClass;//风格

        /// <summary>
        /// Top-level items get submenus only when this is above 1. It also limits how deep
        /// BuildSubMenu recurses.
        /// </summary>
        private int maxClass;//最大级数
        private string customCssClass;//自定义样式
        #endregion
        /// <summary>
        /// 当前为一级菜单的子菜单显示
        /// </summary>
        public string ChannelID
        {
            // Each read calls GetChannelIDFromURL again.
            get { return this.GetChannelIDFromURL(); }
        }

        /// <summary>
        /// 父id
        /// </summary>
        /// 
        public string ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }


        /// <summary>
        ///	根级别
        /// </summary>
        /// 
        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        ///	频道  标签
        /// </summary>
        /// 
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }


        /// <summary>
        ///	排序
        /// </summary>
        /// 
        public string OrderIndex
        {
            get 
            {
                return orderIndex;
            }
            set { orderIndex = value; }
        }

        /// <summary>
        ///	水平还是垂直
        /// </summary>
        /// 
        public string HorizonMenu
        {
            get { return horizonMenu; }
            set { horizonMenu = value; }
        }

        
        /// <summary>
        /// 主要的css风格
        /// </summary>
        public string MainCssClass
        {
            get { return mainCssClass; }
            set { mainCssClass = value; }
        }


        /// <summary>
        /// 显示子菜单的最大级数
        /// </summary>
        public int MaxClass
        {
            get { return maxClass; }
            set { maxClass = value; }
        }

        /// <summary>
        /// mainCssClass的自定义css类名称
        /// </summary>
        public string CustomCssClass
        {
            get { return customCssClass; }
            set { customCssClass = value; }
        }

        #region Override Control Style Property
        
        /// <summary>
        ///	根据水平开关自动选择风格
        /// </summary>
        public string CssClass
        {
            get
            {
                if (HorizonMenu != null && HorizonMenu == "-1")
                    return "jd_menu";
                else return "jd_menu_vertical";
            }         
        }


        public string MenuID
        {
            get
            {
                // For a horizontal menu this gives "pop_menu_jd_menu_nav".
                return "pop_menu_" + this.CssClass + "_nav";
            }
        } 
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            LoadJSResources();
        }

        /// <summary>
        /// 加载js和css
        /// </summary>
        private void LoadJSResources()
        {
            // Includes are registered in this order, so jQuery is emitted before its plugins and
            // the ready script. The key check keeps each include from being registered twice.
            ClientScriptManager myRegister = this.Page.ClientScript;

            string csUrl;
            csUrl = Constants.ControlUrlPath + "/js/jquery-1.1.2.js";
            if (!myRegister.IsClientScriptIncludeRegistered("jquery"))
                myRegister.RegisterClientScriptInclude(Page.GetType(), "jquery", csUrl);
            

            csUrl = Constants.ControlUrlPath + "/js/jquery.bgiframe.js";
            if (!myRegister.IsClientScriptIncludeRegistered("jquery.bgiframe"))
                myRegister.RegisterClientScriptInclude(Page.GetType(), "jquery.bgiframe", csUrl);

            csUrl = Constants.ControlUrlPath + "/js/jquery.dimensions.js";
            if (!myRegister.IsClientScriptIncludeRegistered("jquery.dimensions"))
                myRegister.RegisterClientScriptInclude(Page.GetType(), "jquery.dimensions", csUrl);

            csUrl = Constants.ControlUrlPath + "/js/jquery.jdMenu.js";
            if (!myRegister.IsClientScriptIncludeRegistered("jquery.jdMenu"))
                myRegister.RegisterClientScriptInclude(Page.GetType(), "jquery.jdMenu", csUrl);

            csUrl = Constants.ControlUrlPath + "/js/SlideMenuReady.js";
            if (!myRegister.IsClientScriptIncludeRegistered("SlideMenuReady"))
                myRegister.RegisterClientScriptInclude(Page.GetType(), "SlideMenuReady", csUrl);
        }

    
        protected override void Render(HtmlTextWriter writer)
        {


            // The base output is written first, and the menu markup follows it.
            base.Render(writer);

            writer.Write(this.BuildMainMenu());
        }

        /// <summary>
        /// 生成菜单
        /// </summary>
        /// <returns></returns>
        public string BuildMainMenu()
        {
            StringBuilder sb =new StringBuilder();
            List<Channel> list = GetChannels();

            sb.Append("<ul class=' "+this.CssClass+"  jd_menu_slate'  >");


            for (int i = 0; i < list.Count; i++)
            {
                Channel item = list[i];

                //如果设置了Tag那么根据Tag匹配
                if (this.Tag != null && Tag.Length > 0)
                {

                    // When Tag is set, each channel costs one tag query. It is skipped unless an
                    // identifier matches Tag exactly.
                    List<ChannelTag> tempList = this.ChannelHelper.GetTags(item.ID);
                    List<string> tempStringList = new List<string>();
                    foreach (ChannelTag channelTag in tempList)
                    {
                        tempStringList.Add(channelTag.Identifier);
                    }
                    if (!tempStringList.Contains(this.Tag))
                    {
                        continue;
                    }
                }

                string liclass="";
                // Children are fetched only to decide the class. With MaxClass at 1 or less, no
                // top-level submenu is built even if children exist.
                List<Channel> children=   this.ChannelHelper.GetChannels(item.ID,true);
                if(children!=null&&children.Count>0 && MaxClass >1 )
                    liclass = "class='haveSubMenu'";


                // The current channel, or any ancestor of it, is shown as an unlinked span; other
                // channels link to their RealUrl.
                if (IsActiveChannel(item.ID))
                {
                    sb.Append(string.Format("<li  {1}><span class=\"active\" >{0}</span>",
                        item.Name, liclass));
                }
                else
                {
                    sb.Append(string.Format("<li {1}><a  href=\"{2}\">{3}</a>  ",
                      item.ID ,liclass ,item.RealUrl,item.Name));
                }

                //这里判断下，如果要显示子菜单
                if(liclass!="")
                {
                    sb.Append(this.BuildSubMenu(item.ID,1));
                }
                sb.Append("</li>");
            }


            sb.Append("</ul>");
            return sb.ToString();
        }

        /// <summary>
        /// j is the depth of the list being built, starting at 1 under a top item. Its items expand
        /// only while j is below MaxClass. For example, with MaxClass 2 the list at j=1 lets its
        /// items expand (1&lt;2), and the list at j=2 stops. An empty child list returns "" and
        /// emits no ul.
        /// </summary>
        private string BuildSubMenu(string parentid, int j)
        {
            StringBuilder sb = new StringBuilder();
            List<Channel> list = this.ChannelHelper.GetChannels(parentid, true);

            if (list != null && list.Count > 0)
            {


                sb.Append("<ul>");

                for (int i = 0; i < list.Count; i++)
                {
                    string liclass = "";
                    List<Channel> children =null; 
                    if(j<MaxClass)
                     {

                        children   = this.ChannelHelper.GetChannels(list[i].ID, true);

                        if (children != null && children.Count > 0) 
                            liclass = "class='haveSubMenu'";
                     }

                    // Submenu links use FullUrl, while top-level links use RealUrl.
                    sb.Append(string.Format("<li {2}><a    href=\"{0}\">{1}</a>",
                        list[i].FullUrl, list[i].Name,liclass));

                    if (liclass != "") sb.Append(this.BuildSubMenu(list[i].ID, j + 1));
                    sb.Append("</li>");

                }

                sb.Append("</ul>");
            }
            return sb.ToString();
 
        }


        //根据频道ID找到频道列表
        private List<Channel> GetChannels()
        {
            Criteria criteria = new Criteria(CriteriaType.None);
            Order[] orders = new Order[] { new Order("Index") };

            criteria.Add(CriteriaType.Equal, "State", (int)ChannelStates.Normal);//找出有效的频道列表

            // An explicit ParentID wins over Level, and Level wins over the channel from the URL.
            if (ParentID != null && ParentID.Length > 0)
            {
                criteria.Add(CriteriaType.Equal, "ParentID", ParentID);
            }
            else
                if (Level != null && Level.Length > 0)//如果指定了级数就找出相应的父节点
                {
                    criteria.Add(CriteriaType.Equal, "ParentID", GetParentIDByLevel(ChannelID, Level));
                }
                else//如果没定义就按照URL上传递的名称
                {
                    criteria.Add(CriteriaType.Equal, "ParentID", ChannelID);
                }

            if (OrderIndex != null && OrderIndex == "-1")
            {
                orders = new Order[] { new Order("Name") };
            }

            return ChannelHelper.Assistant.List<Channel>(criteria, orders);//这个定义了查询条件

        }

        private string GetParentIDByLevel(string channelID, string level)
        {
            List<string> myList = new List<string>();
            Channel channel = ChannelHelper.GetChannel(channelID, "ID", "ParentID");
            // Walks from the channel up to the root, then adds the empty GUID as the root. With
            // the chain C→B→A, the list is [C, B, A, empty]. Level 1 picks the empty GUID (the top
            // channels), level 2 picks A, and level 4 picks C.
            int myLevel = Convert.ToInt32(level);
            myList.Add(channelID);
            while (channel.ParentID != VelleRix.Helper.EmptyGUID)
            {
                channel = ChannelHelper.GetChannel(channel.ParentID, "ID", "ParentID");
                myList.Add(channel.ID);
            }
            myList.Add(VelleRix.Helper.EmptyGUID);//增加一个根节点

            // A level above the chain length is clamped to the length and picks the starting
            // channel. For example, level 9 with 4 entries gives C.
            if (myList.Count < myLevel) myLevel = myList.Count;


            return myList[myList.Count - myLevel];
        }

        private bool IsActiveChannel(string channelID)
        {
            // A channel is active when it is the URL's channel or any ancestor of it. The walk up
            // the parents stops at a channel whose ParentID is the empty GUID.
            if (ChannelID == channelID)
            {
                return true;
            }
            else
            {
                if (!VelleRix.Helper.IsEmptyID(ChannelID))
                {
                    Channel channel = ChannelHelper.GetChannel(ChannelID, "ID", "ParentID");
                    while (channel.ParentID != VelleRix.Helper.EmptyGUID)
                    {
                        if (channel.ParentID == channelID)
                        {
                            return true;
                        }
                        channel = ChannelHelper.GetChannel(channel.ParentID, "ID", "ParentID");
                    } 
                }
                return false;
            }
        }

    }
}
