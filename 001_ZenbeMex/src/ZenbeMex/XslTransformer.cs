/*
 * Wraps one XslCompiledTransform. LoadStylesheet must run before any transform, and both the
 * stylesheet and the input pass through StringUnescaper.cuvk before use.
 */
using System.IO;
using System.Xml.Xsl;

namespace ZenbeMex
{
    internal sealed class XslTransformer
    {
        private readonly XslCompiledTransform transform = new XslCompiledTransform();

        public XslTransformer()
        {
        }

        public void LoadStylesheet(Stream stylesheet)
        {
            transform.Load(StringUnescaper.cuvk(stylesheet, true));
        }

        public void ApplyTransform(Stream input, Stream output)
        {
            transform.Transform(StringUnescaper.cuvk(input, true), (XsltArgumentList)null, output);
            // The output is rewound so that callers read it from the start, which requires a
            // seekable stream.
            output.Position = 0L;
        }

        public Stream TransformToStream(Stream input)
        {
            // Returns a new MemoryStream already positioned at 0; disposing of it is up to the
            // caller.
            Stream stream = new MemoryStream();
            ApplyTransform(input, stream);
            return stream;
        }
    }
}
