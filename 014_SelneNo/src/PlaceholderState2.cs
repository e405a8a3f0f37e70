/// <summary>
/// Empty sealed class with no state and only a public parameterless constructor.
/// </summary>
internal sealed class PlaceholderState2
{
	public PlaceholderState2()
	{
	}
}
