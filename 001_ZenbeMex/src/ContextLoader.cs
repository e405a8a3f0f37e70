/// <summary>
/// Runs NodeConverter on the task input and sets the converted value as the result.
/// </summary>
internal sealed class ContextLoader : TaskBase
{
	public ContextLoader()
	{
	}

	protected override void Run()
	{
		SetResult((IIndexedEntry)(object)NodeConverter.Convert(GetInput()));
	}
}
