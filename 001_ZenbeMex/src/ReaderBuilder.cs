/// <summary>
/// Builds a document reader from parsed embedded content. The constructor extracts the content,
/// AddOption registers converters, and Build saves through the saver and wraps the resulting stream
/// in a reader. AddOption returns the builder so calls can be chained.
/// </summary>
internal sealed class ReaderBuilder
{
    public ReaderBuilder(ByteSink d, GeneralName e)
    {
        ContentParser parser;
        parser = new ContentParser(d, e);
        try
        {
            this.data = new EmbeddedData(EmbeddedDataKind.Content, parser.GetContent());
        }
        catch (global::System.IO.IOException ex)
        {
            // An IOException during extraction is rethrown as InvalidOperationException, with the
            // original exception kept as the inner exception.
            throw new global::System.InvalidOperationException(StringTable2.Lookup(-2077993735), (global::System.Exception)ex);
        }

        this.saver = new DocumentSaver2();
    }

    public ReaderBuilder AddOption(IConverter2 d)
    {
        this.saver.AddConverter(d);
        return this;
    }

    public DocumentReader Build(IStyledNode d)
    {
        DocumentSaver2 documentSaver;
        DataSourceWrapper result;
        EmbeddedData embeddedData;
        DocumentReader reader;
        documentSaver = this.saver;
        embeddedData = this.data;
        // Each Build call saves again, using every converter added up to that point.
        result = documentSaver.SaveToStream((IStreamLoader)embeddedData, d);
        reader = new DocumentReader(new SourceReader(new DataSourceWrapper(result.GetStream())));
        return reader;
    }

    private readonly DocumentSaver2 saver;

    private readonly EmbeddedData data;
}
