/// <summary>
/// Copies d ints from b, starting at c, into k at l as bytes, each shifted right by channel a's
/// shift amount.
/// </summary>
internal sealed class BitShiftPacker : IBlockReader
{
    public BitShiftPacker()
    {
    }

    public void ReadBlock(int a, int[] b, long c, long d, ChunkedByteArray k, long l, long m)
    {
        int[] n = CieLabConverter2.ChannelShifts;
        int o = n[a];
        for (int i = 0; i < d; i++)
        {
            int val = b[c++];
            k[l++] = (byte)(val >> o);
        }
    }
}
