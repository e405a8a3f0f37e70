/// <summary>
/// Sealed subclass of kz that adds only an empty public constructor.
/// </summary>
internal sealed class ExtendedStub : kz
{
	public ExtendedStub()
	{
	}
}
