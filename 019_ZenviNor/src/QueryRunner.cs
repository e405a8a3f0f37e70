/// <summary>
/// Encodes either a handle entry or an integer key/value pair by wrapping the shared BitWriter5 in
/// a fresh PackedIntegerCodec2, then stores the writer's written bits in buffer and returns that
/// same writer, so successive Execute calls share one writer.
/// </summary>
internal sealed class QueryRunner
{
	private BitBuffer buffer;

	private int offset;

	protected BitWriter5 writer;

	public QueryRunner(BitBuffer buffer, int offset)
	{
		this.offset = offset;
		this.buffer = buffer;
		writer = new BitWriter5();
	}

	public QueryRunner(BitWriter5 writer)
	{
		// Here buffer stays null until the first write assigns it.
		this.writer = writer;
	}

	public BitWriter5 Execute(HandleEntry entry)
	{
		BitWriter5 result = WriteHandleEntry(entry);
		return result;
	}

	public BitWriter5 Execute(int key, int value)
	{
		BitWriter5 result = WriteIntegerEntry(key, value);
		return result;
	}

	private BitWriter5 WriteHandleEntry(HandleEntry entry)
	{
		PackedIntegerCodec2 codec = new PackedIntegerCodec2(writer);
		// The true flag goes to WriteEntry for handle entries only.
		codec.WriteEntry(entry, true);
		// This replaces any buffer given to the constructor.
		buffer = writer.GetWrittenBits();
		return writer;
	}

	private BitWriter5 WriteIntegerEntry(int key, int value)
	{
		PackedIntegerCodec2 codec = new PackedIntegerCodec2(writer);
		codec.WriteEntry(key, (long)value);
		buffer = writer.GetWrittenBits();
		return writer;
	}
}
