/// <summary>
/// Reads a record header from the shared reader: an Int16 kind, the name bits, then two Int32
/// values. The data end is the header's start position plus the first Int32. SeekToDataEnd jumps
/// there past any unread bytes, and GetRemainingLength measures from the current position to that
/// end. ReadHeader must run before the getters hold read values.
/// </summary>
internal sealed class RecordHeader
{
    private readonly BinaryDataReader _reader;
    private int _dirNameSize;
    private long _nextDirPosition;
    private int _streamSize;
    private EmfRecordType _storageType;
    private readonly BitReader2 _name = new BitReader2();

    public RecordHeader(BinaryDataReader reader)
    {
        _reader = reader;
    }

    public void ReadHeader()
    {
        var startPosition = _reader.BaseStream.Position;
        _storageType = (EmfRecordType)(_reader.ReadInt16());
        _name.LoadValue(_reader);
        _dirNameSize = _reader.ReadInt32();
        _streamSize = _reader.ReadInt32();
        _nextDirPosition = startPosition + _dirNameSize;
    }

    public void SeekToDataEnd()
    {
        _reader.BaseStream.Position = _nextDirPosition;
    }

    public BitReader2 GetExtensions() => _name;

    public int GetElementId() => _streamSize;

    public EmfRecordType GetRecordKind() => _storageType;

    public long GetDataEnd() => _nextDirPosition;

    public int GetDataLength() => _dirNameSize;

    public BinaryDataReader GetReader() => _reader;

    public int GetRemainingLength() => (int)(_nextDirPosition - _reader.BaseStream.Position);
}
