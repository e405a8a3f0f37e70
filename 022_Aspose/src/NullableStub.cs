/// <summary>
/// Sealed IdTableBase subclass declaring only an empty public constructor.
/// </summary>
internal sealed class NullableStub : IdTableBase
{
	public NullableStub()
	{
	}
}
