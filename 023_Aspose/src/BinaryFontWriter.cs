/*
 * Writes a font record's fields to a stream in a fixed binary order through a BinaryWriter. When
 * the descriptor's ibn() flag is set, the c() value is left out and a mask block is appended after
 * all the other fields.
 */
using System.IO;

/// <summary>
/// Represents metafile record encoder.
/// </summary>
internal sealed class BinaryFontWriter : ValueSerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryFontWriter"/> class.
    /// </summary>
    public BinaryFontWriter()
    {
    }

    internal override bool WriteToStream(RecordBase4 record, Stream stream)
    {
        // The record must implement IFontDescriptor and derive from BaseHeader, or these casts
        // throw InvalidCastException.
        IFontDescriptor descriptor = (IFontDescriptor) record;
        BinaryWriter writer = new BinaryWriter(stream);
        // The field order is the binary layout, so reordering these writes changes the output
        // format.
        writer.Write(RasterOpTable.GetCode(((BaseHeader) descriptor).d()));
        writer.Write(descriptor.d());
        writer.Write(descriptor.v());
        writer.Write(descriptor.ijj());
        writer.Write(((BaseHeader) descriptor).v());

        if (!descriptor.ibn())
        {
            writer.Write(descriptor.c());
        }

        writer.Write(descriptor.t());
        writer.Write(descriptor.n());
        writer.Write(((BaseHeader) descriptor).c());
        writer.Write(((BaseHeader) descriptor).t());
        // The same flag that skipped c() above now adds the mask, so a record carries exactly one
        // of the two.
        if (descriptor.ibn())
        {
            new FontMaskWriter().LUFiFd(writer, descriptor.ibm());
        }

        return true;
    }
}
