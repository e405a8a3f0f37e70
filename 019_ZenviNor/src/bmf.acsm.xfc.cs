using System.IO;

/// <summary>
/// Stream Header Reader
/// </summary>
internal sealed class HeaderParser : HandlerBase
{
    #region Fields

    /// <summary>
    /// The source.
    /// </summary>
    private readonly Stream source;

    /// <summary>
    /// The header.
    /// </summary>
    private ObjectHeader header;

    /// <summary>
    /// The byte array.
    /// </summary>
    private byte[] byteArray;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HeaderParser"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="header">The header object.</param>
    public HeaderParser(Stream source, ObjectHeader header)
    {
        this.source = source;
        this.header = header;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Reads only header section data. 
    /// </summary>
    public override void ReadBody()
    {
        // The header is a fixed 128-byte block; the offsets read below are positions within it.
        this.byteArray = ByteConverter.ReadBytes(this.source, 128);

        this.header.GetOwner().bfga(this.byteArray[11]);
        // Byte 17 is passed to two different owner setters here and below.
        this.header.GetOwner().bffw(this.byteArray[17]);
        this.header.SetIndex(ByteConverter.ReadInt32At(this.byteArray, 13));
        this.header.GetOwner().bfgc(this.byteArray[17]);
        this.header.GetOwner().bfge(this.byteArray[18]);
        this.header.SetFlags(ByteConverter.ReadInt16At(this.byteArray, 19));
        // Code page selection depends on the flags read just above, so SetFlags must come first.
        this.header.GetOwner().bfgf().ddsj(CodePageMapper2.ToCodePage(this.header.GetFlags()));
        this.header.SetWidth(ByteConverter.ReadInt32At(this.byteArray, 24));
        this.header.SetHeight(ByteConverter.ReadInt32At(this.byteArray, 32));
        this.header.SetDepth(ByteConverter.ReadInt32At(this.byteArray, 36));
        // The protected section follows immediately in the stream, so it is read only after the
        // 128 header bytes.
        new ProtectedHeaderReader(this.source, this.header.GetContext(), this.header.GetOwner()).ReadBody();
    }

    #endregion
}
