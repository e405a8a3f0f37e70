/*
 * Static wrappers that forward each call to eFq or xFD, taking the array and position as their
 * leading arguments whatever order eFq expects.
 */
namespace ZenbeMex
{
    internal static class ByteAccess
    {
        internal static void Poke16(byte[] data, int pos, ushort val)
        {
            eFq.t(val, data, pos);
        }

        /// <summary>
        /// Only this wrapper adds work of its own: the value from eFq.I is ANDed with mask before
        /// narrowing to ushort.
        /// </summary>
        internal static ushort Peek16(byte[] data, int pos, int mask)
        {
            return (ushort)(eFq.I(data, pos) & mask);
        }

        internal static uint Peek32(byte[] data, int pos)
        {
            return eFq.x(data, pos);
        }

        internal static void Poke64(byte[] data, int pos, ulong val)
        {
            eFq.Y3(val, data, pos);
        }

        internal static void PokeBigEndian64(byte[] data, int pos, ulong[] tab, int off, int len)
        {
            eFq.I3(tab, off, len, data, pos);
        }

        internal static ulong Peek64(byte[] data, int pos)
        {
            return eFq.Q3(data, pos);
        }

        internal static void PeekBigEndian64(byte[] data, int pos, ulong[] tab, int off, int len)
        {
            eFq.z3(data, pos, tab, off, len);
        }

        /// <summary>
        /// The shift count is 32 − n, and the ushort cast keeps only the low 16 bits of what
        /// remains.
        /// </summary>
        internal static ushort OpenRotL(ushort u, int n)
        {
            return (ushort)(xFD.g(u) >> (32 - n));
        }
    }
}
