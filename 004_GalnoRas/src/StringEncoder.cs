/*
 * Picks a shared string decoder from a tag and an id. Tag 0 always yields big-endian UTF-16, and
 * tag 1 with ids 0–3 or 25 yields code page 1252. Tag 3 yields UTF-16 for ids 0, 1 and 10, or a
 * raw decoder for id 3. Every other pair returns null.
 */
using System.Text;

internal abstract class StringEncoder
{
    public abstract string DecodeBytes(byte[] bytes);

    private static StringEncoder unicodeDecoder = new EncodingDecoder(Encoding.BigEndianUnicode);

    private static StringEncoder windows1252Decoder = new EncodingDecoder(Encoding.GetEncoding(1252));

    private static StringEncoder rawDecoder = new RawEncoding();

    public static StringEncoder SelectEncoding(int tag, int eid)
    {
        if (tag == 0)
        {
            return unicodeDecoder;
        }

        if (tag == 1 && (eid == 0 || eid == 1 || eid == 2 || eid == 3 || eid == 25))
        {
            return windows1252Decoder;
        }

        if (tag == 3)
        {
            switch (eid)
            {
                case 1:
                case 10:
                case 0:
                    return unicodeDecoder;
            };
        }

        // Reached for tag 3 only when the switch above did not match, so id 3 here selects the raw
        // decoder.
        if (tag == 3 && eid == 3)
        {
            return rawDecoder;
        }

        return null;
    }
}
