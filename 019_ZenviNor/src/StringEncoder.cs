/*
 * Writes a text token as node data followed by a one-byte length and its ASCII bytes; a null
 * stream or an element that is not a text token yields false.
 */
using System.IO;
using System.Text;

internal sealed class StringEncoder : BinaryWriterBase2
{
    public override bool Read(Stream stream, StyledElement element)
    {
        TextToken2 oep_sample_object;
        if (stream == null || (oep_sample_object = element as TextToken2) == null)
            return false;

        if (!WriteNode(stream, element))
            return false;

        if (string.IsNullOrEmpty(oep_sample_object.GetText()))
            return WriteByte(stream, 0);

        byte[] xiq_line = Encoding.ASCII.GetBytes(oep_sample_object.GetText());
        // Text over 255 bytes cannot fit the length byte, so it is written as length 0 with no
        // text.
        if (xiq_line.Length > 255)
            return WriteByte(stream, 0);

        return WriteByte(stream, (byte)xiq_line.Length) && WriteBytes(stream, xiq_line);
    }
}
