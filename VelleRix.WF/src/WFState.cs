using System;

namespace VelleRix.WF
{
    /// <summary>
    /// The numeric values are stored as Int32 in State columns, so existing members must keep their
    /// numbers.
    /// </summary>
    [Serializable]
    public enum WFState
    {
        /// <summary>
        /// 准备状态，处于这个状态的节点正在等待执行
        /// </summary>
        Ready = 0,
        /// <summary>
        /// 等待状态，系统检查到节点的个数为多个，需要用户手动处理
        /// </summary>
        Waiting = 1,
        /// <summary>
        /// 已经完成状态，流程已经完成
        /// </summary>
        Finished = 2,
        /// <summary>
        /// 节点由于业务要求而被跳过
        /// </summary>
        Skiped = 3,
        /// <summary>
        /// 流程已经被取消
        /// </summary>
        Canceled = 4
    }
}
