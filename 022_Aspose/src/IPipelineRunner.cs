/*
 * Takes an array of block transforms and processes indexed byte blocks, with a separate in-place
 * variant and a reset.
 */
using System;

internal interface IPipelineRunner {
    void SetFilters(IBlockTransform[] filters);
    void ProcessBlock(Int32 index, Byte[] data, Int32 offset, Int32 count, Int32 stride);
    void ProcessBlockInPlace(Int32 index, Byte[] data, Int32 offset, Int32 count, Int32 stride);
    void Reset();
}
