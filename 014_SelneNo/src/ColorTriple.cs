/// <summary>
/// Plain data holder for three bytes and an unsigned 32-bit value, with no behavior.
/// </summary>
internal sealed class ColorTriple
{
	public byte FirstByte;

	public byte SecondByte;

	public byte ThirdByte;

	public uint Value;
}
