/*
 * Describes one named section of markup by a number, a name, a marker tag name and a start offset
 * in a ByteSink, and can insert the marker's opening text at that offset. GetValueText supplies
 * the matching closing tag.
 */
using System;
using System.Text;

internal abstract class MarkupNode2
{
    private readonly int sectionSize;
    private readonly string sectionName;
    private readonly string sectionNameMarker;
    private int itemStart;

    internal abstract int GetNodeKind();

    protected MarkupNode2(int sectionSize, string sectionName, string sectionNameMarker, int itemStart)
    {
        this.sectionSize = sectionSize;
        this.sectionName = sectionName;
        this.sectionNameMarker = sectionNameMarker;
        this.itemStart = itemStart;
    }

    internal bool IsPositionValid(ByteSink sink)
    {
        return itemStart >= 0 && itemStart <= sink.GetLength();
    }

    internal void SkipTag(ByteSink sink)
    {
        // If a '>' occurs before the next '<' after the start, the start moves just past it; for
        // example, with '>' at 10 and '<' at 14 it becomes 11.
        int i = sink.IndexOf((byte)'<', itemStart);
        int j = sink.IndexOf((byte)'>', itemStart);
        if ((j >= 0) && j < i)
        {
            itemStart = j + 1;
        }
    }

    internal void WriteMarker(ByteSink sink, Encoding encoding)
    {
        if (IsPositionValid(sink))
        {
            Byte[] tempPositionByte = encoding.GetBytes("<" + sectionNameMarker + " v=\"");
            sink.Insert(itemStart, tempPositionByte);
        }
    }

    internal int GetIndex()
    {
        return sectionSize;
    }

    internal string GetName()
    {
        return sectionName;
    }

    internal string GetValueText()
    {
        return "</" + sectionNameMarker + ">";
    }
}
