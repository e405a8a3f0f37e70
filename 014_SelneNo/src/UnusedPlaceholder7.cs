/// <summary>
/// Declares an empty sealed class with only a parameterless constructor.
/// </summary>
[Label]
internal sealed class UnusedPlaceholder7
{
	public UnusedPlaceholder7()
	{
	}
}
