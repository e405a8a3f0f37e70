using Newtonsoft.Json;

namespace Piper
{
    /// <summary>
    /// PDF请求种类
    /// </summary>
    public enum RequestCmd
    {
		/// <summary>
		/// 获取任务
		/// </summary>
		get_task, 
		/// <summary>
		/// 通知
		/// </summary>
		notify,
		/// <summary>
		/// 进度
		/// </summary>
		progress
    }
}
