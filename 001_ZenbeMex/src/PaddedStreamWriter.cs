/*
 * Writes bytes into an in-memory main stream and records stream positions in an OffsetTable. A
 * second memory stream can be wrapped and handed to the table. Checkpoint, WritePadded,
 * RecordPosition and RecordEndPosition each pass the main stream's position to ebkd().djhr.
 * WritePadded records first, so its entry marks where the value starts.
 */
using System.IO;

internal sealed class PaddedStreamWriter
{
    #region Constructors

    public PaddedStreamWriter(bool needPadding)
    {
        m_needPadding = needPadding;
        m_dataStream = new MemoryStream();
        m_writer = new BinaryWriter2(GetMainStream());
        m_record = new OffsetTable();
        m_recordDataStream = new MemoryStream();
    }

    #endregion Constructors

    #region Public Methods

    public void Checkpoint()
    {
        RecordPosition();
    }

    public void WritePadded(byte[] value)
    {
        RecordPosition();
        GetMainStream().Write(value, 0, value.Length);
        // With padding on, an odd stream length gets one zero byte. For example, 3 bytes written
        // into an empty stream leave a length of 4.
        if (m_needPadding && GetMainStream().Length % 2 == 1)
            GetMainStream().WriteByte(0);
    }

    public void RecordPosition()
    {
        GetMetadata().ebkd().djhr((int)GetMainStream().Position);
    }

    public void RecordEndPosition()
    {
        GetMetadata().ebkd().djhr((int)GetMainStream().Position);
    }

    public void AttachBuffer()
    {
        // Each call wraps the aux stream in a new BinaryWriter2 and passes it to aqgh.
        BinaryWriter2 stream = new BinaryWriter2(GetAuxStream());
        GetMetadata().aqgh(stream);
    }

    #endregion Public Methods

    #region Fields

    private readonly MemoryStream m_dataStream;

    private readonly BinaryWriter2 m_writer;

    private readonly OffsetTable m_record;
    private readonly MemoryStream m_recordDataStream;
    private readonly bool m_needPadding;

    #endregion Fields

    #region Properties

    public MemoryStream GetMainStream()
    {
        return m_dataStream;
    }

    public BinaryWriter2 GetPrimaryBlock()
    {
        return m_writer;
    }

    public OffsetTable GetMetadata()
    {
        return m_record;
    }

    public MemoryStream GetAuxStream()
    {
        return m_recordDataStream;
    }

    #endregion Properties
}
