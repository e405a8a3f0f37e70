/// <summary>
/// Built from a source record through the base constructor, adding a settable unsigned 16-bit size.
/// </summary>
internal sealed class SizedRecord2 : RecordBase4
{
	private ushort size;
	internal SizedRecord2(RecordBase4 source) : base(source)
	{
	}
	internal ushort GetSize()
	{
		return size;
	}
	internal void SetSize(ushort value)
	{
		size = value;
	}
}
