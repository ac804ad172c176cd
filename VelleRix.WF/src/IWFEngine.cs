using System;
using VelleRix.WF;

namespace VelleRix.WF
{
    /// <summary>
    /// Engine contract. In WFEngine, CreateTask leaves the task Waiting with no steps, and the
    /// first MoveTo creates its first step. MarkStep and MoveTo may then advance the task
    /// automatically. Calls that load nodes need the process definitions already loaded, otherwise
    /// they throw WFException.
    /// </summary>
    public interface IWFEngine
    {
        #region 任务

        /// <summary>
        /// 按指定条件创建一个新的任务
        /// </summary>
        /// <param name="name">任务的名称</param>
        /// <param name="desc">任务的描述</param>
        /// <param name="processID">任务所使用的流程</param>
        /// <param name="accountID">任务发起的工号</param>
        /// <returns></returns>
        WFTask CreateTask(String name, String desc, String processID, String accountID);


        /// <summary>
        /// 获取激活状态的任务
        /// </summary>
        /// <param name="loadNodes">是否加载节点数据</param>
        /// <returns></returns>
        WFTask[] GetActiveTasks(bool loadNodes);

        /// <summary>
        /// 获取所有任务
        /// </summary>
        /// <param name="loadNodes">是否加载节点数据</param>
        /// <returns></returns>
        WFTask[] GetTasks(bool loadNodes);

        /// <summary>
        /// 获取指定的任务
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="loadNodes">是否加载节点数据</param>
        /// <returns></returns>
        WFTask GetTask(string taskID, bool loadNodes);


        #endregion 任务

        #region 工作流程

        /// <summary>
        /// 获取已定义的所有流程
        /// </summary>
        /// <returns>已定义的所有流程</returns>
        WFProcess[] GetAllProcesses();

        /// <summary>
        /// 获取指定的流程
        /// </summary>
        /// <param name="processID">流程标志</param>
        /// <returns>指定的流程</returns>
        WFProcess GetProcess(String processID);

        #endregion 工作流程

        #region 操作
        /// <summary>
        /// 标记当前工作流的指定的标记
        /// </summary>
        /// <param name="taskID">任务标志</param>
        /// <param name="markID">标记的标志</param>
        /// <param name="accountID">标记人</param>
        /// <param name="desc">标记描述</param>
        void MarkStep(string taskID, string markID, string accountID, string desc);

        /// <summary>
        /// 跳转到指定的任务节点（如果设定了强迫跳转位置，则下一个任务节点以强迫规定位置为准）
        /// </summary>
        /// <param name="taskID">跳转到的任务标志</param>
        /// <param name="nodeID">跳转到的节点标志</param>
        /// <param name="isCancel">确定跳转到的节点之后，指定是做取消任务，并直接结束。</param>
        void MoveTo(string taskID, string nodeID, bool isCancel);

        /// <summary>
        /// 刷新任务的状态
        /// </summary>
        /// <param name="taskID">任务标志</param>
        void UpdateTask(string taskID);

        /// <summary>
        /// 取消任务
        /// </summary>
        /// <param name="taskID">任务标志</param>
        void CancelTask(string taskID);

        /// <summary>
        /// 删除任务及其步骤和标记
        /// </summary>
        /// <param name="taskID">指定的任务标志</param>
        void DeleteTask(string taskID);


        #endregion 操作
    }
}
