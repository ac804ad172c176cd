/*
 * Holds a captured frame's file name, width, height and physical path as plain settable fields.
 * ProcessHelper creates one per capture but sets only PhysicalPath, so there FileName stays null
 * and Width and Height stay 0.
 */
namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 提取视频文件中图像的模型类
	/// </summary>
	public class VideoImage
	{

        private string fileName;
        /// <summary>
        /// Width and Height take any int; nothing ties them to the ffmpeg -s size used for the
        /// capture.
        /// </summary>
        private int width;
        private int height;
        private string physicalPath;


		//构造函数
        public VideoImage()
        {

        }
		//得到或设置文件名
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }


		//得到或设置提取图像的宽度
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }


		//得到或设置提取图像的高度
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

		//得到或设置提取图像的物理路径
        public string PhysicalPath
        {
            get
            {
                return physicalPath;
            }
            set
            {
                physicalPath = value;
            }
        }
	}
}
