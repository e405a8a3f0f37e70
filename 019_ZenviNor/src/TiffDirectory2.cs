/*
 * A mutable holder for one TIFF directory's basic values: image size, bits per sample, compression
 * type, the offset, byte count and rows of a single strip, and an array of entries. Each get and
 * set pair stores or returns its field with no checking.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Tiff;

internal sealed class TiffDirectory2
{
    private int imageWidth;
    private int imageHeight;

    private int bitsPerSample;

    private int compressionType;
    private uint stripOffset;

    private uint stripByteCount;

    private uint rowsPerStrip;
    /// <summary>
    /// Starts as a three-slot array holding default values; SetEntries swaps in the given array
    /// itself rather than copying it.
    /// </summary>
    private HeaderInfo3[] entries = new HeaderInfo3[3];
    
    public int GetImageWidth() {
        return imageWidth;
    }

    public void SetImageWidth(int value) {
        imageWidth = value;
    }

    public int GetImageHeight() {
        return imageHeight;
    }

    public void SetImageHeight(int value) {
        imageHeight = value;
    }

    public int GetBitsPerSample() {
        return bitsPerSample;
    }

    public void SetBitsPerSample(int value) {
        bitsPerSample = value;
    }

    public int GetCompressionType() {
        return this.compressionType;
    }

    public void SetCompressionType(int value) {
        this.compressionType = value;
    }

    public uint GetStripOffset() {
        return this.stripOffset;
    }

    public void SetStripOffset(uint value) {
        this.stripOffset = value;
    }

    public uint GetStripByteCount() {
        return this.stripByteCount;
    }

    public void SetStripByteCount(uint value) {
        this.stripByteCount = value;
    }

    public uint GetRowsPerStrip() {
        return this.rowsPerStrip;
    }

    public void SetRowsPerStrip(uint value) {
        this.rowsPerStrip = value;
    }

    public HeaderInfo3[] GetEntries() {
        return this.entries;
    }

    public void SetEntries(HeaderInfo3[] value) {
        this.entries = value;
    }
}
