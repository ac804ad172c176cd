using System;

namespace VelleRix
{
	/// <summary>
	/// 组件命令
	/// </summary>
	[Serializable()]
	public enum ComponentCommands
	{
		/// <summary>
		/// 备份
		/// </summary>
		Backup,

		/// <summary>
		/// 导出
		/// </summary>
		Export,

		/// <summary>
		/// 导入
		/// </summary>
		Import,

		/// <summary>
		/// 安装
		/// </summary>
		Install,

		/// <summary>
		/// 优化
		/// </summary>
		Optimize,

		/// <summary>
		/// 版本检测
		/// </summary>
		Ping,

		/// <summary>
		/// 获取数据
		/// </summary>
		Query,

		/// <summary>
		/// 恢复
		/// </summary>
		Restore,

		/// <summary>
		/// 卸载
		/// </summary>
		Uninstall,

		/// <summary>
		/// 升级
		/// </summary>
		Update,

		/// <summary>
		/// 检查
		/// </summary>
		Validate,
	}
}
