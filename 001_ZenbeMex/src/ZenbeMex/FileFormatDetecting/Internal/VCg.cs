/*
 * Settles the encoding used to read a stream. When no encoding is given, a tu detector wraps the
 * stream and yCg.O produces a FileFormatInfo whose Encoding is taken. Either way, the result then
 * passes through a web-name mapping that swaps certain encodings for ones fetched by name.
 */
using System.IO;
using System.Text;
namespace ZenbeMex.FileFormatDetecting.Internal
{
    internal static class VCg
    {
        /// <summary>
        /// Resolves the real encoding. If null, detects it first.
        /// </summary>
        internal static System.Text.Encoding d(System.Text.Encoding encoding, System.IO.Stream stream)
        {
            if (encoding == null)
            {
                ZenbeMex.FileFormatDetecting.Internal.tu detector = new ZenbeMex.FileFormatDetecting.Internal.tu(stream, (System.Text.Encoding)null);
                ZenbeMex.FileFormatInfo info;
                try
                {
                    info = ZenbeMex.FileFormatDetecting.Internal.yCg.O(detector);
                }
                finally
                {
                    // N() sits in the finally block, so the detector is released even when
                    // detection throws.
                    detector.N();
                }

                encoding = info.Encoding;
            }

            encoding = ZenbeMex.FileFormatDetecting.Internal.VCg.ReplaceWithSystemEncoding(encoding);

            return encoding;
        }

        /// <summary>
        /// Replaces specific standard encodings with their system dependent counterparts.
        /// </summary>
        private static System.Text.Encoding ReplaceWithSystemEncoding(System.Text.Encoding encoding)
        {
            string webName = encoding.WebName;

            // Both big-endian UTF-16 web names map to the same "unicodeFFFE" encoding. Any web
            // name not listed is returned unchanged.
            if ((webName == "utf-16BE") || (webName == "unicodeFFFE"))
                return System.Text.Encoding.GetEncoding("unicodeFFFE");
            if (webName == "x-euc-jp")
                return System.Text.Encoding.GetEncoding("euc-jp");

            return encoding;
        }
    }

}
