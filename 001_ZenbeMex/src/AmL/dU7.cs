/*
 * Writes and reads seven DUY properties, ids 31600 to 31630, behind an 8-byte header; v sets one
 * bit per id in a uint of flags (1 for 31600, then 2, 4, 16, 32, 64, 128), and d reads them back
 * with matching sizes.
 */
using System.IO;

namespace AmL
{
    internal static class dU7
    {
        internal static void d(BinaryReader reader, DUY properties)
        {
            reader.ReadInt16();
            reader.ReadInt16();
            uint cbSize = reader.ReadUInt32();

            GUY propertyReader = new GUY(reader, properties); propertyReader.d = cbSize;
            uint flags = propertyReader.b(1u, 4);
            propertyReader.n(2u, 4, 31605);
            propertyReader.n(4u, 4, 31610);
            propertyReader.n(16u, 1, 31615);
            propertyReader.n(32u, 1, 31620);
            propertyReader.n(64u, 1, 31625);
            propertyReader.n(128u, 2, 31630);
            propertyReader.O(1u, flags, 31600);
            propertyReader.g(4);
        }

        internal static void v(BinaryWriter writer, DUY properties)
        {
            int position = (int)writer.BaseStream.Position;
            writer.Write((short)512);
            // With the short written just above, these seeks span the 8 header bytes that d reads
            // as two Int16 values and a uint.
            writer.Seek(2, SeekOrigin.Current);
            writer.Seek(4, SeekOrigin.Current);

            ZUY propertyWriter = new ZUY(writer, properties);
            uint flags = 0u;
            byte[] data = propertyWriter.e((string)properties.B(31600));
            // Bits, ids and sizes mirror the n calls in d; e.g. if only 31605 and 31620 report
            // true and O reports false, flags = 2 | 32 = 34.
            flags |= (uint)(propertyWriter.m(31605, 4) ? 2 : 0);
            flags |= (uint)(propertyWriter.m(31610, 4) ? 4 : 0);
            flags |= (uint)(propertyWriter.m(31615, 1) ? 16 : 0);
            flags |= (uint)(propertyWriter.m(31620, 1) ? 32 : 0);
            flags |= (uint)(propertyWriter.m(31625, 1) ? 64 : 0);
            flags |= (uint)(propertyWriter.m(31630, 2) ? 128 : 0);
            propertyWriter.n(4);
            flags |= (uint)(propertyWriter.O(data, 4) ? 1 : 0);
            propertyWriter.n(4);
            propertyWriter.T(position, flags);
        }

        internal static bool c(DUY properties)
        {
            // True only when properties.e holds for all seven ids.
            bool flag = properties.e(31605) && properties.e(31610) && properties.e(31615) && properties.e(31620) && properties.e(31625) && properties.e(31630);
            return flag && properties.e(31600);
        }
    }
}
