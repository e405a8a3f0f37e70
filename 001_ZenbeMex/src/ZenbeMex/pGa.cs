/*
 * Detects an EPUB package in a zip container. It requires one entry, scans that entry's fields for
 * a named one, and returns a FileFormatInfo with LoadFormat.Epub and UTF-8 only when that field's
 * value matches; every other path returns null.
 */
using System;
using System.Text;

namespace ZenbeMex
{
    internal static class pGa
    {
        internal static FileFormatInfo a(Qf zipFixedContainer)
        {
            zipFixedContainer.l();
            if (!zipFixedContainer.v(xg.i()))
                return null;

            using (xg opf = new xg(zipFixedContainer.B()))
            {
                while (opf.e())
                {
                    if (String.Equals(opf.g(), iEb.i(-612471273), StringComparison.OrdinalIgnoreCase))
                    {
                        // The bytes are decoded as UTF-8, then lower-cased and trimmed, so letter
                        // case and surrounding whitespace do not affect the match.
                        string mediaType = Encoding.UTF8.GetString(opf.l()).ToLowerInvariant();
                        if (mediaType.Trim() == iEb.i(-612971989))
                        {
                            FileFormatInfo info = new FileFormatInfo();
                            info.m(LoadFormat.Epub);
                            info.q(Encoding.UTF8);
                            return info;
                        }
                    }
                }
            }
            return null;
        }
    }
}
