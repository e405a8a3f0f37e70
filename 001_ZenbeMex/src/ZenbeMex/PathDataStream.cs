/*
 * Reads a value from the wrapped XML stream and returns it after FormatHelper3.UnescapeXmlName has
 * unescaped it.
 */
using System.IO;

namespace ZenbeMex
{
    internal sealed class PathDataStream : XmlReaderWrapper
    {
        internal PathDataStream(Stream stream)
            : base(stream)
        {
        }

        internal string ReadPathData()
        {
            return FormatHelper3.UnescapeXmlName(GetValue());
        }
    }
}
