/// <summary>
/// Sealed ISerializer type declaring only an empty public constructor.
/// </summary>
internal sealed class TextLayerStub : ISerializer
{
	public TextLayerStub()
	{
	}
}
