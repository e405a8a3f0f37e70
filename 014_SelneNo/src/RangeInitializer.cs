/*
 * Reads a record found at an offset from a base position, and checks that code ranges start inside
 * a glyph count.
 */
using System.Collections.Generic;

internal abstract class RangeInitializer : BinaryRecord {
    internal void InitializeRange(long start, long offset, BinaryStreamReader charVisitor) {
        // A zero offset is rejected before anything is read.
        if (offset == 0)
            throw new ArgumentError(StringDecoder.DecodeString(312505515));

        // The sum is cast to uint, so it has to fit in 32 bits.
        this.TableOffset = (uint)(start + offset);
        this.Read(charVisitor);
    }

    internal static void ValidateOffsets(List<CodeRange> unicodeRanges, int glyphCount) {
        foreach ( var unicodeRange in unicodeRanges) { 
            // A start equal to glyphCount fails; for example, with 10 glyphs the highest allowed
            // start is 9.
            if (unicodeRange.GetRangeStart() > glyphCount - 1)
                throw new ArgumentError(StringDecoder.DecodeString(312507357));
        }
    }
}
