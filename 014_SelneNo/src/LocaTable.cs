/*
 * Holds a glyph offset table as a list of unsigned offsets, with one more entry than the glyph
 * count. ReadBody fills the list from the stream. ReadDecompressedData writes it back in short or
 * long form, chosen by the source's GetPostTable().GetPadB() value. GetOffsets calls Load before
 * returning the list.
 */
using System;

internal class LocaTable : DataBlock4
{
    /// <summary>
    /// Offset list that any caller can read but that can only be changed inside the assembly.
    /// </summary>
    public class OffsetsList
    {
        private System.Collections.Generic.List<uint> offsetsList;

        internal OffsetsList(int numGlyphs)
        {
            offsetsList = new System.Collections.Generic.List<uint>(numGlyphs);
        }

        public int Count
        {
            get
            {
                return offsetsList.Count;
            }
        }

        public uint this [int index]
        {
            get
            {
                return offsetsList[index];
            }
            internal set
            {
                offsetsList[index] = value;
            }
        }

        internal void Add(uint offset)
        {
            offsetsList.Add(offset);
        }

        internal void Add(int offset)
        {
            offsetsList.Add((uint)offset);
        }

        internal System.Collections.Generic.List<uint> GetOffsetsList()
        {
            return offsetsList;
        }
    }

    private OffsetsList offsets;

    internal LocaTable(FontFile font, TrueTypeFont source) : base(font, source)
    {
    }

    internal LocaTable(LayoutContext context, uint tag, uint offset, uint length) : base(context, tag, offset, length)
    {
    }

    public static string GetTableTag()
    {
        return StringTable.GetString(1523050933);
    }

    public virtual OffsetsList GetOffsets()
    {
        this.Load();
        return this.offsets;
    }

    internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        if (!this.IsStreamBacked())
        {
            // The glyph count comes from GetMaxProfile().GetFlags(). Count + 1 entries are read,
            // so the last entry marks the end of the final glyph.
            reader.Seek(this.GetDataStart());
            int glyphCount = this.GetSource().GetMaxProfile().GetFlags();
            int indexFormat = this.GetSource().GetPostTable().GetPadB();
            this.offsets = new LocaTable.OffsetsList(glyphCount + 1);
            if (indexFormat == 0)
            {
                for (int i = 0; i < glyphCount + 1; i++)
                {
                    // Short form stores offsets halved, so a stored 0x0010 becomes byte offset 32.
                    this.offsets.Add(reader.ReadUInt16() * 2u);
                }

                return;
            }

            for (int i = 0; i < glyphCount + 1; i++)
            {
                this.offsets.Add(reader.ReadUInt32());
            }

            return;
        }

        // Stream-backed tables read no entries, so the list starts empty.
        this.offsets = new LocaTable.OffsetsList(1);
    }

    internal override void ReadDecompressedData(out byte[] data, out uint length, out uint paddedLength)
    {
        if (!this.IsStreamBacked())
        {
            base.ReadDecompressedData(out data, out length, out paddedLength);
        }

        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        ByteSink writer = new ByteSink((System.IO.Stream)stream, true);
        try
        {
            // Mirrors ReadBody. Short form writes each offset halved as 16 bits (32 becomes 16),
            // and long form writes it unchanged as 32 bits. PadAndFinish then produces the output
            // buffers.
            for (int i = 0; i < this.GetOffsets().Count; i++)
            {
                if (this.GetSource().GetPostTable().GetPadB() == 0)
                {
                    writer.WriteInt16((short)(this.GetOffsets()[i] / 2u));
                }
                else
                {
                    writer.WriteInt32((int)this.GetOffsets()[i]);
                }
            }

            this.PadAndFinish(writer, stream, out data, out length, out paddedLength);
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }
    }
}
