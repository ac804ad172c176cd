/*
 * Builds mencoder option strings for FLV output and passes them, like the image capture requests,
 * to ProcessHelper to run. Each conversion overload fixes MP3 audio at an average of 56 kbit/s, 12
 * output frames per second and a 22050 Hz sample rate. The overloads differ only in video bitrate,
 * mbd, last_pred and scale size. Every method returns ProcessHelper's result unchanged: the new
 * file's physical path, or an empty string.
 */
namespace VelleRix.VideoUtil
{
    public class VideoHelper
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public VideoHelper()
        {

        }


        /// <summary>
        /// 转换视频
        /// </summary>
        /// <param name="fileName">视频文件</param>
        /// <returns>新flv视频文件物理路径</returns>
        public static string ConvertVideoByMencoder(string fileName)
        {

            // The Mencoder object only carries the argument string; its PhysicalPath stays unset.
            Mencoder myMencoder = new Mencoder();

            // The scale comes from the widthSize and heightSize config values, with bitrate 700,
            // mbd 2 and last_pred 3. The leading space is required by ProcessHelper's
            // concatenation.
            myMencoder.Arguments

            = " -of lavf -oac mp3lame -lameopts abr:br=56 -ovc lavc -lavcopts vcodec=flv:vbitrate=700:mbd=2:o=mpv_flags=+mv0+cbp_rd:trell:v4mv:last_pred=3:dia=-1:cmp=0 -vf scale=" + ConfigHelper.GetXmlFileValue("widthSize") 

            + ":" + ConfigHelper.GetXmlFileValue("heightSize") + " -ofps 12 -srate 22050";


            return ProcessHelper.GetVideoPhysicalPathByMencoder(fileName, myMencoder.Arguments);

        }

        /// <summary>
        /// 转换视频
        /// </summary>
        /// <param name="fileName">视频文件</param>
        /// <param name="videoBitRate">视频质量</param>
        /// <param name="mbd">视频参数</param>
        /// <param name="last_pred">视频参数</param>
        /// <returns>新flv视频文件物理路径</returns>
        public static string ConvertVideoByMencoder(string fileName,int videoBitRate,int mbd,int last_pred)
        {

            Mencoder myMencoder = new Mencoder();

            // The three ints are written as given, so ConvertVideoByMencoder(f, 500, 4, 1) yields
            // vbitrate=500:mbd=4:...last_pred=1, while the scale still comes from configuration.
            myMencoder.Arguments

            = " -of lavf -oac mp3lame -lameopts abr:br=56 -ovc lavc -lavcopts vcodec=flv:vbitrate=" + videoBitRate + 
            ":mbd=" + mbd + ":o=mpv_flags=+mv0+cbp_rd:trell:v4mv:last_pred=" + last_pred +  ":dia=-1:cmp=0 -vf scale=" +
            ConfigHelper.GetXmlFileValue("widthSize") + ":" + ConfigHelper.GetXmlFileValue("heightSize") + " -ofps 12 -srate 22050";

            return ProcessHelper.GetVideoPhysicalPathByMencoder(fileName, myMencoder.Arguments);

        }

        public static string ConvertVideoByMencoder(string fileName, int videoBitRate, int mbd, int last_pred, int intWidthSize, int intHeightSize)
        {

            Mencoder myMencoder = new Mencoder();

            // Same as the four-argument overload, but the scale is taken from the parameters: 320
            // and 240 give -vf scale=320:240.
            myMencoder.Arguments

            = " -of lavf -oac mp3lame -lameopts abr:br=56 -ovc lavc -lavcopts vcodec=flv:vbitrate=" + videoBitRate +
            ":mbd=" + mbd + ":o=mpv_flags=+mv0+cbp_rd:trell:v4mv:last_pred=" + last_pred + ":dia=-1:cmp=0 -vf scale=" +
            intWidthSize + ":" + intHeightSize + " -ofps 12 -srate 22050";

            return ProcessHelper.GetVideoPhysicalPathByMencoder(fileName, myMencoder.Arguments);

        }

        public static string ConvertVideoByMencoder(string fileName,int intWidthSize,int intHeightSize)
        {

            Mencoder myMencoder = new Mencoder();

            // Fixed bitrate 700 with mbd=4 and last_pred=1, which differ from the one-argument
            // overload's mbd=2 and last_pred=3.
            myMencoder.Arguments

            = " -of lavf -oac mp3lame -lameopts abr:br=56 -ovc lavc -lavcopts vcodec=flv:vbitrate=700:mbd=4:o=mpv_flags=+mv0+cbp_rd:trell:v4mv:last_pred=1:dia=-1:cmp=0 -vf scale=" + intWidthSize +
            ":" + intHeightSize + " -ofps 12 -srate 22050";


            return ProcessHelper.GetVideoPhysicalPathByMencoder(fileName, myMencoder.Arguments);

        }


        /// <summary>
        /// 从视频中捕捉图片
        /// </summary>
        /// <param name="videoFile">视频文件</param>
        /// <param name="imageStartMinute">起始分钟数</param>
        /// <returns></returns>
        public static string CatchImageByFfmpeg(string videoFile, int imageStartMinute)
        {
            return ProcessHelper.GetImagePhysicalPathByFfmpeg(videoFile, imageStartMinute);
        }

        /// <summary>
        /// Passes imageSize through, and ProcessHelper rejects any size that is not only letters
        /// and digits. The two-argument form reads the size from configuration instead.
        /// </summary>
        public static string CatchImageByFfmpeg(string videoFile, int imageStartMinute,string imageSize)
        {
            return ProcessHelper.GetImagePhysicalPathByFfmpeg(videoFile, imageStartMinute,imageSize);
        }

    }
}
