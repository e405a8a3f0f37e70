/*
 * Produces Int32 indices for a strided range within a rectangle region.
 */
using System;
using Aspose.PSD;

internal interface IRegionIndexer {
    Int32[] GetIndices(Int32 start, Int32 count, Int32 stride, Rectangle region);
}
