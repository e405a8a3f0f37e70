/*
 * Wraps the stream in an IndentedXmlWriter that uses the given encoding and the load options' XML
 * options. It packs that writer into a DocumentSource3 and hands the source, plus a
 * ContextResolver over it, to the base reader.
 */
using System.IO;
using System.Text;

internal sealed class StreamBackedDocument : DocumentReaderBase
{
    public StreamBackedDocument(Stream stream, LoadOptions2 loadOptions, ITextLayout textLayout, Encoding encoding)
        : this(stream, loadOptions, textLayout, encoding, null)
    {
    }

    public StreamBackedDocument(Stream stream, LoadOptions2 loadOptions, ITextLayout textLayout, Encoding encoding, ImportSettings importSettings)
        : this(new DocumentSource3(new IndentedXmlWriter(stream, encoding, loadOptions.GetXmlOptions()), loadOptions, textLayout, importSettings))
    {
    }

    private StreamBackedDocument(DocumentSource3 source)
        : base(source, new ContextResolver(source))
    {
    }
}
