/// <summary>
/// Sealed class with no fields or methods beyond its default constructor.
/// </summary>
internal sealed class EmptyCodecStub
{
	public EmptyCodecStub()
	{
	}
}
