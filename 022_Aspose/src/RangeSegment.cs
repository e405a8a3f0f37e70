/*
 * SetRange rejects a zero packet, stores page plus packet as a uint in acnf and passes the reader
 * to isy. ValidateItems throws when any pair's First exceeds the given length minus one, so for a
 * length of 4 a First of 3 passes and 4 fails.
 */
using System.Collections.Generic;

internal abstract class RangeSegment : RecordBase
{
    internal RangeSegment()
        : base(0)
    {
    }

    internal void SetRange(long page, long packet, BigEndianReader2 iat)
    {
        if (packet == 0)
        {
            throw new DecodeException("Stripe data not found!");
        }

        acnf = (uint)(page + packet);
        isy(iat);
    }

    internal static void ValidateItems(List<UShortPair> ids, int tiffImageLittleEndianLength)
    {
        foreach (var id in ids)
        {
            if (id.First() > tiffImageLittleEndianLength - 1)
            {
                throw new DecodeException("Endianness do not match!");
            }
        }
    }
}
