/*
 * Writes a header body: the value of d() as an unsigned 16-bit number, followed by nmd() only when
 * ixy() exceeds 4.
 */
using System.IO;

internal sealed class ImageHeaderWriter : HeaderWriterBase
{
    public ImageHeaderWriter()
    {
    }

    internal override bool WriteBody(StateBase header, Stream stream)
    {
        var colorHeader = (ColorHeader)header;
        var bytes = new BinaryWriter(stream);
        bytes.Write((ushort)colorHeader.d());
        if (colorHeader.ixy() > 4)
        {
            bytes.Write(colorHeader.nmd());
        }

        return true;
    }
}
