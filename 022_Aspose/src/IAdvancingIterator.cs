/*
 * Extends IIterator with TryAdvance overloads over a GlyphRun; the second takes the position by
 * reference and adds an Int32 limit.
 */
using System;

internal interface IAdvancingIterator : IIterator {
    Boolean TryAdvance(GlyphRun run);
    Boolean TryAdvance(GlyphRun run, ref Int32 position, Int32 limit);
}
