/// <summary>
/// Writes a record as its type, its total size and its payload; the size is the payload length plus
/// 8, so a 12-byte payload gives 20.
/// </summary>
internal sealed class RecordWriter
{
	private readonly int size;

	private readonly RecordType type;

	private readonly byte[] data;

	internal RecordWriter(RecordType type, byte[] data)
	{
		this.type = type;
		this.data = data;
		size = 8 + this.data.Length;
	}

	internal void WriteTo(BinaryWriter2 writer)
	{
		writer.Write((uint)type);
		writer.Write((uint)GetSize());
		writer.Write(data);
	}

	internal int GetSize()
	{
		return size;
	}
}
