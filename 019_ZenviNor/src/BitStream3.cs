/// <summary>
/// Wraps inherited byte and flag helpers behind named methods and keeps a private cursor that the
/// byte and flag methods never move.
/// </summary>
internal sealed class BitStream3 : ShapeBase3
{
	private int cursor = 0;
	public byte ReadByte()
	{
		return ayyo();
	}
	public void WriteByte(byte value)
	{
		ayyq(value);
	}
	public bool ReadFlag()
	{
		return ayyn(15);
	}
	public void WriteFlag(bool value)
	{
		ayyp(15, value);
	}
	public int GetCursor()
	{
		return cursor;
	}
	/// <summary>
	/// Stores the value as given, with no range check.
	/// </summary>
	public void SetCursor(int value)
	{
		cursor = value;
	}
}
