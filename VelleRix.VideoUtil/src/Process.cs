/*
 * Holds a path, an argument string and a returned value for an external run, as three plain
 * settable strings. Its name matches System.Diagnostics.Process, so code in this namespace that
 * means the system class, such as ProcessHelper, must spell out the full name.
 */
namespace VelleRix.VideoUtil
{
	/// <summary>
	/// 视频处理类的模型类
	/// </summary>
	public class Process
	{

        private string physicalPath;
        private string arguments;
        private string returnValue;

		//构造函数
        public Process()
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


		//得到或设置组件的参数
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


		//得到或设置组件的返回值
        public string ReturnValue
        {
            get
            {
                return returnValue;
            }
            set
            {
                returnValue = value;
            }
        }
	}
}
