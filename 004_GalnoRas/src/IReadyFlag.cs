/// <summary>
/// Reports a single ready flag.
/// </summary>
internal interface IReadyFlag
{
	bool IsReady();
}
