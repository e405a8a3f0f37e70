/*
 * Writes tag-length-value records in the ASN.1 BER layout: one tag byte, a definite length, then
 * the content. The constructor sets isTagged, so WriteTagged wraps each value in a
 * context-specific tag built from tagNumber, either explicitly around a nested record or
 * implicitly in place of the inner tag.
 */
using System.IO;

internal abstract class TaggedStreamWriter : StreamBackedWriter
{
    private bool isTagged;
    private bool isExplicit;
    private int tagNumber;

    protected TaggedStreamWriter(Stream output, int tagNumber, bool isExplicit) : base(output)
    {
        isTagged = true;
        this.isExplicit = isExplicit;
        this.tagNumber = tagNumber;
    }

    private static void WriteLength(Stream output, int length)
    {
        // Lengths up to 127 take one byte. Longer ones write 128 plus the byte count, then the
        // length bytes big-endian, so 300 gives 0x82 0x01 0x2C.
        if (length > 127)
        {
            int byteCount = 1;
            int remaining = length;
            while ((remaining >>= 8) != 0)
            {
                byteCount++;
            }

            output.WriteByte((byte)(byteCount | 128));
            for (int shift = (byteCount - 1) * 8; shift >= 0; shift -= 8)
            {
                output.WriteByte((byte)(length >> shift));
            }

            return;
        }

        output.WriteByte((byte)length);
    }

    internal static void WriteTaggedBytes(Stream output, int tag, byte[] bytes)
    {
        output.WriteByte((byte)tag);
        WriteLength(output, bytes.Length);
        output.Write(bytes, 0, bytes.Length);
    }

    internal void WriteTagged(int tag, byte[] bytes)
    {
        if (isTagged)
        {
            // With tagNumber 3, explicit mode nests the record under tag 163 (3|32|128). Implicit
            // mode writes 131, or 163 when the inner tag has bit 32 set.
            int outerTag = tagNumber | 128;
            if (isExplicit)
            {
                int constructedTag = tagNumber | 32 | 128;
                MemoryStream buffer = new MemoryStream();
                WriteTaggedBytes(buffer, tag, bytes);
                WriteTaggedBytes(this.ResolveStream(), constructedTag, buffer.ToArray());
                return;
            }
            else
            {
                if ((tag & 32) != 0)
                {
                    outerTag |= 32;
                }

                WriteTaggedBytes(this.ResolveStream(), outerTag, bytes);
                return;
            }
        }

        WriteTaggedBytes(this.ResolveStream(), tag, bytes);
    }

    internal static void WriteTaggedStream(Stream output, int tag, Stream source)
    {
        WriteTaggedBytes(output, tag, StreamUtility.ToByteArray(source));
    }
}
