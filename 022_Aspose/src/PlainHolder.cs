/// <summary>
/// Holds nothing; the class has only an empty parameterless constructor.
/// </summary>
internal sealed class PlainHolder
{
	public PlainHolder()
	{
	}
}
