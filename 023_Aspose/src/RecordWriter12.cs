/// <summary>
/// Writes a HeaderContext record as GetContext() cast to ushort, followed by GetMode(); the writer
/// is not disposed, so the stream stays open, and the method always returns true.
/// </summary>
internal sealed class RecordWriter12 : ValueSerializer
{
	public RecordWriter12() : base()
	{
	}

	internal override bool WriteRecord(RecordBase4 record, System.IO.Stream stream)
	{
		HeaderContext context = (HeaderContext)record;
		System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(stream);
		binaryWriter.Write((ushort)context.GetContext());
		binaryWriter.Write(context.GetMode());
		return true;
	}
}
