/*
 * Read-only stream source that turns hex text into bytes: Decode reads digit pairs until end of
 * stream or '>' and returns the bytes in a new node. It is not seekable, Payload always throws,
 * and Encode does nothing.
 */
using System.IO;
using System.Text;
internal sealed class HexEncodedStreamReader : BinaryStreamSource
{
    internal HexEncodedStreamReader()
        : base(OutputMode.Text, null)
    {
    }

    internal override bool IsSeekable()
    {
        return false;
    }

    internal override Collection2 Payload()
    {
        throw new System.InvalidOperationException(StringTable.cgza(1246905654));
    }

    internal override ByteItem Decode(System.IO.Stream stream)
    {
        DocumentNode2 reader = new DocumentNode2(stream, null);

        // Rewinds to the start after the reader is created, so the input stream has to support
        // seeking.
        stream.Position = 0;
        StringBuilder digits = new StringBuilder(2);
        // Capacity is twice the input length; every output byte consumes at least one input
        // character, so the buffer never has to grow.
        MemoryStream output = new MemoryStream((int)stream.Length * 2);
        while (!reader.cdvq() && !reader.cdvo('>'))
        {
            digits.Length = 0;
            // A pair cut short by end of stream or '>' yields one digit, parsed alone ("A" gives
            // 10). Whitespace is skipped; any other non-hex character makes byte.Parse throw
            // FormatException.
            for (int i = 0; i <= 1; i++)
            {
                int ch = reader.cdvw();
                if (ch == -1 || ch == 62)
                {
                    break;
                }
                if (char.IsWhiteSpace((char)ch))
                {
                    i--;
                    continue;
                }
                digits.Append((char)ch);
            }
            string text = digits.ToString();
            if (text != string.Empty)
            {
                output.WriteByte(byte.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
        }
        return new DocumentNode2(output, null);
    }

    internal override void Encode(Collection2 items)
    {
    }
}
