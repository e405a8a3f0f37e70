/*
 * Replaces the caller's header, through ref, with a TextRenderingHintRecord built from it, and
 * reports success.
 */
using BinaryWriter = System.IO.BinaryWriter;
using Stream = System.IO.Stream;

internal sealed class ZvToZadConverter : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        TextRenderingHintRecord record;

        record = new TextRenderingHintRecord(header);
        header = record;
        return true;
    }
}
