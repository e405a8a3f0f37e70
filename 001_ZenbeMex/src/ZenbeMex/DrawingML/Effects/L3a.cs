/*
 * Writes an eight-byte record: the 32-bit integer 1281 followed by a 32-bit zero.
 */
using System.IO;

namespace ZenbeMex.DrawingML.Effects
{
    internal sealed class L3a : K3a
    {
        public L3a()
        {
        }

        internal override void K3a1RIb(BinaryWriter writer)
        {
            writer.Write(1281);
            writer.Write(0);
        }
    }
}
