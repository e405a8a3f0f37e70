/*
 * Writes a chunked byte array at a 64-bit offset.
 */
using System;

internal interface IOffsetWriter {
    void WriteAt(ChunkedByteArray data, Int64 offset);
}
