/*
 * A mutable record of image header values: version, file size, offsets, lengths, flags, a label,
 * pixel size, a checksum, palette and extra bytes, encoder state entries and a counter set. Each
 * getter returns its field as stored and each setter overwrites it without validation. Keeping
 * related values consistent, such as the start and end offsets, is therefore up to the callers.
 * Count and RawCount are two names for the same field.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

#nullable enable

/// <summary>
/// Only scale starts at a value other than the default; every other field is zero or null until it
/// is set.
/// </summary>
internal sealed class ImageInfo
{
    private short version;

    /// <summary>
    /// Offsets and sizes are unsigned, so a negative number can only come in through an explicit
    /// cast and then reads as a large value.
    /// </summary>
    private uint fileSize;

    private uint offset;

    private uint length;

    private uint flags;

    private string label;

    private int width;

    private int height;

    private uint capacity;

    /// <summary>
    /// The byte array setters keep the caller's array, so later writes to that array change the
    /// header, palette or extra data seen here.
    /// </summary>
    private byte[] header;

    private uint checksum;

    /// <summary>
    /// Shared by GetCount/SetCount and GetRawCount/SetRawCount, so setting either pair changes what
    /// the other returns.
    /// </summary>
    private int rawCount;

    private uint baseOffset;

    private uint limit;

    private byte[] palette;

    private byte[] extra;

    private uint startOffset;

    private uint endOffset;

    private uint rowSize;

    private Jpeg2000EncoderState[] entries;

    private CounterSet2 info;

    /// <summary>
    /// Starts at 1 rather than 0, so an ImageInfo whose SetScale is never called still reports a
    /// scale of 1.
    /// </summary>
    private uint scale = 1;

    public ImageInfo()
    {
    }

    public short GetVersion()
    {
        return version;
    }

    public void SetVersion(short value)
    {
        version = value;
    }

    public uint GetFileSize()
    {
        return fileSize;
    }

    public void SetFileSize(uint value)
    {
        fileSize = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public byte[] GetHeader()
    {
        return header;
    }

    public void SetHeader(byte[] value)
    {
        header = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public int GetCount()
    {
        return GetRawCount();
    }

    public void SetCount(int value)
    {
        SetRawCount(value);
    }

    public byte[] GetPalette()
    {
        return palette;
    }

    
    public void SetPalette(byte[] value)
    {
        palette = value;
    }

    public byte[] GetExtra()
    {
        return extra;
    }

    
    public void SetExtra(byte[] value)
    {
        extra = value;
    }

    public uint GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(uint value)
    {
        startOffset = value;
    }

    public uint GetEndOffset()
    {
        return endOffset;
    }

    public void SetEndOffset(uint value)
    {
        endOffset = value;
    }

    public uint GetRowSize()
    {
        return rowSize;
    }

    public void SetRowSize(uint value)
    {
        rowSize = value;
    }

    
    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public Jpeg2000EncoderState[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(Jpeg2000EncoderState[] value)
    {
        entries = value;
    }

    public CounterSet2 GetInfo()
    {
        return info;
    }

    public void SetInfo(CounterSet2 value)
    {
        info = value;
    }

    public uint GetScale()
    {
        return scale;
    }

    public void SetScale(uint value)
    {
        scale = value;
    }

    public uint GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(uint value)
    {
        capacity = value;
    }

    public int GetRawCount()
    {
        return rawCount;
    }

    public void SetRawCount(int value)
    {
        rawCount = value;
    }

    public uint GetBaseOffset()
    {
        return baseOffset;
    }

    public void SetBaseOffset(uint value)
    {
        baseOffset = value;
    }

    public uint GetLimit()
    {
        return limit;
    }

    public void SetLimit(uint value)
    {
        limit = value;
    }
}
