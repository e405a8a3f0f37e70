namespace DorroNix.Entity
{
	/// <summary>
	/// 每页进度
	/// </summary>
	public delegate int ConvertProgress(int pageNo,int sourcePtr);
}
