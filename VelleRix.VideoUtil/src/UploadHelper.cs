/*
 * Splits path strings by plain string search, returning the text after the last backslash, the
 * last slash or the last dot.
 */
using System;
using System.Web;

namespace VelleRix.VideoUtil
{
    /// <summary>
    /// 上传帮助类
    /// </summary>
    public class UploadHelper
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public UploadHelper()
        {

        }

        #endregion

        #region 获得文件名

        /// <summary>
        /// 获得文件名
        /// </summary>
        /// <param name="fileName">文件全名称</param>
        /// <returns></returns>
        public static string GetFileName(string fileName)
        {
            // When no backslash is found, LastIndexOf gives -1, so the +1 makes the start 0 and
            // the whole string comes back; C:\v\a.avi gives a.avi. A null argument throws.
            int separator = fileName.LastIndexOf("\\") + 1;
            return fileName.Substring(separator);
        }

        /// <summary>
        /// 从虚拟路径中得到文件的名称
        /// </summary>
        /// <param name="fileName">虚拟全名称</param>
        /// <returns></returns>
        public static string GetVirtualFileName(string fileName)
        {
            int separator = fileName.LastIndexOf("/") + 1;
            return fileName.Substring(separator);
        }

        #endregion

        #region 获得扩展名

        /// <summary>
        /// 获得文件扩展名
        /// </summary>
        /// <param name="fileName">文件全名称</param>
        /// <returns></returns>
        public static string GetExtension(string fileName)
        {
            // The search covers the whole string, so "a.b.avi" gives "avi" and a name with no dot
            // comes back whole.
            int separator = fileName.LastIndexOf(".") + 1;
            return fileName.Substring(separator);
        }

        #endregion


    }
}
