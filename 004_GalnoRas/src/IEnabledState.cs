/// <summary>
/// Reports through a single boolean query whether something is enabled.
/// </summary>
internal interface IEnabledState
{
	bool IsEnabled();
}
