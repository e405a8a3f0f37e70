/// <summary>
/// Holds 16-bit values read from a binary input and writes each one back through ByteWriter.aono as
/// an int. ReadShorts reads length / 2 values, with the cast done before the division, so a length
/// of 7 gives 3 values.
/// </summary>
internal sealed class ShortBuffer : BinaryElementBase
{
	private short[] values;

	public ShortBuffer()
	{
	}
	public static ShortBuffer ReadShorts(BinaryInput input, long length)
	{
		ShortBuffer buffer = new ShortBuffer();
		buffer.SetValues(new short[(int)length / 2]);
		for (int i = 0; i < buffer.GetValues().Length; i++)
		{
			buffer.GetValues()[i] = input.emre();
		}
		return buffer;
	}
	internal override void WriteTo(ByteWriter writer)
	{
		for (int i = 0; i < this.GetValues().Length; i++)
		{
			writer.aono((int)this.GetValues()[i]);
		}
	}
	public short[] GetValues() { return this.values; }
	private void SetValues(short[] values) { this.values = values; }
}
