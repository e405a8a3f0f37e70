/// <summary>
/// Reads a record header (32-bit opcode, unsigned 32-bit size measured from the header's start) so
/// SeekToEnd can jump past the record; call ReadHeader first.
/// </summary>
internal sealed class BlockHeader2
{
	private readonly BinaryDataReader _reader;
	private RecordOpCode _kind;
	private long _size;
	private long _end;

	public BlockHeader2(BinaryDataReader reader)
	{
		_reader = reader;
	}

	public void ReadHeader()
	{
		long position = _reader.BaseStream.Position;
		_kind = (RecordOpCode)_reader.ReadInt32();
		_size = _reader.ReadUInt32();
		_end = position + _size;
	}

	public void SeekToEnd()
	{
		_reader.BaseStream.Position = _end;
	}

	public RecordOpCode GetKind() => _kind;

	public long GetSize() => _size;
}
