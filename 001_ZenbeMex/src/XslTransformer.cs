/*
 * Runs an XSL transform between streams: a stylesheet is loaded through LoadStylesheet, then each
 * Transform reads a source and leaves the result rewound to position 0.
 */
using System.IO;

using System.Xml.Xsl;

/// <summary>
/// Provides XSL Transforms interface. Encapsulates <see cref="System.Xml.Xsl.XslCompiledTransform"/>
/// with Stream inputs and outputs.
/// </summary>
internal sealed class XslTransformer
{
    private readonly XslCompiledTransform _xslt = new XslCompiledTransform();

    public XslTransformer()
    {
    }

    public void LoadStylesheet(Stream stylesheet)
    {
        _xslt.Load(NodeCopier2.ehzf(stylesheet, true));
    }
    public void Transform(Stream source, Stream result)
    {
        _xslt.Transform(NodeCopier2.ehzf(source, true), null, result);
        // Rewinding requires a seekable result stream and lets the caller read the output right
        // away.
        result.Position = 0;
    }

    public Stream TransformToStream(Stream source)
    {
        Stream result = new MemoryStream();
        Transform(source, result);
        return result;
    }
}
