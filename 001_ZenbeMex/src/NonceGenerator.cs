/*
 * Produces nonce bytes whose length follows the chosen size: Ietf gives 12, Original gives 8, and
 * any other value throws an ArgumentException. Flush runs at the end of construction, after size
 * and nonceLength are set. Four 64-bit seeds, a counter and an 8-byte buffer with its read
 * position hold the running state.
 */
using System;
internal sealed partial class NonceGenerator : IByteStreamReader, IByteStream
{
    public NonceGenerator(NonceGenerator.NonceSize size)
    {
        this.size = size;
        switch (size)
        {
            case NonceGenerator.NonceSize.Ietf:
                nonceLength = 12;
                break;
            case NonceGenerator.NonceSize.Original:
                nonceLength = 8;
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2078001099));
        }
        Flush();
    }
    private readonly NonceGenerator.NonceSize size;
    private readonly int nonceLength;
    private readonly byte[] buffer = new byte[8];
    private ulong seed0;
    private ulong seed1;
    private ulong seed2;
    private ulong seed3;
    private ulong counter;
    private int bufferPosition;
    private bool initialized;
}
