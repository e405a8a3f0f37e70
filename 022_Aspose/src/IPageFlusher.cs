/*
 * Offset writer that can flush everything or flush a single indexed block.
 */
using System;

internal interface IPageFlusher : IOffsetWriter {
    void Flush();
    void FlushBlock(Int32 index);
}
