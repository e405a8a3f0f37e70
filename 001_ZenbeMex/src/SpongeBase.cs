/*
 * Abstract base that records block and digest sizes and declares absorb and squeeze operations,
 * each in a ushort-length form and an offset/count form. Its constructor is private, so only the
 * nested classes can derive from it.
 */
using ZenbeMex;

internal abstract class SpongeBase
{
    public int BlockSize;
    public int DigestSize;
    internal abstract void Absorb(byte[] data, ushort length);
    internal abstract void Squeeze(byte[] data, ushort length);
    internal abstract void Absorb(byte[] data, int offset, int count);
    internal abstract void Squeeze(byte[] data, int offset, int count);
    private SpongeBase(int blockSize, int digestSize) { BlockSize = blockSize; DigestSize = digestSize; }
    internal sealed class NarrowSponge : SpongeBase
    {
        SpongeState state;
        /// <summary>
        /// Uses sizes 64 and 64, with its state seeded from the default random source.
        /// </summary>
        public NarrowSponge() : base(64, 64) { state = new SpongeState(RandomSource4.CreateDefault()); }
    }
    internal sealed class WideSponge : SpongeBase
    {
        ByteBuffer4 inputBuffer;
        ByteBuffer4 outputBuffer;
        /// <summary>
        /// Uses sizes 168 and 136, with buffers created at 128 and 256.
        /// </summary>
        public WideSponge() : base(168, 136) { inputBuffer = new ByteBuffer4(128); outputBuffer = new ByteBuffer4(256); }
    }
}
