/*
 * Maps a strided range of an Int32 index array to a new index array.
 */
using System;

internal interface IIndexMapper {
    Int32[] MapIndices(Int32[] indices, Int32 offset, Int32 count, Int32 stride);
}
