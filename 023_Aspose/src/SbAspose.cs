/*
 * Reads fixed-position fields out of raw byte buffers and measures how opaque image regions are.
 * HeaderInfo3 copies eight numbers from bytes 40 to 63 of its buffer. TableHeader checks a version
 * number, reads either a short or a long layout, and requires the buffer to end exactly where the
 * reads stop; its two link setters write back into the buffer at the same positions they were read
 * from. AlphaCoverageMeasure is fed regions one at a time and adds up per-pixel alpha, so
 * GetAverage gives the mean over every pixel seen since the last region at the origin.
 */
using System;
internal sealed class HeaderInfo3 : BitmapHeaderBase
{
    private int _imageType;
    private int _imageSubtype;
    private int _revision;
    private int _minorVersion;
    private int _offset;
    private int _size;
    private int _start;
    private int _length;
    internal HeaderInfo3(byte[] data) : base(data)
    {
        // Buffers shorter than 64 bytes skip every read and leave all eight fields at zero.
        // BitConverter reads in the machine's byte order, and the image type is read unsigned (0
        // to 65535) while the other 16-bit values are signed (-32768 to 32767).
        if (data.Length >= 64)
        {
            SetImageType(BitConverter.ToUInt16(data, 40));
            SetImageSubtype(BitConverter.ToInt16(data, 42));
            SetRevision(BitConverter.ToInt16(data, 44));
            SetMinorVersion(BitConverter.ToInt16(data, 46));
            SetOffset(BitConverter.ToInt32(data, 48));
            SetSize(BitConverter.ToInt32(data, 52));
            SetStart(BitConverter.ToInt32(data, 56));
            SetLength(BitConverter.ToInt32(data, 60));
        }
    }
    public int GetImageType()
    {
        return _imageType;
    }
    private void SetImageType(int value)
    {
        _imageType = value;
    }
    public int GetImageSubtype()
    {
        return _imageSubtype;
    }
    private void SetImageSubtype(int value)
    {
        _imageSubtype = value;
    }
    public int GetRevision()
    {
        return _revision;
    }
    private void SetRevision(int value)
    {
        _revision = value;
    }
    public int GetMinorVersion()
    {
        return _minorVersion;
    }
    private void SetMinorVersion(int value)
    {
        _minorVersion = value;
    }
    public int GetOffset()
    {
        return _offset;
    }
    private void SetOffset(int value)
    {
        _offset = value;
    }
    public int GetSize()
    {
        return _size;
    }
    private void SetSize(int value)
    {
        _size = value;
    }
    public int GetStart()
    {
        return _start;
    }
    private void SetStart(int value)
    {
        _start = value;
    }
    public int GetLength()
    {
        return _length;
    }
    private void SetLength(int value)
    {
        _length = value;
    }
}
internal sealed class TableHeader : TableBase
{
    public int version;
    public ushort flags;
    public ushort count;
    public ushort stride;
    public ushort offset;
    public ushort size;
    public ushort pitch;
    public ushort limit;
    public ushort tag;
    public ushort depth;
    public ushort extent;
    public ushort weight;
    public ushort extra;
    private ushort _firstLink;
    private ushort _secondLink;
    public TableHeader(byte[] data) : base(TableFormat.Maxp, data)
    {
        ByteCursor2 cursor = new ByteCursor2(data);
        version = cursor.ReadInt32();
        // Only versions 20480 (0x5000) and 65536 (0x10000) are accepted; any other value throws
        // before further bytes are read.
        if (version != 20480 && version != 65536)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405636296), version, 20480, 65536));
        }
        flags = cursor.ReadUInt16();
        // Version 20480 stops after the flags, so its thirteen other fields stay zero.
        if (version == 65536)
        {
            count = cursor.ReadUInt16();
            stride = cursor.ReadUInt16();
            offset = cursor.ReadUInt16();
            size = cursor.ReadUInt16();
            pitch = cursor.ReadUInt16();
            limit = cursor.ReadUInt16();
            tag = cursor.ReadUInt16();
            depth = cursor.ReadUInt16();
            extent = cursor.ReadUInt16();
            weight = cursor.ReadUInt16();
            _firstLink = cursor.ReadUInt16();
            _secondLink = cursor.ReadUInt16();
            extra = cursor.ReadUInt16();
        }
        // The layout must consume the whole buffer: 6 bytes for version 20480, and 4 + 2 + 13 × 2
        // = 32 bytes for version 65536. A longer or shorter buffer throws.
        if (data.Length != cursor.GetPosition())
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405635949));
        }
    }
    public ushort GetFirstLink()
    {
        return _firstLink;
    }
    /// <summary>
    /// Byte 26 is where _firstLink was read: 4 bytes of version plus eleven 2-byte fields before
    /// it, so the buffer and the field stay in step.
    /// </summary>
    public void SetFirstLink(ushort value)
    {
        WriteUInt16(26, value);
        _firstLink = value;
    }
    public ushort GetSecondLink()
    {
        return _secondLink;
    }
    /// <summary>
    /// Byte 28 directly follows the first link, matching the read order in the constructor.
    /// </summary>
    public void SetSecondLink(ushort value)
    {
        WriteUInt16(28, value);
        _secondLink = value;
    }
}
/// <summary>
/// Sums per-pixel coverage across regions and counts their pixels, so that the ratio is the mean
/// coverage.
/// </summary>
internal sealed class AlphaCoverageMeasure : CoverageBase
{
    private readonly ImageSource2 _task;
    private float _max;
    private long _size;
    public AlphaCoverageMeasure(ImageSource2 job)
    {
        _task = job;
    }
    /// <summary>
    /// Before any region is measured, both totals are zero and the float division yields NaN.
    /// </summary>
    public float GetAverage()
    {
        return _max / _size;
    }
    public void Measure(ImageRegion region)
    {
        float value = 0f;
        Color2 keyColor;
        CoverageStrategy strategy;
        // A new strategy is made on each call, so its sum covers only this region. When a color
        // key is set, pixels of exactly that ARGB value count as fully clear.
        if (_task.HasColorKey())
        {
            keyColor = _task.GetColorKey();
            strategy = new ColorKeyCoverage(keyColor.ToArgb());
        }
        else
        {
            strategy = new AlphaCoverage();
        }
        _task.ProcessRegion(region, strategy);
        value = (float)strategy.GetSum();
        // A region at the origin restarts the totals instead of adding to them, so a pass that
        // begins at the top-left corner discards figures from earlier passes.
        if (region.GetX() == 0 && region.GetY() == 0)
        {
            _max = value;
            // The product is taken in long so that large regions, such as 50000 × 50000, do not
            // overflow int.
            _size = (long)region.GetWidth() * (long)region.GetHeight();
            return;
        }
        _max += value;
        _size += (long)region.GetWidth() * (long)region.GetHeight();
    }
    private sealed class ColorKeyCoverage : CoverageStrategy
    {
        private readonly int _keyColor;
        public ColorKeyCoverage(int keyColor)
        {
            _keyColor = keyColor;
        }
        protected override double CountCoverage(int[] buf, int pos, int stride)
        {
            double offset = 0d;
            for (int count = pos + stride, j = pos; j < count; j++)
            {
                // The top byte of the ARGB value is the alpha. A pixel equal to the key adds 0
                // whatever its alpha; any other pixel adds alpha / 255.
                int a = _keyColor == buf[j] ? 0 : buf[j] >> 24 & 255;
                offset += a / 255d;
            }
            return offset;
        }
    }
    /// <summary>
    /// Accumulates coverage over every MapRegion call it receives. Subclasses decide only how one
    /// run of pixels is scored.
    /// </summary>
    private abstract class CoverageStrategy : IRegionMapper
    {
        private double _sum;
        protected abstract double CountCoverage(int[] buf, int pos, int stride);
        protected CoverageStrategy()
        {
        }
        public double GetSum()
        {
            return _sum;
        }
        private void SetSum(double value)
        {
            _sum = value;
        }
        public void MapRegion(ImageRegion region, int[] buf, Extent offsets, Extent shifts)
        {
            // Only the first width × height entries are scored, so spare buffer space past the
            // region is ignored. A shorter buffer caps the count at its length.
            SetSum(GetSum() + CountCoverage(buf, 0, Math.Min(buf.Length, region.GetWidth() * region.GetHeight())));
        }
    }
    private sealed class AlphaCoverage : CoverageStrategy
    {
        public AlphaCoverage()
        {
        }
        protected override double CountCoverage(int[] buf, int pos, int stride)
        {
            double offset = 0d;
            for (int count = pos + stride, j = pos; j < count; j++)
            {
                // For example, alpha 128 adds 128 / 255 ≈ 0.502, and a fully opaque pixel adds 1.
                int v = buf[j] >> 24 & 255;
                offset += v / 255d;
            }
            return offset;
        }
    }
}
