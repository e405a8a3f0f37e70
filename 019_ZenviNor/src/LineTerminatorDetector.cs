/*
 * Writes a labeled segment: the node data first, then its label as ASCII followed by one newline
 * byte.
 */
using System;
using System.IO;

internal sealed class LineTerminatorDetector : BinaryWriterBase2
{
    public override bool Read(Stream stream, StyledElement entry)
    {
        // A null stream, an entry that is not a LabeledSegment or a failed node write each return
        // false before any label is written.
        if (stream == null)
        {
            return false;
        }

        LabeledSegment segment = entry as LabeledSegment;
        if (segment == null)
        {
            return false;
        }

        if (!WriteNode(stream, entry))
        {
            return false;
        }

        return WriteAscii(stream, segment.Label(), new byte[1] { Convert.ToByte('\n') });
    }
}
