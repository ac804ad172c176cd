using System.Text;

namespace VelleRix.VideoUtil
{
    /// <summary>
    /// 播放器帮助类
    /// </summary>
    public class FlaPlayerHelper
    {
        /// <summary>
        /// Builds an object tag with an embed inside it, so ActiveX and plugin browsers load the
        /// same player. The height comes before the width: GetPlayerCode("a.flv", 300, 400) writes
        /// width="400" height="300". flvVirtualPath and the config values go into the markup as
        /// they are, so they must already be escaped for an HTML attribute and a URL query.
        /// </summary>
        public static string GetPlayerCode(string flvVirtualPath, int height, int width)
        {

            StringBuilder myPlayCodeStr = new  StringBuilder();
            myPlayCodeStr.Append("<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0\" width=\"" + width + "\" height=\"" + height + "\" id=\"danger\" align=\"middle\">");
            myPlayCodeStr.Append("<param name=\"allowScriptAccess\" value=\"sameDomain\" />");
            myPlayCodeStr.Append("<param name=\"allowFullScreen\" value=\"true\" />");
            // The movie URL is player?vcastr_file=playfile/flvVirtualPath. The embed src below
            // repeats it, so change both together.
            myPlayCodeStr.Append("<param name=\"movie\" value=\"" + ConfigHelper.GetXmlFileValue("player") +
                             "?vcastr_file=" + ConfigHelper.GetXmlFileValue("playfile") + "/" + flvVirtualPath +
                             "\" />");
            myPlayCodeStr.Append("<param name=\"quality\" value=\"high\" />" +
                             "<param name=\"bgcolor\" value=\"#ffffff\" />" +
                             "<embed src=\"" + ConfigHelper.GetXmlFileValue("player") + "?vcastr_file=" +
                             ConfigHelper.GetXmlFileValue("playfile") + "/" + flvVirtualPath + "\" quality=\"high\" " +
                             "bgcolor=\"#ffffff\" width=\"" + width + "\" height=\"" + height +
                             "\" name=\"danger\" align=\"middle\" allowScriptAccess=\"sameDomain\" " +
                             "allowFullScreen=\"true\" type=\"application/x-shockwave-flash\" " +
                             "pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />");

            myPlayCodeStr.Append("</object>");

            return myPlayCodeStr.ToString();
        }

    }
}
