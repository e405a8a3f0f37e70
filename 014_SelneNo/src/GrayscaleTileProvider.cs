/*
 * Returns one chunk: the pixels inside the bounds, fetched through GetBytes in grayscale format.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class GrayscaleTileProvider : IconDataWriter
{
    protected override List<byte[]> GetChunks(Rectangle bounds)
    {
        List<byte[]> result = new List<byte[]>();
        result.Add(GetBytes(bounds, PixelDataFormat.Grayscale));
        return result;
    }
}
