/// <summary>
/// Exposes the inherited style bits as a BlendMode4 and the inherited flag byte as a raw byte.
/// </summary>
internal sealed class ByteCodec2 : StyledFlagsBase
{
	public BlendMode4 ReadBlendMode()
	{
		return (BlendMode4)GetStyleBits();
	}

	public void WriteBlendMode(BlendMode4 mode)
	{
		SetStyleBits((byte)mode);
	}

	public byte ReadRawByte()
	{
		return GetFlagByte();
	}

	public void WriteRawByte(byte value)
	{
		SetFlagByte(value);
	}
}
