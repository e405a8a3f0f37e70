/// <summary>
/// Holds the fixed header fields of a lazily handled block and moves them between a reader, a
/// writer and another instance. OnSave reads, from the block's offset, a 4-byte encoded table, ten
/// 16-bit fields, four 16-bit values it discards, a checksum and a 16-bit tag, 36 bytes in all,
/// before the base class continues. When the block is direct, ReadData writes the same fields in
/// the same order, with zeros where the discarded values were; otherwise it leaves the output to
/// the base class. OnLoadFrom copies every field from another block of this type.
/// </summary>
internal sealed class ImageGeometry : LazyBlock
{
    private short _version;

    private short _flags;

    private short _mode;

    private short _depth;

    private short _planes;

    private short _compression;

    private short _count;

    private short _width;

    private short _height;

    private short _precision;

    private short _checksum2;

    private ushort _tag;

    private ScaleValue _table = new ScaleValue();

    internal ImageGeometry(ProcessingContext image, FontFile loadOptions)
        : base(image, loadOptions)
    {
    }

    internal ImageGeometry(CodestreamSource pngImage, uint width, uint height, uint offset) : base(pngImage, width, height, offset)
    {
    }

    public static string GetName()
    {
        return StringTable.DecodeString(2109475015);
    }

    public ScaleValue GetTable()
    {
        return this._table;
    }

    public short GetVersion()
    {
        return this._version;
    }

    public short GetFlags()
    {
        return this._flags;
    }

    public short GetMode()
    {
        return this._mode;
    }

    public short GetDepth()
    {
        return this._depth;
    }

    public short GetPlanes()
    {
        return this._planes;
    }

    public short GetCompression()
    {
        return this._compression;
    }

    public short GetCount()
    {
        return this._count;
    }

    public short GetWidth()
    {
        return this._width;
    }

    public short GetHeight()
    {
        return this._height;
    }

    public short GetPrecision()
    {
        return this._precision;
    }

    public short GetChecksum2()
    {
        return this._checksum2;
    }

    public ushort GetTag()
    {
        return this._tag;
    }

    /// <summary>  
    /// Loads resource data from the specified buffer.  
    /// </summary>  
    /// <param name="buffer">The buffer to load resource data from.</param>  
    internal override void OnSave(BigEndianReader2 buffer)
    {
        // Reading starts at the block's own offset, whatever the buffer position was before.
        buffer.SetPosition((long)GetOffset());
        // The first 4 bytes go to the table in encoded form, and ReadData writes them back through
        // GetEncodedBytes.
        this._table.LoadEncodedBytes(buffer.ReadBytes(4));

        this._version = buffer.ReadInt16();
        this._flags = buffer.ReadInt16();
        this._mode = buffer.ReadInt16();
        this._depth = buffer.ReadInt16();
        this._planes = buffer.ReadInt16();
        this._compression = buffer.ReadInt16();
        this._count = buffer.ReadInt16();
        this._width = buffer.ReadInt16();
        this._height = buffer.ReadInt16();
        this._precision = buffer.ReadInt16();
        // These four values are read only to move past them; ReadData writes zeros in their place,
        // so their contents do not survive a round trip.
        buffer.ReadInt16();
        buffer.ReadInt16();
        buffer.ReadInt16();
        buffer.ReadInt16();
        this._checksum2 = buffer.ReadInt16();
        // The tag is the only field read as unsigned.
        this._tag = buffer.ReadUInt16Raw();

        // Base processing runs only after all fields have been read.
        base.OnSave(buffer);
    }

    internal override void ReadData(out byte[] data, out uint stride, out uint offset)
    {
        // The field order here must match OnSave, or a block written out and read back gets its
        // fields shifted.
        if (IsDirect())
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                using (BigEndianWriter memBuf = new BigEndianWriter(memoryStream, true))
                {
                    memBuf.yhe(this._table.GetEncodedBytes());
                    memBuf.yhe(this._version);
                    memBuf.yhe(this._flags);
                    memBuf.yhe(this._mode);
                    memBuf.yhe(this._depth);
                    memBuf.yhe(this._planes);
                    memBuf.yhe(this._compression);
                    memBuf.yhe(this._count);
                    memBuf.yhe(this._width);
                    memBuf.yhe(this._height);
                    memBuf.yhe(this._precision);
                    memBuf.yhe((short)0);
                    memBuf.yhe((short)0);
                    memBuf.yhe((short)0);
                    memBuf.yhe((short)0);
                    memBuf.yhe(this._checksum2);
                    memBuf.yhe(this._tag);
                    PadAndFinish(memBuf, memoryStream, out data, out stride, out offset);
                }
            }
        }
        else
        {
            base.ReadData(out data, out stride, out offset);
        }
    }

    internal override void OnLoadFrom(LazyBlock ichunk)
    {
        // A null source leaves every field as it was.
        if (ichunk == null)
        {
            return;
        }

        ImageGeometry chunk = ichunk as ImageGeometry;
        if (chunk == null)
        {
            // A source block of any other type is rejected with RenderException2.
            throw new RenderException2(StringTable.DecodeString(2109591973));
        }

        this._table = chunk._table;
        this._version = chunk._version;
        this._flags = chunk._flags;
        this._mode = chunk._mode;
        this._depth = chunk._depth;
        this._planes = chunk._planes;
        this._compression = chunk._compression;
        this._count = chunk._count;
        this._width = chunk._width;
        this._height = chunk._height;
        this._precision = chunk._precision;
        this._checksum2 = chunk._checksum2;
        this._tag = chunk._tag;
    }
}
