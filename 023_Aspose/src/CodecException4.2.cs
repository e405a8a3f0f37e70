/// <summary>
/// An ImageException subtype built from a message alone, which it passes to the base.
/// </summary>
internal sealed class CodecException4 : ImageException
{
	public CodecException4(string message) : base(message)
	{
	}
}
