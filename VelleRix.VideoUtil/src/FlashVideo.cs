/*
 * Holds one converted FLV file's details in plain get/set properties with no checks.
 * ProcessHelper's MEncoder method creates one, sets only PhysicalPath, and returns that path when
 * the encoder exits with code 0.
 */
namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 表示一次FLV视频
	/// </summary>
	public class FlashVideo
	{
        /// <summary>
        /// Not derived from physicalPath, so setting PhysicalPath leaves this null.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Width and height take any int, zero or negative included.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// ProcessHelper fills this with the playfile folder, an 18-digit time name and .flv.
        /// </summary>
        private string physicalPath;

		//构造函数
        public FlashVideo()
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

		//得到或设置视频的宽度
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

		//得到或设置视频的高度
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

		//得到或设置转换后的物理路径
        public string PhysicalPath
        {
            get
            {
                return physicalPath;
            }
            set
            {
                // Stored as given, with no check that the file exists.
                physicalPath = value;
            }
        }
	}
}
