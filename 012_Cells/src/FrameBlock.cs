/*
 * A frame holding one version byte and a non-empty list of Element entries, written to and read
 * from a stream. WriteTo passes the version to StreamIO.azdz and has each entry write into a
 * PrefixedStream, whose constructor first puts a zero into it. It then calls abpq on that buffer
 * with the target stream. Read mirrors this: the version, a length of at least 1, then that many
 * bytes parsed into elements.
 */
using System;

internal sealed partial class FrameBlock
{
    protected readonly byte version;
    protected readonly System.Collections.IList entries;
    public FrameBlock(byte version, System.Collections.IList entries)
    {
        // Same checks as Read, so a frame is never built with a bad version or an empty list.
        if (!ByteRangeCheck.IsValidFlag(version)) throw new System.ArgumentException("type", "数据类型错误！");
        if (entries == null || entries.Count < 1) throw new System.ArgumentException("recordList", "记录队列不可以为空！");
        this.version = version;
        this.entries = entries;
    }
    public byte GetVersion()
    {
        return version;
    }
    public System.Collections.IList GetEntries()
    {
        return entries;
    }
    public void WriteTo(System.IO.Stream stream)
    {
        StreamIO.azdz(version, stream);
        PrefixedStream buffer = new PrefixedStream();
        foreach (Element entry in entries)
            entry.aexw(buffer);
        buffer.abpq(stream);
    }
    public static FrameBlock Read(BaseMessage message, System.IO.Stream stream)
    {
        byte version = StreamIO.azdz(stream);
        if (!ByteRangeCheck.IsValidFlag(version)) throw new ProtocolException2(50);
        int length = StreamIO.azea(stream);
        if (length < 1) throw new ProtocolException2(50);
        // Parsing a separate read-only copy of the body keeps element parsing from running past
        // this frame into the outer stream.
        System.IO.MemoryStream body = new System.IO.MemoryStream(StreamIO.azec(length, stream), false);
        System.Collections.IList items = StreamUtil.CreateArrayList();
        while (body.Position < body.Length)
        {
            Element item = Element.aexy(message, body);
            items.Add(item);
        }
        return new FrameBlock(version, items);
    }

    internal sealed partial class PrefixedStream : System.IO.MemoryStream
    {
        internal PrefixedStream()
        {
            StreamIO.azdz(0, this);
        }
    }
}
