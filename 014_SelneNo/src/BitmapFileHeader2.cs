/*
 * Holds the five fields of a bitmap file header and writes them out in one fixed order, either
 * through a BinaryWriter or into a byte array at a running offset. The constructor fills in the
 * signature, and callers set the size, reserved values and data offset before calling either
 * WriteTo.
 */
using System.IO;

/// <summary>
/// Represents a bitmap file header.
/// </summary>
internal sealed class BitmapFileHeader2
{
    /// <summary>
    /// The signature.
    /// </summary>
    private short signature;

    /// <summary>
    /// The file size.
    /// </summary>
    private int fileSize;

    /// <summary>
    /// The first reserved value.
    /// </summary>
    private short reserved1;

    /// <summary>
    /// The second reserved value.
    /// </summary>
    private short reserved2;

    /// <summary>
    /// The offset of the pixel data.
    /// </summary>
    private int dataOffset;

    public BitmapFileHeader2()
    {
        // The signature is preset so callers never have to set it. The other four fields stay zero
        // until their setters run.
        this.SetSignature(19778);
    }

    public short GetSignature()
    {
        return this.signature;
    }

    public void SetSignature(short obj)
    {
        this.signature = obj;
    }

    public int GetFileSize()
    {
        return this.fileSize;
    }

    public void SetFileSize(int obj)
    {
        this.fileSize = obj;
    }

    public short GetReserved1()
    {
        return this.reserved1;
    }

    public void SetReserved1(short obj)
    {
        this.reserved1 = obj;
    }

    public short GetReserved2()
    {
        return this.reserved2;
    }

    public void SetReserved2(short obj)
    {
        this.reserved2 = obj;
    }

    public int GetDataOffset()
    {
        return this.dataOffset;
    }

    public void SetDataOffset(int obj)
    {
        this.dataOffset = obj;
    }

    internal void WriteTo(BinaryWriter writer)
    {
        // BinaryWriter writes a short as 2 bytes and an int as 4 bytes, little-endian, so this
        // sequence gives 14 bytes. The field order must match the array overload below.
        writer.Write(this.GetSignature());
        writer.Write(this.GetFileSize());
        writer.Write(this.GetReserved1());
        writer.Write(this.GetReserved2());
        writer.Write(this.GetDataOffset());
    }

    internal void WriteTo(byte[] array, ref int num)
    {
        // num is passed by ref and each helper moves it forward, so the caller's offset ends just
        // past the header and the next write continues from there.
        BmpFormat.WriteInt16(array, ref num, this.GetSignature());
        BmpFormat.WriteInt32(array, ref num, this.GetFileSize());
        BmpFormat.WriteInt16(array, ref num, this.GetReserved1());
        BmpFormat.WriteInt16(array, ref num, this.GetReserved2());
        BmpFormat.WriteInt32(array, ref num, this.GetDataOffset());
    }
}
