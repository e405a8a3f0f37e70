/*
 * Reads and writes 64-bit integers by forwarding each call to one reader or writer method. The
 * handling flags choose between two read paths and two write paths.
 */
using System;
namespace ZenbeMex
{
    internal sealed class Int64Converter : xFV<long>
    {
        public Int64Converter()
        {
            this.D(true);
        }
        public override long aFViFu(ref DFI reader, Type typeToConvert, GFN options)
        {
            return reader.e3();
        }
        public override void aFViFK(hFI writer, long value, GFN options)
        {
            writer.q(value);
        }
        internal override long aFViFe(ref DFI reader, Type typeToConvert, GFN options)
        {
            return reader.N3();
        }
        internal override void aFViFV(hFI writer, long value, GFN options, bool isExtensionData)
        {
            writer.E(value);
        }
        internal override long aFViFX(ref DFI reader, EFU handling, GFN options)
        {
            // Bit 1 of handling only counts when the current token is a string. E.g. handling 1
            // with a string token reads through N3, while handling 1 with any other token falls
            // back to e3.
            if (reader.M3() == BFV.String && (1 & (int) handling) != 0)
            {
                return reader.N3();
            }
            return reader.e3();
        }
        internal override void aFViFF(hFI writer, long value, EFU handling)
        {
            // Bit 2 picks C over q; e.g. handling 3 writes through C, handling 1 through q.
            if ((2 & (int) handling) != 0)
            {
                writer.C(value);
                return;
            }
            writer.q(value);
        }
        internal override sFV QFViFe3(EFU handling)
        {
            return xFV<long>.d((fFV) 4, handling, false);
        }
    }
}
