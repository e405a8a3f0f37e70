/*
 * Base for document writers, which CreateReader picks from the document's runtime type and then
 * fills with the source document and the output stream. Subclasses do their work in Execute.
 * GetLength reports position, which this class never moves from 0.
 */
using System.IO;
internal abstract class ReaderFactory2 {
    protected DocumentBase source;
    protected Stream stream;
    protected long position;
    public abstract void Execute();
    protected ReaderFactory2() {
    }
    public static ReaderFactory2 CreateReader(DocumentBase document, Stream output, DocumentBase.EncodingOptions options) {
        ReaderFactory2 reader = null;
        // The tests run in order and the first match wins. Only the TrueTypeFont branch uses
        // options, and any other document type throws CssException.
        if ((object)document is ChangeTrackingWrapper) {
            reader = new SelectionExpander();
        } else if ((object)document is TrueTypeFont) {
            reader = new TrueTypeFontWriter();
            ((object)reader as TrueTypeFontWriter).SetSource(options);
        } else if ((object)document is FontTypeface) {
            reader = new BinaryDocumentReader();
        } else if ((object)document is CodeSource) {
            reader = new EmbeddedDataLoader();
        } else {
            throw new CssException(StringTable.GetString(1522800499));
        }
        reader.source = document;
        reader.stream = output;
        return reader;
    }
    public static ResourceStreamReader CreateSession(StreamSource2 streamSource, Stream output) {
        return new ResourceStreamReader(streamSource, output);
    }
    public virtual long GetLength() {
        return position;
    }
    public DocumentBase GetSource() {
        return source;
    }
}
