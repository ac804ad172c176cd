/*
 * Describes one video file by name, physical path, virtual path and extension, as four plain
 * settable strings with no checks or links between them.
 */
namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 表示一次视频类
	/// </summary>
	public class Video
	{
        /// <summary>
        /// Nothing here keeps FileName, PhysicalPath and FileExtension in step.
        /// UploadHelper.GetFileName and GetExtension can derive the first and last from
        /// PhysicalPath: C:\v\a.avi gives a.avi and avi.
        /// </summary>
        private string fileName;
        private string physicalPath;
        /// <summary>
        /// UploadHelper.GetVirtualFileName splits on "/", and GetFileName splits physical paths on
        /// "\".
        /// </summary>
        private string virtualPath;
        private string fileExtension;

		//构造函数
        public Video()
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

		//得到或设置视频的物理路径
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

		//得到或设置视频的虚拟路径
        public string VirtualPath
        {
            get
            {
                return virtualPath;
            }
            set
            {
                virtualPath = value;
            }
        }

		//得到或设置文件扩展名
        public string FileExtension
        {
            get
            {
                return fileExtension;
            }
            set
            {
                fileExtension = value;
            }
        }

	}
}
