/*
 * For a valid channel index a, inverts each source byte (255 minus its value) and ORs it into
 * consecutive ints of b, shifted by ChannelShifts[a]. Existing bits are kept, and an out-of-range
 * index writes nothing.
 */
#pragma warning disable CS1591

internal sealed class PackedBitWriter : CmykConverter2, IRasterBlockWriter
{
    public PackedBitWriter()
    {
    }

    public void RenderBlock(int a, int[] b, long c, long g, ChunkedByteArray k, long l, long m)
    {
        if (a >= 0 && a < CmykConverter2.ChannelShifts.Length)
        {
            int num = CmykConverter2.ChannelShifts[a];
            for (int i = 0; i < g; i++)
            {
                byte num2 = (byte)(255 - k[l++]);
                int num3 = b[c];
                num3 |= (int)num2 << num;
                b[c++] = num3;
            }
        }
    }
}
