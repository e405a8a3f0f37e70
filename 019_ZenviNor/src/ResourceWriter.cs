/*
 * Writes a PacketHeader2 field by field: operation code, version, left and top, sequence,
 * checksum, right and bottom, then returns true.
 */
using System.IO;

internal sealed class ResourceWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        var header = (PacketHeader2)record;
        var writer = new BinaryWriter(stream);
        writer.Write(RasterOpCodes.GetCode(header.GetOperation()));
        writer.Write(header.GetVersionMajor());
        writer.Write(header.GetVersionMinor());
        writer.Write(header.GetLeft());
        writer.Write(header.GetTop());
        // The 16-bit flags are written only when the checksum is not valid, so the field layout
        // depends on this check.
        if (!header.IsChecksumValid())
        {
            writer.Write(header.GetFlags16());
        }
        writer.Write(header.GetSequence());
        writer.Write(header.GetChecksum());
        writer.Write(header.GetRight());
        writer.Write(header.GetBottom());
        // The payload is written only when the checksum is valid.
        if (header.IsChecksumValid())
        {
            new ImageWriter2().WriteTo(writer, header.GetPayload());
        }
        return true;
    }
}
