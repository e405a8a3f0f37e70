/*
 * Reads fields packed into an EMF+ pixel format value, returning the two low bytes as integers and
 * single bits 16 through 21 as flags.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

#pragma warning disable
    internal static class PixelFormatFlags
#pragma warning restore
    {
#pragma warning disable
        public static System.Int32 GetLowByte(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return (int)format & 255;
        }
#pragma warning disable
        public static System.Int32 GetHighByte(EmfPlusPixelFormat format)
#pragma warning restore
        {
            // Masks bits 8 to 15 and shifts them down, e.g. 0x1234 gives 0x12, which is 18.
            return ((int)format & 65280) >> 8;
        }
#pragma warning disable
        public static System.Boolean IsIndexedFormat(EmfPlusPixelFormat format)
#pragma warning restore
        {
            // Each flag test masks one bit, here 65536 = 1 << 16, so the result is either 0 or
            // that bit and > 0 means it is set; the tests below use bits 17 to 21 in turn.
            return ((int)format & 65536) > 0;
        }
#pragma warning disable
        public static System.Boolean IsGdiFormat(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return ((int)format & 131072) > 0;
        }
#pragma warning disable
        public static System.Boolean HasAlphaFormat(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return ((int)format & 262144) > 0;
        }
#pragma warning disable
        public static System.Boolean HasPremultipliedAlpha(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return ((int)format & 524288) > 0;
        }
#pragma warning disable
        public static System.Boolean IsExtendedFormat(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return ((int)format & 1048576) > 0;
        }
#pragma warning disable
        public static System.Boolean IsCanonicalFormat(EmfPlusPixelFormat format)
#pragma warning restore
        {
            return ((int)format & 2097152) > 0;
        }
    }
