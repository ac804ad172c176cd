/*
 * Renders a banner img tag for the channel named in the request URL, optionally walking up to an
 * ancestor channel first. Render writes the base output, then BuildBannerImageString resolves the
 * channel, going through GetParentIDByLevel when Level is positive. It then fills in a default
 * path and extension, and falls back to DefaultImageFile when no file exists for the channel's
 * name.
 */
using System; 
using System.Collections.Generic; 
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;  

namespace VelleRix.CD.Web
{
    public class CDBannerImageControl : VelleRix.CD.CDWebControl
    {
        public string ChannelID
        {
            get
            {
                return this.GetChannelIDFromURL();
            }
        }

        #region View control
        private string level;
        public string Level
        {
            get { return level; }
            set { level = value; }
        }
        private string imageFormat;
        public string ImageFormat
        {
            get { return imageFormat; }
            set { imageFormat = value; }
        }
        private string imageNamePrefix;
        public string ImageNamePrefix
        {
            get { return imageNamePrefix; }
            set { imageNamePrefix = value; }
        }
        private string imagePath;
        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }
        private string defaultImageFile;
        public string DefaultImageFile
        {
            get { return defaultImageFile; }
            set { defaultImageFile = value; }
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer); 
            writer.Write(BuildBannerImageString());
        }

        private string BuildBannerImageString()
        {
            string channelID = this.ChannelID; 
            // Level is optional, but when it is set it must parse as an integer. Only a value
            // above zero moves to an ancestor channel.
            if(Level != null && Level.Length > 0 && int.Parse(this.Level)>0) 
                 channelID = GetParentIDByLevel(channelID, Level); 
            Channel channel = this.ChannelHelper.GetChannel(channelID, null); 
            string format = "<img src=\"{0}\"  border=\"0\" >";
            // Defaults and slash fixes are written back to the properties, so they stay on this
            // instance. Example: ImagePath "img", prefix "b_", channel "News" and format ".gif"
            // give "/img/b_News.gif". If that file is absent under Server.MapPath, the result is
            // "/img/b_" plus DefaultImageFile, with no extension appended.
            if (ImageFormat == null || ImageFormat.Length == 0) ImageFormat = ".gif";
            if (ImagePath == null || ImagePath.Length == 0) ImagePath = "/_data/Channels/";
            if (!ImagePath.StartsWith("/")) ImagePath = "/" + ImagePath; 
            if (!ImagePath.EndsWith("/")) ImagePath = ImagePath + "/"; 
            string imgUrl = ImagePath + ImageNamePrefix + channel.ChannelName + ImageFormat;  
            if(!System.IO.File.Exists(this.Server.MapPath(imgUrl)))
                 imgUrl = ImagePath + ImageNamePrefix + DefaultImageFile;  
            return string.Format(format, imgUrl);
        }

        /// <summary>
        /// 获取相对目录上层的路径. .
        /// </summary>
        string GetParentIDByLevel(string channelID, string level)
        {
            // Collects IDs from the channel up to the root, then adds EmptyGUID, so the level
            // counts down from the top. Example: channel C under P under top-level R gives [C, P,
            // R, EmptyGUID]. Level 1 picks index 4-1-1=2 (R), level 2 picks P and level 3 picks C.
            // A level above the count is clamped, and the floor of 0 returns C itself.
            List<string> tempIDs = new List<string>();
            Channel curC = this.ChannelHelper.GetChannel(channelID,
                "ID", "ParentID");
            int beAskLevel = Convert.ToInt32(level);
            tempIDs.Add(channelID); 
            while (curC != null && curC.ParentID != VelleRix.Helper.EmptyGUID)
            {
                curC = this.ChannelHelper.GetChannel(curC.ParentID,
                          "ID", "ParentID");
                tempIDs.Add(curC.ID);
            }
            tempIDs.Add(VelleRix.Helper.EmptyGUID);
            if (tempIDs.Count < beAskLevel)
            {
                beAskLevel = tempIDs.Count;
            }
            int index = tempIDs.Count - beAskLevel-1;
            if (index < 0) index = 0;
            return tempIDs[index];
        }
 
    }
}
