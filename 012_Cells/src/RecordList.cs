/*
 * Holds serializable items and writes them out as one tagged block. Each item is first serialized
 * into an in-memory buffer, and the buffer's bytes are then written under tag 49. The factories
 * hand back the shared Empty instance when the source's xgz() is below 1. acko() runs for the
 * items constructor, and for the source constructor only when activate is true.
 */
using System.Diagnostics;
using System.IO;

internal class RecordList : AttributeSet2
{
    public RecordList(params SerializableBase[] items) : base(items)
    {
        this.acko();
    }

    internal RecordList(ElementCollection source, bool activate) : base(source)
    {
        if (activate)
        {
            this.acko();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly RecordList Empty = new RecordList();

    public static RecordList FromSource(ElementCollection source)
    {
        if (source.xgz() < 1)
        {
            return Empty;
        }
        else
        {
            return new RecordList(source);
        }
    }

    internal static RecordList FromSourceFlagged(ElementCollection source, bool activate)
    {
        if (source.xgz() < 1)
        {
            return Empty;
        }
        else
        {
            return new RecordList(source, activate);
        }
    }

    internal override void WriteTo(TaggedWriter writer)
    {
        MemoryStream buffer = new MemoryStream();
        TaggedWriter itemWriter = new TaggedWriter(buffer);
        foreach (SerializableBase item in this)
        {
            itemWriter.WriteEntity(item);
        }
        StreamUtil.CloseStream(itemWriter);
        byte[] data = buffer.ToArray();
        // Because the items go through a separate buffer first, the whole list reaches the outer
        // writer as a single tagged byte array.
        writer.WriteTaggedBytes(49, data);
    }
}
