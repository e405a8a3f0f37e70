using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Binary)]
internal sealed class DjvuSmmrChunk : DjvuChunk
{
    /// <summary>
    /// Compressed image.
    /// </summary>
    [Serialized]
    private ChunkReader mImage;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuSmmrChunk"/> class.
    /// </summary>
    [DefaultConstructor]
    private protected DjvuSmmrChunk()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuSmmrChunk"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="parentChunk">Parent chunk.</param>
    /// <param name="image">The image.</param>
    public DjvuSmmrChunk(ChunkReader reader, DjvuChunk parentChunk, DjvuImage image)
        : base(reader, parentChunk, image)
    {
    }

    #endregion

    #region Properties

    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Smmr;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    public ChunkReader GetOrCreateBlock()
    {
        if (mImage == null)
        {
            mImage = ReadImage();
        }

        return mImage;
    }

    #endregion

    #region ToString

    public override string ToString()
    {
        return string.Format("SMMR Image, Offset = {0}, DataLength = {1}",
            this.GetTypeName(), this.GetDataLength());
    }

    #endregion

    #region Functions

    /// <summary>
    /// Skips the chunk content.
    /// </summary>
    /// <param name="reader">The reader.</param>
    protected override void ParseContent(ChunkReader reader)
    {
        reader.SetPosition(reader.GetPosition() + GetFlags());
        GetChunkId();
    }

    private ChunkReader ReadImage()
    {
        return GetReader().ReadFrameData(GetDataLength() + 4L + 4L, GetFlags());
    }

    #endregion
}
