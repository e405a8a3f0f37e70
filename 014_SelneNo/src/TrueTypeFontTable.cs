/*
 * Holds a font in memory as one header plus a set of tagged table entries; the base is built with
 * format TTF and a null stream source, and contents are added through SetHeader and AddEntry.
 * AddEntry files every entry under its tag, replacing any earlier entry with the same tag, and
 * also files IndexedTableEntry instances under their index in a second dictionary. The family name
 * and the locale names both come from the header's name, so SetHeader must be called before
 * GetFamilyNameText or GetLocaleNames. The nested classes are plain mutable holders with matching
 * get and set pairs.
 */
using System.Collections.Generic;

internal sealed class TrueTypeFontTable : FontFile
{
    /// <summary>
    /// An entry that carries seven short values alongside its tag and raw bytes; the values are
    /// stored as given and never checked against the data.
    /// </summary>
    public sealed class GlyphMetricsTable : TrueTypeFontTable.TableEntry
    {
        private short field0;

        private short field1;

        private short field2;

        private short field3;

        private short field4;

        private short field5;

        private short field6;

        public GlyphMetricsTable(int tag, short value0, short value1, short value2, short value3, short value4, short value5, short value6, byte[] data) : base(tag, data)
        {
            this.field0 = value0;
            this.field1 = value1;
            this.field2 = value2;
            this.field3 = value3;
            this.field4 = value4;
            this.field5 = value5;
            this.field6 = value6;
        }

        public short GetField0()
        {
            return this.field0;
        }

        public void SetField0(short value)
        {
            this.field0 = value;
        }

        public short GetField1()
        {
            return this.field1;
        }

        public void SetField1(short value)
        {
            this.field1 = value;
        }

        public short GetField2()
        {
            return this.field2;
        }

        public void SetField2(short value)
        {
            this.field2 = value;
        }

        public short GetField3()
        {
            return this.field3;
        }

        public void SetField3(short value)
        {
            this.field3 = value;
        }

        public short GetField4()
        {
            return this.field4;
        }

        public void SetField4(short value)
        {
            this.field4 = value;
        }

        public short GetField5()
        {
            return this.field5;
        }

        public void SetField5(short value)
        {
            this.field5 = value;
        }

        public short GetField6()
        {
            return this.field6;
        }

        public void SetField6(short value)
        {
            this.field6 = value;
        }
    }

    public sealed class IndexedTableEntry : TrueTypeFontTable.TableEntry
    {
        private int index;

        private short flags;

        public IndexedTableEntry(int tag, int index, byte[] data, short flags) : base(tag, data)
        {
            this.index = index;
            this.flags = flags;
        }

        public int GetIndex()
        {
            return this.index;
        }

        /// <summary>
        /// Changing the index after AddEntry does not move the entry in indexedEntries, which still
        /// holds it under the old key.
        /// </summary>
        public void SetIndex(int value)
        {
            this.index = value;
        }

        public short GetFlags()
        {
            return this.flags;
        }

        public void SetFlags(short value)
        {
            this.flags = value;
        }
    }

    /// <summary>
    /// Takes its two values as short but stores and returns them as int, so the setters accept
    /// values outside the short range.
    /// </summary>
    public sealed class NumericFontHeader : TrueTypeFontTable.FontHeader
    {
        private int value0;

        private int value1;

        public NumericFontHeader(string name, float left, float top, float right, float bottom, short value0, short value1) : base(name, left, top, right, bottom)
        {
            this.value0 = value0;
            this.value1 = value1;
        }

        public int GetValue0()
        {
            return this.value0;
        }

        public void SetValue0(int value)
        {
            this.value0 = value;
        }

        public int GetValue1()
        {
            return this.value1;
        }

        public void SetValue1(int value)
        {
            this.value1 = value;
        }
    }

    /// <summary>
    /// A header with an enabled flag and raw bytes; GetData returns the held array itself, so
    /// changes a caller makes to it show through here.
    /// </summary>
    public sealed class BinaryFontHeader : TrueTypeFontTable.FontHeader
    {
        private byte[] data;

        private bool isEnabled;

        public BinaryFontHeader(bool isEnabled, string name, float left, float top, float right, float bottom, byte[] data) : base(name, left, top, right, bottom)
        {
            this.isEnabled = isEnabled;
            this.data = data;
        }

        internal byte[] GetData()
        {
            return this.data;
        }

        internal void SetData(byte[] value)
        {
            this.data = value;
        }

        public bool GetIsEnabled()
        {
            return this.isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            this.isEnabled = value;
        }
    }

    /// <summary>
    /// Shared header data: a name and four float edges, which the constructor takes in left, top,
    /// right, bottom order.
    /// </summary>
    public abstract class FontHeader
    {
        private string name;

        private float left;

        private float top;

        private float right;

        private float bottom;

        public FontHeader(string name, float left, float top, float right, float bottom)
        {
            this.name = name;
            this.left = left;
            this.right = right;
            this.bottom = bottom;
            this.top = top;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
        }

        public float GetLeft()
        {
            return this.left;
        }

        public void SetLeft(float value)
        {
            this.left = value;
        }

        public float GetTop()
        {
            return this.top;
        }

        public void SetTop(float value)
        {
            this.top = value;
        }

        public float GetRight()
        {
            return this.right;
        }

        public void SetRight(float value)
        {
            this.right = value;
        }

        public float GetBottom()
        {
            return this.bottom;
        }

        public void SetBottom(float value)
        {
            this.bottom = value;
        }
    }

    /// <summary>
    /// Base for all entries: an int tag, which AddEntry uses as the key, and a raw byte array.
    /// </summary>
    public abstract class TableEntry
    {
        private byte[] data;

        private int tag;

        public TableEntry(int tag, byte[] data)
        {
            this.data = data;
            this.tag = tag;
        }

        public byte[] GetData()
        {
            return this.data;
        }

        public void SetData(byte[] value)
        {
            this.data = value;
        }

        public int GetTag()
        {
            return this.tag;
        }

        /// <summary>
        /// Changing the tag after AddEntry leaves the entry under its old key in taggedEntries.
        /// </summary>
        public void SetTag(int value)
        {
            this.tag = value;
        }
    }

    /// <summary>
    /// Stays null until SetHeader is called, and GetFamilyNameText dereferences it without a check.
    /// </summary>
    private TrueTypeFontTable.FontHeader header;

    /// <summary>
    /// Holds only IndexedTableEntry items, keyed by their index.
    /// </summary>
    private Dictionary<int, TrueTypeFontTable.TableEntry> indexedEntries = new Dictionary<int, TrueTypeFontTable.TableEntry>();

    /// <summary>
    /// Holds every added entry, keyed by tag.
    /// </summary>
    private Dictionary<int, TrueTypeFontTable.TableEntry> taggedEntries = new Dictionary<int, TrueTypeFontTable.TableEntry>();

    public TrueTypeFontTable() : base(FontFormat.TTF, (StreamSource3)null)
    {
    }

    public override string GetFamilyNameText()
    {
        return this.GetHeader().GetName();
    }

    public override LocaleNameMap GetLocaleNames()
    {
        // Builds a new map from the family name on each call.
        return new LocaleNameMap(this.GetFamilyNameText());
    }

    public void SetHeader(TrueTypeFontTable.FontHeader value)
    {
        this.header = value;
    }

    public void AddEntry(TrueTypeFontTable.TableEntry value)
    {
        // Uses indexer assignment rather than Add, so a duplicate tag overwrites the earlier entry
        // instead of throwing.
        this.taggedEntries[value.GetTag()] = value;
        // Example: an IndexedTableEntry with tag 5 and index 2 lands in taggedEntries[5] and
        // indexedEntries[2]; a GlyphMetricsTable with tag 5 added later replaces it in
        // taggedEntries only and leaves indexedEntries[2] in place.
        TrueTypeFontTable.IndexedTableEntry indexedEntry = value as TrueTypeFontTable.IndexedTableEntry;
        if (indexedEntry != null)
        {
            this.indexedEntries[indexedEntry.GetIndex()] = value;
        }
    }

    /// <summary>
    /// Returns the live dictionaries rather than copies, so callers can change the font's entries
    /// directly.
    /// </summary>
    internal Dictionary<int, TrueTypeFontTable.TableEntry> GetIndexedEntries()
    {
        return this.indexedEntries;
    }

    internal Dictionary<int, TrueTypeFontTable.TableEntry> GetTaggedEntries()
    {
        return this.taggedEntries;
    }

    internal TrueTypeFontTable.FontHeader GetHeader()
    {
        return this.header;
    }
}
