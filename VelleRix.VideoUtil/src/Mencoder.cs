/*
 * Pairs an encoder executable path with an argument string. VideoHelper fills Arguments and hands
 * it to ProcessHelper.GetVideoPhysicalPathByMencoder, which takes the executable path from
 * configuration rather than from PhysicalPath. Marked [Serializable], like Ffmpeg.
 */
using System;

namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 用于转换FLV视频的Mencoder组件的模型类
	/// </summary>
	[Serializable()]
	public class Mencoder
	{
        private string physicalPath;
        private string arguments;

		//构造函数
        public Mencoder()
        {

        }

		//得到或设置mencoder程序的物体路径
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

		//得到或设置转换的参数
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
