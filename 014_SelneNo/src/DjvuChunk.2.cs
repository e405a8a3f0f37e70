using SelneNo;
using SelneNo.FileFormats.Djvu;
using Enums = SelneNo.FileFormats.Djvu.DataChunks.Enums;

/// <summary>
/// Base class of a DjVu data chunk
/// </summary>
[Configuration(FormatKind.Serializable)]
internal abstract class DjvuChunk : DisposableObject
{
    /// <summary>
    /// Chunk Length
    /// </summary>
    [Serialized]
    private int chunkLength;
    /// <summary>
    /// Chunk Id
    /// </summary>
    [Serialized]
    private string chunkID;

    /// <summary>
    /// The offset of the start of the chunk's data from the start of the opened file
    /// </summary>
    [Serialized]
    private long chunkDataOffset;

    /// <summary>
    /// The holders keep the image, the parent and the reader; each property getter tolerates a null
    /// holder, but GetParent, GetImage and GetReader call through the holder without that check.
    /// </summary>
    private ImageHolder<DjvuImage> selfImage;
    private ImageHolder<DjvuChunk> parent;
    private ImageHolder<ChunkReader> dataStreamContainer;

    /// <summary>
    /// Creates a chunk and reads it from the reader
    /// </summary>
    /// <param name="dataStreamContainer"></param>
    /// <param name="parent"></param>
    /// <param name="image"></param>
    protected DjvuChunk(ChunkReader dataStreamContainer, DjvuChunk parent, DjvuImage image)
    {
        // Holders are built before the null check, so a chunk made with no reader still has its
        // parent and image set, but it reads no id, length or offset.
        this.dataStreamContainer = new ImageHolder<ChunkReader>(dataStreamContainer);
        this.parent = new ImageHolder<DjvuChunk>(parent);
        this.selfImage = new ImageHolder<DjvuImage>(image);
        if (dataStreamContainer != null)
        {
            // The reader is taken to sit 4 bytes past the chunk start when the constructor runs,
            // so the recorded offset points back at those bytes; with the reader at position 100
            // the offset is 96.
            this.chunkDataOffset = dataStreamContainer.GetPosition() - 4;
            // The id and length must be read before ParseContent, because subclasses parse from
            // the position just after them.
            this.SetCommonProperties(dataStreamContainer);
            // ParseContent runs while the base constructor is still executing, so subclass fields
            // with initializers or set in the subclass constructor are not yet assigned when it
            // reads.
            this.ParseContent(dataStreamContainer);
        }
    }

    /// <summary>
    /// Empty constructor
    /// </summary>
    [DefaultConstructor]
    protected DjvuChunk()
    {
    }

    /// <summary>
    /// Init from stream
    /// </summary>
    /// <param name="dataStreamContainer"></param>
    protected abstract void ParseContent(ChunkReader dataStreamContainer);

    /// <summary>
    /// Chunk type
    /// </summary>
    /// <returns></returns>
    public abstract Enums.ChunkTypes GetChunkType();

    #region Properties

    /// <summary>
    /// self image
    /// </summary>
    [Serialized]
    private DjvuImage SelfImage
    {
        get { return this.selfImage != null ? this.selfImage.GetValue() : null; }
        set { this.selfImage = new ImageHolder<DjvuImage>(value); }
    }

    /// <summary>
    /// Chunk parent
    /// </summary>
    [Serialized]
    private DjvuChunk ParentChunk
    {
        get { return this.parent != null ? this.parent.GetValue() : null; }
        set { this.parent = new ImageHolder<DjvuChunk>(value); }
    }

    /// <summary>
    /// The data stream of the chunk
    /// </summary>
    [Serialized]
    private ChunkReader DataStreamContainer
    {
        get { return this.dataStreamContainer != null ? this.dataStreamContainer.GetValue() : null; }
        set { this.dataStreamContainer = new ImageHolder<ChunkReader>(value); }
    }

    /// <summary>
    /// Chunk Parent
    /// </summary>
    /// <returns></returns>
    public DjvuChunk GetParent()
    {
        return this.parent.GetValue();
    }

    /// <summary>
    /// Chunk Length
    /// </summary>
    /// <returns></returns>
    public int GetFlags()
    {
        // This returns the chunk length despite the method name; for form chunks it stays 0 unless
        // a subclass calls SetFlags.
        return this.chunkLength;
    }

    /// <summary>
    /// Chunk Length
    /// </summary>
    /// <param name="value"></param>
    protected void SetFlags(int value)
    {
        if (this.GetFlags() != value)
        {
            this.chunkLength = value;
        }
    }

    /// <summary>
    /// Chunk ID
    /// </summary>
    /// <returns></returns>
    public string GetChunkId()
    {
        return this.chunkID;
    }

    /// <summary>
    /// Chunk ID
    /// </summary>
    /// <param name="value"></param>
    private void SetChunkId(string value)
    {
        if (this.GetChunkId() != value)
        {
            this.chunkID = value;
        }
    }

    /// <summary>
    /// Chunk's Data Offset
    /// </summary>
    /// <returns></returns>
    public long GetDataLength()
    {
        // This returns the data offset recorded in the constructor, not a length, despite the
        // method name.
        return this.chunkDataOffset;
    }

    /// <summary>
    /// Chunk's Data Offset
    /// </summary>
    /// <param name="value"></param>
    protected void SetDataLength(long value)
    {
        if (this.GetDataLength() != value)
        {
            this.chunkDataOffset = value;
        }
    }

    /// <summary>
    /// Gets the type of this chunk
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public string GetTypeName()
    {
        // Enum names map to tag text by upper-casing and turning underscores into colons, so
        // Form_Djvu gives "FORM:DJVU".
        return this.GetChunkType().ToString().ToUpper().Replace('_', ':');
    }

    /// <summary>
    /// Gets a value determining whether this is a Form chunk
    /// </summary>
    /// <returns>The <see cref="bool"/></returns>
    public bool IsFormChunk()
    {
        // Form chunks carry no length field here; SetCommonProperties skips the length read only
        // for these four types.
        return this.GetChunkType() == Enums.ChunkTypes.Form_Djvu || this.GetChunkType() == Enums.ChunkTypes.Form_Djvi || this.GetChunkType() == Enums.ChunkTypes.Form_Thum || this.GetChunkType() == Enums.ChunkTypes.Form_Djvm;
    }

    /// <summary>
    /// The image of the chunk
    /// </summary>
    /// <returns>The <see cref="DjvuImage"/></returns>
    public DjvuImage GetImage()
    {
        return this.selfImage.GetValue();
    }

    /// <summary>
    /// Chunk data stream
    /// </summary>
    /// <returns></returns>
    protected ChunkReader GetReader()
    {
        return this.dataStreamContainer.GetValue();
    }

    #endregion
    #region Methods

    /// <summary>
    /// Parse a chunk.
    /// </summary>
    /// <param name="dataStreamContainer">The data stream.</param>
    /// <param name="image">The image.</param>
    /// <param name="parent">The parent.</param>
    /// <param name="key">The key.</param>
    /// <returns>A <see cref="DjvuChunk"/> instance.</returns>
    public static DjvuChunk CreateChunk(ChunkReader dataStreamContainer, DjvuImage image, DjvuChunk parent, Enums.ChunkTypes key)
    {
        DjvuChunk instance = null;

        // Each key maps to exactly one chunk class; the order of tests has no effect because the
        // keys are distinct.
        if (key == Enums.ChunkTypes.Form)
        {
            instance = new DjvuFormChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Form_Djvm)
        {
            instance = new DjvmFormChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Form_Djvu)
        {
            instance = new DjvuFormChunk2(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Form_Djvi)
        {
            instance = new DjviFormChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Form_Thum)
        {
            instance = new DjvuThumbnailChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Dirm)
        {
            instance = new DjvuDirectory(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Navm)
        {
            instance = new NavigationChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Anta)
        {
            instance = new AnnotationChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Antz)
        {
            instance = new AntzChunkReader(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Txta)
        {
            instance = new ChunkTextLayer(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Txtz)
        {
            instance = new DjvuTextChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Djbz)
        {
            instance = new DjbzChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Sjbz)
        {
            instance = new Jb2MaskChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.FG44)
        {
            instance = new Fg44Chunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.BG44)
        {
            instance = new BackgroundChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.TH44)
        {
            instance = new Th44Chunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.WMRM)
        {
            instance = new WmrmChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.FGbz)
        {
            instance = new BlockChunkReader(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Info)
        {
            instance = new InfoChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Incl)
        {
            instance = new InclChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.BGjp)
        {
            instance = new BackgroundJpegChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.FGjp)
        {
            instance = new ForegroundJpegChunk(dataStreamContainer, parent, image);
        }
        else if (key == Enums.ChunkTypes.Smmr)
        {
            instance = new SmmrChunk(dataStreamContainer, parent, image);
        }
        else
        {
            // Any key not listed above, including unknown tags, falls through to DjvuSmmrChunk, so
            // a new chunk type needs its own branch here.
            instance = new DjvuSmmrChunk(dataStreamContainer, parent, image);
        }

        return instance;
    }

    /// <summary>
    /// Returns this chunk's data stream
    /// </summary>
    /// <returns>The <see cref="ChunkReader"/></returns>
    public ChunkReader GetStream()
    {
        return this.GetReader();
    }

    /// <summary>
    /// The string representation of this instance
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string ToString()
    {
        return $"Chunk type {this.GetTypeName()}, Chunk offset {this.GetDataLength()}";
    }
    /// <summary>
    /// Sets the chunk ID and, for chunks other than form chunks, the chunk length
    /// </summary>
    private void SetCommonProperties(ChunkReader dataStreamContainer)
    {
        // GetChunkType is called before the length read, so it must not depend on fields that
        // ParseContent sets.
        this.SetChunkId(dataStreamContainer.ReadStringFromAlphabetBytes(4));
        if (!this.IsFormChunk())
        {
            // ReadInt32 here reads the 4-byte length directly after the id; its byte order is up
            // to ChunkReader.
            this.SetFlags(dataStreamContainer.ReadInt32());
        }
    }
    #endregion
}
