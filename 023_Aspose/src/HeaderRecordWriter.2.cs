using System.IO;

/// <summary>
/// Writes bitmap info headers.
/// </summary>
internal sealed class HeaderRecordWriter : SerializerBase
{
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HeaderRecordWriter"/> class.
    /// </summary>
    public HeaderRecordWriter()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes a bitmap info header into the specified binary writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="record">The header to write.</param>
    internal override void WriteHeader(BinaryWriter writer, Record4 record)
    {
        BitmapInfoHeader2 header = (BitmapInfoHeader2)(object)record;
        // The field order and widths set the binary layout of the header, so they must not be
        // reordered.
        writer.Write(((BitmapHeaderBase2)header).GetSize());
        writer.Write(header.GetWidth());
        writer.Write(header.GetHeight());
        writer.Write(header.GetPlanes());
        // The bit count and compression are written with fixed widths of 2 and 4 bytes, whatever
        // their declared types.
        writer.Write((ushort)header.GetBitCount());
        writer.Write((uint)header.GetCompression());
        writer.Write(header.GetImageSize());
        writer.Write(header.GetXPixelsPerMeter());
        writer.Write(header.GetYPixelsPerMeter());
        writer.Write(header.GetColorsUsed());
        writer.Write(header.GetColorsImportant());
    }
    #endregion
}
