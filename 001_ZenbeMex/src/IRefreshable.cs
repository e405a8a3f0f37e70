/// <summary>
/// Single parameterless Refresh method with no result.
/// </summary>
internal interface IRefreshable
{
	void Refresh();
}
