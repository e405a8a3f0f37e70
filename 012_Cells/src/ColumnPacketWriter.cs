/*
 * Builds a byte packet in buir that describes a text run's font segments. The packet holds a
 * leading byte 1, the run's aspj string written by BufferWriter.bdue, a four-byte segment count,
 * and then a two-byte position and a two-byte font index for each segment. Font ids become
 * positions in the font list of options.boxt() through a linear search.
 */
using System;
using System.Collections;

internal sealed class ColumnPacketWriter : HeaderBase
{
    internal ColumnPacketWriter()
    {
        this.buis = 637;
    }

    internal void WriteColumns(TextRun run, HeaderOptions options)
    {
        ArrayList segments = run.asou(false, false);
        int count;
        if (segments != null)
        {
            count = segments.Count;
        }
        else
        {
            count = 1;
        }
        // Sizing example: an aspj of length 3 with two segments gives 5 + 6 + 4 + 8 = 23 bytes.
        if (run.aspj() != null)
            this.buir = new byte[5 + run.aspj().Length * 2 + 4 + count * 4];
        else
            this.buir = new byte[5 + 4 + count * 4];
        this.buir[0] = (byte) 1;
        int offset = 1;
        offset = BufferWriter.bdue(this.buir, offset, run.aspj());
        Array.Copy(BitConverter.GetBytes(count), 0, this.buir, offset, 4);
        offset += 4;
        // With no segment list, or with exactly one segment, a single entry at position 0 is
        // written using the run's own font from aspf.
        if (count == 1)
        {
            int position = 0;
            int fontId = run.aspf();
            // Only the first two bytes of each four-byte int are copied, which on little-endian
            // machines are its low 16 bits.
            Array.Copy(BitConverter.GetBytes(position), 0, this.buir, offset, 2);
            offset += 2;
            Array.Copy(BitConverter.GetBytes(this.FindFontIndex(fontId, options.boxt())), 0, this.buir, offset, 2);
        }
        else
        {
            if (segments == null)
                return;
            for (int index = 0; index < count; ++index)
            {
                jon segment = (jon) segments[index];
                int position = segment.byee();
                int fontId = segment.byeh().bpeo();
                int fontIndex = this.FindFontIndex(fontId, options.boxt());
                Array.Copy(BitConverter.GetBytes(position), 0, this.buir, offset, 2);
                offset += 2;
                Array.Copy(BitConverter.GetBytes(fontIndex), 0, this.buir, offset, 2);
                offset += 2;
            }
        }
    }

    /// <summary>
    /// Returns the list position of the first font whose bpeo equals fontId, or -1 when none
    /// matches; -1 is written to the packet as two 0xFF bytes.
    /// </summary>
    private int FindFontIndex(int fontId, CacheKey cache)
    {
        for (int index = 0; index < cache.woi().Count; ++index)
        {
            FontFormat font = cache.woi()[index];
            if (fontId == font.bpeo())
                return index;
        }
        return -1;
    }
}
