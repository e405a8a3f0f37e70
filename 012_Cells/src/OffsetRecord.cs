/*
 * Writes a record of kind 215 and stores the stream position at write time in baseOffset, so
 * BaseOffset only has meaning after Write.
 */
using Aspose.Cells;
using System;
internal sealed class OffsetRecord : PayloadRecord
{
    private System.Collections.ArrayList offsets;
    private long baseOffset;
    internal OffsetRecord()
    {
        SetKind((short)215);
    }

    internal long BaseOffset()
    {
        return baseOffset;
    }

    internal void Offsets(System.Collections.ArrayList a)
    {
        offsets = a;
    }

    internal override void Write(ByteSink2 a)
    {
        baseOffset = a.GetPosition();
        // With offsets, the size is set to 2 per entry. The first entry is written as baseOffset
        // minus that offset, so position 1000 and a first offset of 600 give 400. Entries from
        // index 2 on are written as the ushort gap to the previous offset.
        if (offsets.Count > 0)
        {
            SetSize((short)(2 * offsets.Count));
            a.Write(GetKind());
            a.Write(GetSize());
            int count = offsets.Count;
            for (int i = 0; i < count; i++)
            {
                uint offset = (uint)offsets[i];
                if (i == 0)
                {
                    a.Write((uint)baseOffset - offset);
                }
                else if (i > 1)
                {
                    a.Write((ushort)(offset - (uint)offsets[i - 1]));
                }
            }
            return;
        }
        // With no offsets, a body of size 4 holding zero is written instead.
        a.Write(GetKind());
        a.WriteSize(4);
        a.Write(0);
    }
}
