/// <summary>
/// Keeps an int and two 4-bit fields in step: bits 4–7 hold the alignment and bits 0–3 the kind, so
/// SetPacked(0x35) gives alignment 3 and kind 5. SetKind and SetAlignment each rewrite their own
/// nibble, keep the other, and clear any bits above 7.
/// </summary>
internal sealed class PackedFlags41 : FlagsBase
{
	private int packed;

	private ColorType2 alignment;

	private CompressionKind2 kind;

	public int GetPacked()
	{
		return packed;
	}

	public void SetPacked(int value)
	{
		packed = value;
		alignment = (ColorType2)((value >> 4) & 0xF);
		kind = (CompressionKind2)(value & 0xF);
	}

	public CompressionKind2 GetKind()
	{
		return kind;
	}

	public void SetKind(CompressionKind2 value)
	{
		kind = value;
		packed &= 240;
		packed |= (byte)value;
	}

	public ColorType2 GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(ColorType2 value)
	{
		alignment = value;
		packed &= 15;
		packed |= (byte)((int)value << 4);
	}
}
