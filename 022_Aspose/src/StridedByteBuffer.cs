/*
 * Moves fixed-size units between a shared byte list and caller arrays. Encode and Decode copy
 * count * bytesPerUnit bytes, in opposite directions, between buffer at position and data at
 * offset. Both then advance position by stride whatever count was, so with bytesPerUnit 3 and
 * count 4 each call moves 12 bytes.
 */
using System.Collections.Generic;

internal sealed class StridedByteBuffer : IBlockTransform
{
    private readonly IList<byte> buffer;
    private readonly int bytesPerUnit;
    private readonly int stride;
    private int position;

    public StridedByteBuffer(IList<byte> buffer, int position, int bytesPerUnit, int stride)
    {
        this.buffer = buffer;
        this.position = position;
        this.bytesPerUnit = bytesPerUnit;
        this.stride = stride;
    }

    public void Encode(byte[] data, int offset, int count, int channel)
    {
        ArrayHelper2.Copy<byte>(buffer, position, data, offset, count * bytesPerUnit);
        position += stride;
    }

    public void Decode(byte[] data, int offset, int count, int channel)
    {
        ArrayHelper2.Copy<byte>(data, offset, buffer, position, count * bytesPerUnit);
        position += stride;
    }
}
