/// <summary>
/// Struct. By default Kind, Flags, X and Y are all 0.
/// </summary>
internal struct BoundsRecord2
{
	public byte Kind;

	public byte Flags;

	public int X;

	public int Y;
}
