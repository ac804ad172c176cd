namespace VelleRix.SM
{
	/// <summary>
	/// 组件接口
	/// </summary>
	public interface ISiteComponent
	{
		/// <summary>
		/// 组件转换数据
		/// </summary>
		ComponentData[] Data { get; }

		//任务配置
		/// <summary>
		/// 配置
		/// </summary>
		Configuration Config { get; set; }

		//组件命令
		/// <summary>
		/// 命令
		/// </summary>
		ComponentCommands Command { get; set; }

		/// <summary>
		/// 返回码
		/// </summary>
		int ReturnCode { get; }

		/// <summary>
		/// 返回信息
		/// </summary>
		string Message { get; }

		/// <summary>
		/// 执行
		/// </summary>
		void Execute ();
	}
}
