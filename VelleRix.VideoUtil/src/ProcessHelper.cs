/*
 * Runs the mencoder and ffmpeg executables named in configuration, either to convert a video to
 * FLV or to grab one JPEG frame. Each method checks that the executable and the input file exist,
 * builds a timestamped output path under a configured folder, starts a hidden process and blocks
 * until it ends. It returns the output path on exit code 0 and an empty string on any other
 * outcome. Paths are resolved through HttpContext.Current.Server.MapPath, so every call must run
 * inside an ASP.NET request.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Diagnostics;
using System.IO;

namespace VelleRix.VideoUtil
{
    /// <summary>
    /// 视频处理帮助类
    /// </summary>
    public class ProcessHelper
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public ProcessHelper()
        {

        }

        #endregion
        /// <summary>
        /// 转视频格式
        /// </summary>
        /// <param name="filePhysicalPath"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public static string GetVideoPhysicalPathByMencoder(string filePhysicalPath, string arguments)
        {

            // HttpContext.Current is read here, before the try, so a call made outside a request
            // throws to the caller instead of returning an empty string.
            if (!File.Exists(HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("mencoder"))) || !File.Exists(filePhysicalPath))
            {
                return "";
            }
            // The full System.Diagnostics name is needed because this namespace declares its own
            // Process class, and an unqualified name would bind to that one.
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            // The mapped path is the whole FileName, so a folder with spaces needs no quotes.
            myProcess.StartInfo.FileName = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("mencoder"));
            myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            myProcess.StartInfo.CreateNoWindow = true;

            //生成一个视频转换的新视频的对象,并且赋予一个按当前时间生成的文件名

            FlashVideo myFlashVideo = new FlashVideo();

            // The file name is the current local time down to ten-thousandths of a second, 18
            // digits plus .flv, so names stay distinct only while calls are at least that far
            // apart.
            myFlashVideo.PhysicalPath = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("playfile")) + Path.DirectorySeparatorChar +
                             System.DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".flv";

            //生成进程参数
            myProcess.StartInfo.Arguments = " \"" + filePhysicalPath + "\" -o \"" + myFlashVideo.PhysicalPath + "\"" + arguments;

            try
            {
                myProcess.Start();

                //等待进程结束
                myProcess.WaitForExit();

                // Only exit code 0 counts as success. A nonzero code, a failure to start or a
                // missing file all yield the same empty string, so callers cannot tell them apart.
                if (myProcess.ExitCode == 0)
                {
                    return myFlashVideo.PhysicalPath;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// 得到视频的截图
        /// </summary>
        /// <param name="filePhysicalPath">视频物理路径</param>
        /// <param name="imageStartMinute">左截图时间</param>
        /// <returns>截图文件物理路径</returns>
        public static string GetImagePhysicalPathByFfmpeg(string filePhysicalPath, int imageStartMinute)
        {

            if (!File.Exists(HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("ffmpeg"))) || !File.Exists(filePhysicalPath))
            {

                return "";
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo.FileName = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("ffmpeg"));
            myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            myProcess.StartInfo.CreateNoWindow = true;

            //生成一个视频截图的新图片对象,并且赋予一个按当前时间生成的文件名

            VideoImage myVideoImage = new VideoImage();

            // The .jpg name uses the same timestamp scheme as the .flv name. The arguments then
            // ask ffmpeg for one image (-vframes 1) at -ss imageStartMinute, sized by the
            // CatchFlvImgSize config value.
            myVideoImage.PhysicalPath = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("imgfile")) + Path.DirectorySeparatorChar +
                                       System.DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".jpg";

            //生成进程参数
            myProcess.StartInfo.Arguments

            = " -i \"" + filePhysicalPath + "\" -f image2 -ss " + imageStartMinute + " -vframes 1 -s "
            + ConfigHelper.GetXmlFileValue("CatchFlvImgSize") + " \"" + myVideoImage.PhysicalPath + "\"";
                   

            
            try
            {
                myProcess.Start();

                //等待进程结束
                myProcess.WaitForExit();

                if (myProcess.ExitCode == 0)
                {
                    return myVideoImage.PhysicalPath;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }

         }


        /// <summary>
        /// 得到视频的截图
        /// </summary>
        /// <param name="filePhysicalPath">视频物理路径</param>
        /// <param name="imageStartMinute">左截图时间</param>
        /// <param name="imageSize">图片大小120x90</param>
        /// <returns>截图文件物理路径</returns>
        public static string GetImagePhysicalPathByFfmpeg(string filePhysicalPath, int imageStartMinute,string imageSize)
        {

            if (!File.Exists(HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("ffmpeg"))) || !File.Exists(filePhysicalPath))
            {

                return "";
            }
            // Only letters and digits pass, so "120x90" is accepted while "120*90", or any value
            // with spaces or quotes, returns an empty string. An empty string also matches, and
            // null skips the check and adds nothing to the arguments.
            if (imageSize != null && !Regex.IsMatch(imageSize, "^[A-Za-z0-9]*$"))
            {
                return "";
            }
            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
            myProcess.StartInfo.FileName = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("ffmpeg"));
            myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            myProcess.StartInfo.CreateNoWindow = true;

            //生成一个视频截图的新图片对象,并且赋予一个按当前时间生成的文件名

            VideoImage myVideoImage = new VideoImage();

            myVideoImage.PhysicalPath = HttpContext.Current.Server.MapPath(ConfigHelper.GetXmlFileValue("imgfile")) + Path.DirectorySeparatorChar +
                                       System.DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".jpg";

            //生成进程参数
            myProcess.StartInfo.Arguments

            = " -i \"" + filePhysicalPath + "\" -f image2 -ss " + imageStartMinute + " -vframes 1 -s "
            + imageSize + " \"" + myVideoImage.PhysicalPath + "\"";



            try
            {
                myProcess.Start();

                //等待进程结束
                myProcess.WaitForExit();

                if (myProcess.ExitCode == 0)
                {
                    return myVideoImage.PhysicalPath;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }

        }





    }


}
