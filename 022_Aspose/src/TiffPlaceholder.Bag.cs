/// <summary>
/// An empty class with only a parameterless constructor and no body.
/// </summary>
internal sealed class TiffPlaceholder
{
	public TiffPlaceholder()
	{
	}
}
