/*
 * One XmlDocumentLoader built from the store serves as both document and sink. Write hands that
 * document and the stream to WriteCore, does nothing for a null stream and discards WriteCore's
 * result.
 */
using System.IO;

internal abstract class StreamProcessorBase2 : LayoutInfo5
{
    private IVisitable document;

    private DataSinkBase sink;

    protected StreamProcessorBase2(IStreamStore store)
    {
        XmlDocumentLoader loader = new XmlDocumentLoader(store);
        this.document = loader;
        this.sink = loader;
    }

    public void Write(Stream stream)
    {
        if (stream == null)
        {
            return;
        }
        this.WriteCore(this.document, stream);
    }

    protected abstract bool WriteCore(IVisitable document, Stream stream);
}
