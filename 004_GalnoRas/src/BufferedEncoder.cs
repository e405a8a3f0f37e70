using System.IO;

internal sealed class BufferedEncoder
{
    private readonly BinaryStreamReader2 reader;
    private readonly ChunkReader chunkReader;
    private readonly OutputBuffer output;
    private MemoryStream buffer;
    private byte[] firstBlock;
    private byte[] secondBlock;

    internal BufferedEncoder(BinaryStreamReader2 reader, RecordHeader3 firstHeader, RecordHeader3 secondHeader, bool flag)
    {
        this.reader = reader;
        // buffer, firstBlock and secondBlock start null. The constructor sets only reader,
        // chunkReader and output.
        chunkReader = new ChunkReader(reader, firstHeader, secondHeader, flag);
        output = new OutputBuffer();
    }
}
