/// <summary>
/// Writes two values as 32-bit unsigned integers, then one more field, then the nested body through
/// JUY.
/// </summary>
internal sealed class StructWriter : RecordWriterBase2
{
	public StructWriter()
	{
	}

	internal override void Write(Record3 record, System.IO.BinaryWriter v)
	{
		gUe gUe = (gUe)(object)record;
		v.Write((uint)gUe.d());
		v.Write((uint)gUe.lqz());
		v.Write(gUe.lra());
		new JUY(gUe.d()).Write(gUe.lrb(), v);
	}
}
