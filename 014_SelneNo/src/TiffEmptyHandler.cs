/// <summary>
/// A type with no state; it has only a parameterless constructor.
/// </summary>
internal sealed class TiffEmptyHandler
{
	public TiffEmptyHandler()
	{
	}
}
