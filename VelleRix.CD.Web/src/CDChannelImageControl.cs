/*
 * Writes a channel's title image as an img tag after the control's own output. The channel is the
 * bound one, or the channel from the URL when none is bound. Level can swap it for an ancestor,
 * found by walking up the ParentID chain. Nothing is written when the chosen channel has no title
 * image.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VelleRix;

namespace VelleRix.CD.Web
{
    /// <summary>
    /// 栏目标题图片
    /// </summary>
    public class CDChannelImageControl : CDWebControl
    {
        /// <summary>
        /// Channel id from url
        /// </summary>
        public string ChannelID
        {
            get
            {
                return GetChannelIDFromURL();
            }
        }


        private string bindColumnID;

        /// <summary>
        /// 与另一个栏目(取出该栏目的标题图片)的ID绑定
        /// </summary>
        public string BindColumnID
        {
            set { bindColumnID = value; }
            get { return FormatChannelGUID(bindColumnID); }
        }

        private string level;

        /// <summary>
        /// 标题存放level
        /// </summary>
        public string Level
        {
            set { level = value; }
            get { return level; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write(BuildChannelImageString());
        }

        /// <summary>
        /// 生成栏目标题图片的字符
        /// </summary>
        /// <returns></returns>
        private string BuildChannelImageString()
        {
            // Falls back to the URL channel; the assignment goes into the field, so BindColumnID
            // keeps the resolved value afterwards.
            if (Helper.IsEmptyID(BindColumnID))
                BindColumnID = this.ChannelID;

            // Level must be integer text when it is non-empty; zero or a negative value keeps the
            // channel itself.
            if (Level != null && Level.Length > 0 && int.Parse(Level) > 0)
                BindColumnID = GetParentIDByLevel(this.BindColumnID, Level);

            Channel channel = this.ChannelHelper.GetChannel(BindColumnID, null);
            string
            html = "<img src=\"{0}\"  border=\"0\" >";

            if (channel.TitleImage != null && channel.TitleImage.Length > 0)
                return string.Format(html, channel.TitleImageFileUrl);
            else
                return string.Empty;
        }

        private string GetParentIDByLevel(string channelID, string level)
        {

            List<string> channelIDs = new List<string>();
            Channel channel = this.ChannelHelper.GetChannel(channelID, new string[] { "ID", "ParentID" });

            int convertLevel = Convert.ToInt32(level);

            channelIDs.Add(channelID);

            // Collects the start ID, then each ancestor up to the root, then EmptyGUID. For
            // example, C under B under A gives [C, B, A, Empty].
            while (channel != null && channel.ParentID != Helper.EmptyGUID)
            {
                channel = this.ChannelHelper.GetChannel(channel.ParentID, new string[] { "ID", "ParentID" });
                channelIDs.Add(channel.ID);
            }
            channelIDs.Add(Helper.EmptyGUID);

            // With those four entries, Level 1 gives index 2 (A, the top level), Level 2 gives B
            // and Level 3 gives C. A Level above 4 is clamped to 4, which gives index -1, raised
            // to 0, so C.
            if (channelIDs.Count < convertLevel)
            {
                convertLevel = channelIDs.Count;
            }

            //这样取出来的正好是倒置的    
            int index = channelIDs.Count - convertLevel - 1;

            if (index < 0)
                index = 0;

            return channelIDs[index];


        }

    }
}
