/*
 * Writes tracked-change text as a "del" element when kind is aCF.v and as "ins" otherwise. d
 * writes the entry's own text, then an identifier built from the entry, and it adds id and textId
 * attributes only when entry.L() is true. v writes only text obtained through sUF.u. Both write
 * nothing when MN.t rejects the text.
 */
namespace ZenbeMex.Tracking.Internal
{
    internal static class VCi
    {
        internal static void d(ZenbeMex.Tracking.Internal.SCi context, ZenbeMex.Fields.jUF entry, ZenbeMex.Tracking.Internal.aCF kind)
        {
            ZenbeMex.Tracking.Internal.ZCQ writer = context.q();
            if (ZenbeMex.MN.t(entry.U()))
            {
                writer.T();
                string elementName = kind == ZenbeMex.Tracking.Internal.aCF.v ? "del" : "ins";
                writer.y(elementName);
                if (entry.L())
                {
                    writer.f("id", entry.g());
                    // textId is written as e() plus one.
                    writer.f("textId", entry.e() + 1);
                }
                writer.L(entry.U());
                writer.N();
                // The cast to short keeps only the low 16 bits of the value from R().v.
                short index = (short)context.R().v(entry.V());
                int value = ZenbeMex.Fields.Internal.JCQ.T(entry.j());
                writer.L(ZenbeMex.Tracking.Internal.VCi.EncodeIdentifier(index, value));
                writer.K();
            }
        }

        internal static void v(ZenbeMex.Tracking.Internal.SCi context, ZenbeMex.Fields.XUF entry, ZenbeMex.Tracking.Internal.aCF kind)
        {
            string text = ZenbeMex.Fields.sUF.u(entry.Document, entry.c()).U();
            ZenbeMex.Tracking.Internal.ZCQ writer = context.q();
            if (ZenbeMex.MN.t(text))
            {
                writer.T();
                string elementName = kind == ZenbeMex.Tracking.Internal.aCF.v ? "del" : "ins";
                writer.y(elementName);
                writer.L(text);
                writer.K();
            }

        }

        /// <summary>
        /// Packs six bytes with the lowest byte first: two from index, then four from value. For
        /// example, index 0x0102 and value 5 give 02 01 05 00 00 00, which MN.v3 then converts to
        /// the returned string.
        /// </summary>
        private static string EncodeIdentifier(short index, int value)
        {
            byte[] bytes = new byte[6];

            for (int i = 0; i < 2; ++i)
            {
                bytes[i] = (byte)index;
                index >>= 8;
            }

            for (int j = 0; j < 4; ++j)
            {
                bytes[2 + j] = (byte)value;
                value >>= 8;
            }

            return ZenbeMex.MN.v3(bytes);
        }
    }
}
