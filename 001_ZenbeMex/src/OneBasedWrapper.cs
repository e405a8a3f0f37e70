/// <summary>
/// Passes the buffer to the fpg base together with the fixed value 1.
/// </summary>
internal sealed class OneBasedWrapper : fpg
{
	public OneBasedWrapper(ByteBuffer3 buffer) : base(1, buffer)
	{
	}
}
