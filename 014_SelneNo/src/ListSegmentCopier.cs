/*
 * Copies byte blocks between one shared byte list and caller arrays, with offsets and counts given
 * in elements of elementSize bytes; after each call the list cursor moves by step, not by the
 * number of bytes copied.
 */
using System.Collections.Generic;

internal sealed class ListSegmentCopier : IBlockWriter
{
    private readonly IList<byte> buffer;

    private readonly int elementSize;

    private readonly int step;

    private int position;

    public ListSegmentCopier(IList<byte> pixelsBuffer, int beginIndex, int pixelSize, int step)
    {
        this.buffer = pixelsBuffer;
        this.position = beginIndex;
        this.elementSize = pixelSize;
        this.step = step;
    }

    public void WriteBlock(byte[] data, int index, int count, int reserved)
    {
        ArrayUtils.CopyElements<byte>(this.buffer, this.position, data, index * this.elementSize, count * this.elementSize);
        this.position += this.step;
    }

    public void ReadBlock(byte[] destination, int index, int count, int reserved)
    {
        // With elementSize 4, index 2 and count 3, this copies 12 bytes at array offset 8;
        // reserved is unused.
        int index2 = index * this.elementSize;
        int index3 = count * this.elementSize;
        ArrayUtils.CopyElements<byte>(destination, index2, this.buffer, this.position, index3);
        this.position += this.step;
    }
}
