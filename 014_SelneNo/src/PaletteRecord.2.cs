/*
 * Holds a font table made of (ushort key, short value) pairs followed by an array of shorts, and
 * each getter calls Load before returning its field. When IsStreamBacked is false, ReadBody parses
 * the pairs, whose count is the source kerning table's metric count, and then the trailing shorts,
 * whose count is the max profile's glyph count minus that metric count. HasBody checks the arrays
 * against those same two counts. When IsStreamBacked is true, ReadBody starts empty and
 * ReadDecompressedData writes the in-memory fields back out as bytes. AssignFrom deep-copies
 * another record; Assign stores the given objects directly.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class PaletteRecord : DataBlock4
{
    private PaletteRecord.PaletteEntryList entries;
    private short[] trailingValues;
    /// <summary>
    /// Key of the last pair at the time of reading or assignment; it is not recomputed when entries
    /// change.
    /// </summary>
    private ushort lastKey;

    public static string GetFormatName()
    {
        return StringTable.GetString(1523050758);
    }

    public PaletteEntryList GetEntries()
    {
        Load();
        return entries;
    }

    public short[] GetTrailingValues()
    {
        Load();
        return trailingValues;
    }

    public ushort GetLastKey()
    {
        Load();
        return lastKey;
    }

    internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        if (!IsStreamBacked())
        {
            // Reading starts at the block's data start, whatever position the base left the reader
            // at.
            reader.Seek(GetDataStart());
            // Each pair occupies 4 bytes: a ushort key, then a short value.
            int lengthAsInt = this.GetSource().GetKerningTable().GetMetricCount();
            this.entries = new PaletteEntryList(lengthAsInt);
            this.trailingValues = new short[0];
            for (int i = 0; i < lengthAsInt; i++)
            {
                ushort tag = reader.ReadUInt16();
                short type = reader.ReadInt16();
                this.entries.Add(new PaletteEntry(tag, type));
            }

            // Example: 100 glyphs and 90 metrics give 10 trailing shorts. If the difference is
            // negative, trailingValues stays empty and lastKey is left unset.
            int lengthAfterHeader = this.GetSource().GetMaxProfile().GetGlyphCount() - this.GetSource().GetKerningTable().GetMetricCount();
            if (lengthAfterHeader >= 0)
            {
                this.trailingValues = new short[lengthAfterHeader];
                // lastKey is 0 when there are no pairs.
                this.lastKey = lengthAsInt > 0 ? this.entries.GetAt(lengthAsInt - 1).GetKey() : (ushort) 0;
                for (int j = 0; j < lengthAfterHeader; j++)
                {
                    this.trailingValues[j] = reader.ReadShortValue();
                }
            }
        }
        else
        {
            // Stream-backed records start with empty collections and do not read from the reader.
            this.entries = new PaletteEntryList();
            this.trailingValues = new short[0];
        }
    }

    internal override void ReadDecompressedData(out byte[] data, out uint length, out uint checksum)
    {
        if (IsStreamBacked())
        {
            // Writes each pair as key then value, followed by the trailing shorts, into memory;
            // PadAndFinish derives the data, length and checksum from that stream.
            using (MemoryStream m = new MemoryStream())
            {
                using (ByteSink w = new ByteSink(m, true))
                {
                    for (int i = 0; i < entries.GetCount(); i++)
                    {
                        PaletteEntry entry = entries.GetAt(i);
                        w.WriteUInt16(entry.GetKey());
                        w.WriteInt16(entry.GetValue());
                    }

                    foreach (short e in trailingValues)
                    {
                        w.WriteInt16Value(e);
                    }

                    PadAndFinish(w, m, out data, out length, out checksum);
                }
            }
        }
        else
        {
            // Records that are not stream-backed take their bytes from the base class.
            base.ReadDecompressedData(out data, out length, out checksum);
        }
    }

    /// <summary>
    /// Returns true only when both sizes match the counts derived from the source; for example, 90
    /// pairs and 10 trailing values with 90 metrics and 100 glyphs give true. Both checks run even
    /// after the first one fails.
    /// </summary>
    internal override bool HasBody()
    {
        bool result = true;
        int lengthAsInt = this.GetSource().GetKerningTable().GetMetricCount();
        if (this.entries.GetCount() != lengthAsInt)
        {
            result = false;
        }

        int lengthAfterHeader = this.GetSource().GetMaxProfile().GetGlyphCount() - this.GetSource().GetKerningTable().GetMetricCount();
        if (this.trailingValues.Length != lengthAfterHeader)
        {
            result = false;
        }

        return result;
    }

    internal override void AssignFrom(DataBlock4 block)
    {
        // A null block leaves this record unchanged, and a block of any other type throws
        // ExceptionBase.
        if (block == null)
        {
            return;
        }

        PaletteRecord other = block as PaletteRecord;
        if (other == null)
        {
            throw new ExceptionBase(StringTable.GetString(1522882415));
        }

        // Calling GetEntries runs the other record's Load before its fields are read directly
        // below.
        int lengthAsInt = other.GetEntries().GetCount();
        this.entries = new PaletteEntryList(lengthAsInt);
        for (int i = 0; i < lengthAsInt; i++)
        {
            PaletteEntry e = other.entries.GetAt(i);
            // Pairs are copied into a new list and the trailing array is cloned, so later changes
            // to either record do not reach the other.
            this.entries.Add(new PaletteEntry(e.GetKey(), e.GetValue()));
        }

        this.trailingValues = (short[]) other.trailingValues.Clone();
        this.lastKey = other.lastKey;
    }

    internal PaletteRecord(FontFile font, TrueTypeFont owner)
        : base(font, owner)
    {
    }

    internal PaletteRecord(LayoutContext context, uint tag, uint offset, uint length)
        : base(context, tag, offset, length)
    {
    }

    /// <summary>
    /// Stores the given list and array without copying, so they are shared with the caller.
    /// </summary>
    internal void Assign(PaletteEntryList entries, short[] trailingValues, ushort lastKey)
    {
        this.entries = entries;
        this.trailingValues = trailingValues;
        this.lastKey = lastKey;
    }

    /// <summary>
    /// This is a value type: GetAt returns a copy, so calling SetKey or SetValue on that copy
    /// leaves the list unchanged; SetAt stores a change back.
    /// </summary>
    public struct PaletteEntry
    {
        private ushort key;
        private short value;


        internal PaletteEntry(ushort key, short value)
        {
            this.value = value;
            this.key = key;
        }


        public ushort GetKey()
        {
            return key;
        }


        internal void SetKey(ushort key)
        {
            this.key = key;
        }


        public short GetValue()
        {
            return value;
        }


        internal void SetValue(short value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// GetList returns the inner list itself, so changes made through it affect this object.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    public sealed class PaletteEntryList
    {
        private List<PaletteEntry> items;

        internal PaletteEntryList(int capacity)
        {
            items = new List<PaletteEntry>(capacity);
        }

        internal PaletteEntryList()
        {
            items = new List<PaletteEntry>();
        }

        public int GetCount()
        {
            return items.Count;
        }

        public PaletteEntry GetAt(int index)
        {
            return items[index];
        }

        internal void SetAt(int index, PaletteEntry entry)
        {
            items[index] = entry;
        }

        internal void Add(PaletteEntry entry)
        {
            items.Add(entry);
        }

        internal List<PaletteEntry> GetList()
        {
            return this.items;
        }
    }
}
