/*
 * Encode and Decode over a byte range of an array; both take the same offset, count and stride
 * parameters.
 */
using System;

internal interface IBlockTransform {
    void Encode(Byte[] data, Int32 offset, Int32 count, Int32 stride);
    void Decode(Byte[] data, Int32 offset, Int32 count, Int32 stride);
}
