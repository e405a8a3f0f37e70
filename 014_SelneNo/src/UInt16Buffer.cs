/// <summary>
/// Views a byte buffer as 16-bit values stored low byte first: element i uses bytes 2i and 2i+1,
/// and the getter combines them as low | high &lt;&lt; 8, so index 3 reads bytes 6 and 7.
/// </summary>
internal sealed class UInt16Buffer : ByteBuffer3
{
	public override int this[int index]
	{
		get
		{
			int num = index * 2;
			return base[num] | (base[num + 1] << 8);
		}
		set
		{
			int num = index * 2;
			base[num] = value;
			base[num + 1] = value >> 8;
		}
	}

	public UInt16Buffer(int count)
		: base(count)
	{
	}
}
