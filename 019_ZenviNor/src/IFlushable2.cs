/// <summary>
/// Contract with a single method, Close.
/// </summary>
internal interface IFlushable2
{
	void Close();
}
