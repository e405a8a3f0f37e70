/*
 * Writes a GarmenixNode tree to a stream and reads one back. Writing wraps the stream in a
 * StreamBackedSource2, which can be buffered, and hands the node to that source's reader. Reading
 * runs the stream through an XmlStyleParser whose visitor is a TreeBuilder, then asks the builder
 * for the finished tree.
 */
using System;
using System.IO;
using Aspose.Rendering;

internal sealed class GarmenixNodeSerializer2
{
    public GarmenixNodeSerializer2()
    {
    }

    public void Write(Stream a, GarmenixNode b)
    {
        this.Write(a, b, false);
    }

    public void Write(Stream a, GarmenixNode b, Boolean c)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109715040));
        }

        if (b == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109715055));
        }

        StreamBackedSource2 g = new StreamBackedSource2(a);
        // The two-argument Write passes false here.
        g.SetBuffered(c);
        g.CreateReader().ipc(b);
    }

    public GarmenixNode Read(Stream a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109714842));
        }

        NodeValueParser b = new NodeValueParser();
        TreeBuilder c = new TreeBuilder(b);
        XmlStyleParser g = new XmlStyleParser();
        g.SetVisitor(c);
        g.ParseStream(a);
        return c.tss();
    }
}
