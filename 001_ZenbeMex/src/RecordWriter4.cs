/*
 * Writes a binary table through the IEntryTableWriter hooks: a fixed header, then one record per
 * LayoutBox, with labels replaced by indices from the labels object. Each hook takes its
 * ByteWriter from d.dhig(), so the bytes go wherever that writer points. Entries are addressed by
 * their position in the boxes list, and the two count hooks report the box count and
 * labels.bxhv().Count. Every entry begins with its name, formatted from margin and spacing,
 * encoded with the supplied encoding and prefixed by its byte length as one byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Writes the table of layout entries.
/// </summary>
internal sealed class RecordWriter4 : IEntryTableWriter
{
    private readonly List<LayoutBox> boxes;
    private readonly ibz labels;
    private readonly System.Text.Encoding encoding;

    internal RecordWriter4(List<LayoutBox> boxes, ibz labels, System.Text.Encoding encoding)
    {
        this.boxes = boxes;
        this.labels = labels;
        this.encoding = encoding;
    }

    /// <summary>
    /// Writes the header.
    /// </summary>
    /// <param name="d">Param</param>
    void IEntryTableWriter.egfq(pbd d)
    {
        ByteWriter e = d.dhig();
        
        // The header is constant: a fixed 32-bit value, two more 32-bit values and a run of single
        // bytes, none of which depend on the boxes or labels.
        e.aonn(1413564248u);
        e.aonn(44u);
        e.aonn(1u);
        e.aonn((byte)1);
        e.aonn((byte)1);
        e.aonn((byte)1);
        e.aonn((byte)0);
        e.aonn((byte)2);
        e.aonn((byte)1);
        e.aonn((byte)2);
        e.aonn((byte)0);
        e.aonn((byte)3);
        e.aonn((byte)1);
        e.aonn((byte)4);
        e.aonn((byte)0);
        e.aonn((byte)4);
        e.aonn((byte)1);
        e.aonn((byte)8);
        e.aonn((byte)0);
        e.aonn((byte)21);
        e.aonn((byte)1);
        e.aonn((byte)16);
        e.aonn((byte)0);
        e.aonn((byte)22);
        e.aonn((byte)1);
        e.aonn((byte)32);
        e.aonn((byte)0);
        e.aonn((byte)23);
        e.aonn((byte)1);
        e.aonn((byte)64);
        e.aonn((byte)0);
        e.aonn((byte)0);
        e.aonn((byte)0);
        e.aonn((byte)0);
        e.aonn((byte)1);
    }

    /// <summary>
    /// Writes an entry.
    /// </summary>
    /// <param name="d">Param</param>
    /// <param name="index">Index of the entry</param>
    void IEntryTableWriter.egfq(pbd d, int index)
    {
        LayoutBox box;
        ByteWriter writer = d.dhig();
        box = this.boxes[index];
        byte flags;
        byte[] bytes;
        string name = FormatName(box);
        bytes = this.encoding.GetBytes(name);
        writer.aonn((byte)bytes.Length);
        writer.aonn(bytes);
        // flags starts with its seven low bits set (127), and each absent optional part clears the
        // bits tied to it.
        flags = 127;
        if (box.Border() == -1)
        {
            // Masking with 111 clears bit 16 when no border value is present.
            flags &= 111;
        }

        if (box.Gap() == -1 || box.Offset() == -1)
        {
            // Masking with 31 clears bits 32 and 64 when gap or offset is -1; if border is
            // also -1, flags ends at 15.
            flags &= 31;
        }

        writer.aonn(flags);
        writer.aonn(VarIntCodec.EncodeVarInt(box.Left()));
        writer.aonn(VarIntCodec.EncodeVarInt(box.Padding()));
        // The label is written as the index that labels.bxhv returns, not as text.
        int labelIndex = this.labels.bxhv(box.Label());
        writer.aonn(VarIntCodec.EncodeVarInt(labelIndex));
        // Bottom is written one lower, so a bottom of 5 goes out as 4.
        writer.aonn(VarIntCodec.EncodeVarInt(box.Bottom() - 1));
        if (box.Border() != -1)
        {
            writer.aonn(VarIntCodec.EncodeVarInt(box.Border()));
        }

        // Gap and offset are written as a pair, and only when neither is -1.
        if (box.Gap() != -1 && box.Offset() != -1)
        {
            writer.aonn(VarIntCodec.EncodeVarInt(box.Gap()));
            writer.aonn(VarIntCodec.EncodeVarInt(box.Offset()));
        }
    }

    /// <summary>
    /// Writes an entry name followed by a value.
    /// </summary>
    /// <param name="d">Param</param>
    /// <param name="index">Index of the entry</param>
    /// <param name="value">Value written after the name</param>
    void IEntryTableWriter.egfq(pbd d, int index, int value)
    {
        ByteWriter writer = d.dhig();
        string name = FormatName(this.boxes[index]);
        byte[] bytes = this.encoding.GetBytes(name);
        writer.aonn((byte)bytes.Length);
        writer.aonn(bytes);
        // This shorter form writes only the length-prefixed name and then the given value through
        // aonp.
        writer.aonp(value);
    }

    /// <summary>
    /// Gets the number of entries.
    /// </summary>
    /// <returns>Property value</returns>
    int IEntryTableWriter.egfq()
    {
        return this.boxes.Count;
    }

    /// <summary>
    /// Gets the number of labels.
    /// </summary>
    /// <returns>Property value</returns>
    int IEntryTableWriter.egfr()
    {
        return this.labels.bxhv().Count;
    }

    /// <summary>
    /// Both entry writers use this, so a box's name comes out the same in each; the false flag is
    /// passed to FormatIntPatterned unchanged.
    /// </summary>
    private static string FormatName(LayoutBox box)
    {
        return FormatHelper.FormatIntPatterned(box.Margin(), box.Spacing(), false);
    }
}
