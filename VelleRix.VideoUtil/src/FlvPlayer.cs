/*
 * Carries the settings for a Flash player: frame width and height, a control bar height, a SWF
 * height, picture and text lists each held as one string, and the player's virtual path. Every
 * property reads and writes its backing field directly. The only defaults are the zero and null
 * that new fields start with.
 */
namespace VelleRix.VideoUtil
{
    /// <summary>
    /// FLV播放器对象
    /// </summary>
    public class FlvPlayer
    {

        /// <summary>
        /// Width and height are plain ints with no range check, so zero or negative values are
        /// stored as given; any code laying out markup from them must check them itself.
        /// </summary>
        private int focusWidth;

        private int focusHeight;

        private int textHeight;

        private int swfHeight;

        /// <summary>
        /// Pics and Texts each hold a whole list in one string; this class neither splits them nor
        /// checks that their counts agree.
        /// </summary>
        private string pics;

        private string texts;

        private string playerVirtualPath;

        /// <summary>
        /// 得到或设置播放器的宽度
        /// </summary>
        public int FocusWidth
        {
            get
            {
                return focusWidth;
            }
            set
            {
                focusWidth = value;
            }
        }

        /// <summary>
        /// 得到或设置播放器的高度度
        /// </summary>
        public int FocusHeight
        {
            get
            {
                return focusHeight;
            }
            set
            {
                focusHeight = value;
            }
        }

        /// <summary>
        /// 得到或设置播放的控制按钮高度
        /// </summary>
        public int TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                textHeight = value;
            }
        }

        /// <summary>
        /// 得到或设置swfHeight
        /// </summary>
        public int SwfHeight
        {
            get
            {
                return swfHeight;
            }
            set
            {
                swfHeight = value;
            }
        }

        /// <summary>
        /// 得到或设置播放图片列表
        /// </summary>
        public string Pics
        {
            get
            {
                return pics;
            }
            set
            {
                pics = value;
            }
        }


        /// <summary>
        /// 得到或设置播放文字列表
        /// </summary>
        public string Texts
        {
            get
            {
                return texts;
            }
            set
            {
                texts = value;
            }
        }


        /// <summary>
        /// 得到或设置播放器虚拟路径
        /// </summary>
        public string PlayerVirtualPath
        {
            get
            {
                return playerVirtualPath;
            }
            set
            {
                playerVirtualPath = value;
            }
        }


    }
}
