/*
 * Tries to step through a glyph run, updating a ref position and returning a Boolean.
 */
using System;

internal interface IIterator {
    Boolean TryNext(GlyphRun run, ref Int32 position);
}
