/*
 * Reads one indexed block into an Int32 pixel array from a chunked byte buffer, with 64-bit start,
 * end, offset and length.
 */
using System;

internal interface IBlockReader {
    void ReadBlock(Int32 index, Int32[] pixels, Int64 start, Int64 end, ChunkedByteArray buffer, Int64 offset, Int64 length);
}
