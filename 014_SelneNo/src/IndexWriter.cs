using System.IO;

/// <summary>
/// Writes entry markers to a stream and records where each one starts, then writes an index listing
/// those positions. WriteEntry stores the stream position under the node's index before writing;
/// WriteIndex writes the count and each recorded position from 1 upward, and returns the offset
/// where the index begins.
/// </summary>
internal sealed class IndexWriter : ActionTarget
{
    private readonly FontOptions entryPositions;

    public IndexWriter(Stream stream)
        : base(stream)
    {
        entryPositions = new FontOptions();
        // Slot 0 is filled at construction, so the count includes it and the listing loop starts
        // at 1.
        entryPositions.wjt(0, 0);
    }

    public int GetCount()
    {
        return entryPositions.wjw();
    }

    public void WriteEntry(ContentNodeBase node)
    {
        entryPositions.wjt(node.GetIndex(), (int)bfeh().Position);
        bfen(StringDecoder.DecodeString(312804346), ValueConverter2.ToInvariantString(node.GetIndex()));
    }

    public void WriteFooter()
    {
        bfen();
        bfen(StringDecoder.DecodeString(312804234));
    }

    public int WriteIndex()
    {
        int position = (int)bfeh().Position;
        bfen(StringDecoder.DecodeString(312477622));
        bfen(StringDecoder.DecodeString(312804255), ValueConverter2.ToInvariantString(entryPositions.wjw()));
        bfen(StringDecoder.DecodeString(312804243));
        for (int index = 1; index < entryPositions.wjw(); index++)
        {
            bfen(StringDecoder.DecodeString(312804280), ValueConverter2.FormatIntPatternD((int)entryPositions.wkd(index)));
        }

        return position;
    }
}
