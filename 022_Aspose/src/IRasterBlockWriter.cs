/*
 * Renders one indexed block; its parameters match IBlockReader.ReadBlock exactly.
 */
using System;

internal interface IRasterBlockWriter {
    void RenderBlock(Int32 index, Int32[] pixels, Int64 start, Int64 end, ChunkedByteArray buffer, Int64 offset, Int64 length);
}
