/// <summary>
/// Picks and prepares a processor for an EncodedOutput. Create tests the output's runtime type
/// against FileSource2, FontProvider, FontDescriptor and ArchiveIndex in that order and builds the
/// matching subclass. It then stores the output and the stream in the protected fields and returns
/// the processor, ready for Process. Any other type, including a null output, throws FontException.
/// </summary>
internal abstract class StreamProcessor
{
    protected EncodedOutput source;
    protected System.IO.Stream inputStream;

    public abstract void Process();

    protected StreamProcessor()
    {
    }

    public static StreamProcessor Create(EncodedOutput output, System.IO.Stream stream)
    {
        StreamProcessor processor = null;
        if (output is FileSource2)
        {
            processor = new ClosureBuilder();
        }
        else if (output is FontProvider)
        {
            processor = new PassBase();
        }
        else if (output is FontDescriptor)
        {
            processor = new EncodedBlockRewriter();
        }
        else if (output is ArchiveIndex)
        {
            processor = new ArchiveExporter();
        }
        else
        {
            throw new FontException(ResourceStrings.GetString(-1405647007));
        }
        processor.source = output;
        processor.inputStream = stream;
        return processor;
    }
}
