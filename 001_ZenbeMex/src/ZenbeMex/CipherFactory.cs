/*
 * Encrypts the payload of a PayloadBlock using that block's cipher info and the shared random
 * source, and returns both output buffers wrapped together.
 */
namespace ZenbeMex
{
    internal sealed class CipherFactory : IResolver3
    {
        public CipherFactory(RandomSource3 random)
        {
            m_random = random;
        }

        public IBufferSource Encrypt(CipherBase4 style)
        {
            // Going through object lets any CipherBase4 be cast, and the cast throws
            // InvalidCastException if the style is not a PayloadBlock.
            PayloadBlock block = (PayloadBlock)(object)style;
            CipherInfo info = block.aogr().cdca();
            byte[] firstBytes = new byte[info.bpnr()];
            byte[] secondBytes = new byte[info.bpns()];
            info.bpnr(firstBytes, secondBytes, block.payload, m_random);
            // The buffers are passed in reverse order: the second-sized buffer goes first and the
            // first-sized buffer goes second.
            return new lae(secondBytes, firstBytes);
        }

        private readonly RandomSource3 m_random;
    }
}
