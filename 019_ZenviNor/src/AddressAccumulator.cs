/*
 * Row writer whose pixel step only advances the offset by count and writes nothing to the buffer.
 */
using System.Collections.Generic;

sealed class AddressAccumulator : RasterRowWriter
{
    protected override void WritePixels(ref int offset, System.Collections.Generic.IList<byte> buffer, int start, int row, int count)
    {
        offset += count;
    }
}
