/*
 * Holds a fixed sequence of image entries, filled either by draining a RecordReader or from a
 * given array, and writes them as one tagged block made of each entry's bytes in order.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ChunkWriter4 : ChunkBase
{
    private readonly IImageEntry[] mContent;

    public ChunkWriter4(ISourceRecord source)
    {
        RecordReader reader = new RecordReader(source);
        List<IImageEntry> list = new List<IImageEntry>();
        IImageEntry item;
        // A null record ends the input, and the records are kept in the order they were read.
        while ((item = reader.ReadRecord()) != null)
            list.Add(item);
        mContent = list.ToArray();
    }

    public ChunkWriter4(IImageEntry[] content)
    {
        mContent = content;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made by a caller are seen by later WriteTo
    /// calls.
    /// </summary>
    public IImageEntry[] GetItems()
    {
        return mContent;
    }

    /// <summary>
    /// Writes this instance to the specified stream.
    /// </summary>
    /// <param name="writer">The stream.</param>
    public override void WriteTo(BlockStreamWriter writer)
    {
        MemoryStream content = new MemoryStream();
        for (int i = 0; i != mContent.Length; i++)
            mContent[i].Write(content);

        writer.WriteTaggedBytes(ChunkKind2.mcSeq, content.ToArray());
    }
}
