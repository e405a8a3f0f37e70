/*
 * Multiplies a point by a scalar using a precomputed table. The scalar's bits are laid out as
 * width rows of spacing columns, each column's bits form an index into lookup, and each looked-up
 * entry is folded into result with kyn before kyl applies the reference's shape format.
 */
using System;
internal sealed class BchEncoder : BinaryOperationBase
{
    protected override IPoint EncodeBlock(IPoint point, BigNumber2 scalar)
    {
        FieldContext field = point.brqt();
        int size = ParsingHelpers.GetNextIndex(field);
        if (scalar.anwa() > size)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188357329));
        }
        ElementReference reference = ParsingHelpers.ResolveDateNode(point);
        Buffers lookup = reference.GetLinkTarget();
        int width = reference.GetIndex();
        // Ceiling division: size 256 and width 5 give spacing 52 and fullSize 260, so column 0
        // reads bits 259, 207, 155, 103 and 51.
        int spacing = (size + width - 1) / width;
        IPoint result = field.ltx();
        int fullSize = spacing * width;
        uint[] bits = ShiftOps.ypr(fullSize, scalar);
        int top = fullSize - 1;
        for (int i = 0; i < spacing; i++)
        {
            uint index = 0u;
            for (int j = top - i; j >= 0; j -= spacing)
            {
                // The shifted word still carries higher bits. Xoring bit >> 1 before the shift
                // makes them cancel after the second xor, so only bit j is appended to index and
                // no mask is needed.
                uint bit = bits[j >> 5] >> (j & 31);
                index ^= bit >> 1;
                index <<= 1;
                index ^= bit;
            }
            IPoint addend = lookup.lui((int)index);
            result = result.kyn(addend);
        }
        return result.kyl(reference.GetShapeFormat());
    }
}
