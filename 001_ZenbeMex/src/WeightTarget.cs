/// <summary>
/// Reads an array of 16-bit values and writes them back in the same order through
/// RecordWriter5.dtej.
/// </summary>
internal sealed class WeightTarget : ByteSerializer2
{
	public WeightTarget()
	{ }

	public static WeightTarget Read(
		EndianBinaryReader reader,	long count)
	{
		WeightTarget result = new WeightTarget();
		// count is a byte length and each short takes two bytes, so count 10 gives 5 values and an
		// odd count drops the last byte.
		result.SetValues(new short[(int)count / 2]);
		for (int index = 0; index < result.GetValues().Length; index++)
			result.GetValues()[index] = reader.ReadInt16();
		return result;
	}

	internal override void WriteTo(RecordWriter5 writer)
	{
		for (int index = 0; index < this.GetValues().Length; index++)
			writer.dtej(this.GetValues()[index]);
	}

	short[] values;

	public short[] GetValues()
	{
		return values;
	}

	private void SetValues(short[] value)
	{
		values = value;
	}
}
