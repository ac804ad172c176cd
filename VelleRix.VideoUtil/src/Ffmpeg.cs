/*
 * Holds an executable path and an argument string for capturing images from video, as a plain
 * settable pair with no checks. [Serializable] lets the runtime's serializers write instances,
 * with both fields included.
 */
using System;

namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 从视屏中捕捉图像的类的模型类
	/// </summary>
    [Serializable()]
	public class Ffmpeg
	{
        private string physicalPath;
        private string arguments;

        //构造函数
        public Ffmpeg()
        {

        }


		//得到或设置组件的物理路径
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

		//得到或设置从视屏中捕捉图像参数
        public string Arguments
        {
            get
            {
                return arguments;
            }
            set
            {
                arguments = value;
            }
        }
	}
}
