namespace VelleRix.WF
{
    /// <summary>
    /// 任务处理器，负责控制任务的数据展现及处理，此接口由具体环境来实现。
    /// </summary>
    public interface ITaskHandler
    {
        /// <summary>
        /// 加载任务数据对象
        /// </summary>
        /// <param name="taskID">任务标志</param>
        void LoadTask(string taskID);

        /// <summary>
        /// 保存任务数据对象
        /// </summary>
        /// <param name="taskID">任务标志</param>
        void SaveTask(string taskID);
    }
}
