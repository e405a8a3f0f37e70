/// <summary>
/// Exposes one parameterless Refresh operation.
/// </summary>
internal interface IRefreshable
{
	void Refresh();
}
