/// <summary>
/// Exposes the base style bits as a BlendMode4 and the base flag byte as a level.
/// </summary>
internal sealed class ModeHolder : StyledFlagsBase
{
	public BlendMode4 GetMode()
	{
		return (BlendMode4)GetStyleBits();
	}

	public void SetMode(BlendMode4 value)
	{
		SetStyleBits((byte)value);
	}

	public byte GetLevel()
	{
		return GetFlagByte();
	}

	public void SetLevel(byte value)
	{
		SetFlagByte(value);
	}
}
