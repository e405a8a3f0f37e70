/*
 * Parses one binary section. After a 255 marker byte, it reads tagged chunks until count bytes
 * past the starting position have been consumed. Entries, headers, records, a string pool and a
 * keyed string table are buffered, while style data goes straight to the owner document. Once the
 * loop ends, buffered data becomes names (kept here and returned by GetNames) and key-IV pairs and
 * frame descriptors (set on the owner). The reader and owner are held in fields for the chunk
 * methods, so those methods only work during ReadSection.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

internal sealed class SectionReader3
{
    private BinaryReader mReader;
    private Document mOwner;
    /// <summary>
    /// None of these collections is ever cleared, so a second ReadSection on the same instance adds
    /// to the results of the first.
    /// </summary>
    private readonly List<FormatRecord> mFormatRecords = new List<FormatRecord>();
    private readonly List<FirstEntry> mFirstEntries = new List<FirstEntry>();
    private readonly List<RecordHeader7> mRecordHeaders = new List<RecordHeader7>();
    private readonly StringPool mStringPool = new StringPool();
    private readonly IndexedList<string> mStrings = new IndexedList<string>();
    private readonly IList<string> mNames = new List<string>();

    public SectionReader3()
    {
    }

    /// <param name="reader">The reader.</param>
    /// <param name="count">Number of bytes in the section.</param>
    /// <param name="owner">Owner document.</param>
    internal void ReadSection(BinaryReader reader, int count, Document owner)
    {
        // An empty section returns without reading a byte or touching the owner.
        if (count == 0)
        {
            return;
        }

        mReader = reader;
        mOwner = owner;

        int baseOffset = (int)reader.BaseStream.Position;
        // A wrong marker returns after consuming just that byte, and nothing is applied to the
        // owner.
        if (reader.ReadByte() != 255)
        {
            return;
        }

        // The marker byte counts toward count. For example, start 100 and count 50 keep the loop
        // running while the position is below 150. A chunk is not cut off at this limit; the check
        // runs only between chunks.
        int maxOffset = baseOffset + count;
        while (reader.BaseStream.Position < maxOffset)
        {
            SectionKind chunk = (SectionKind)reader.ReadByte();
            switch (chunk)
            {
                case SectionKind.Entries:
                    this.ReadFirstEntries();
                    break;
                case SectionKind.Headers:
                    this.ReadRecordHeaders();
                    break;
                case SectionKind.Records:
                case SectionKind.RecordsExtended:
                    this.ReadFormatRecords();
                    break;
                case SectionKind.Pool:
                    this.ReadStringPool();
                    break;
                case SectionKind.Strings:
                    this.ReadStringTable();
                    break;
                case SectionKind.Styles:
                    this.ReadStyles();
                    break;
                // Index and any kind not listed read no payload, so the next byte is taken as the
                // next kind.
                case SectionKind.Index:
                    break;
            }
        }

        // These steps run after the loop because names and key-IV pairs read from the string pool,
        // and frame descriptors read from the string table. That way the chunk order in the stream
        // does not matter.
        this.ResolveNames();
        this.ApplyKeyIvPairs();
        this.ApplyFrameDescriptors();
    }

    internal IList<string> GetNames()
    {
        return mNames;
    }

    private void ReadFirstEntries()
    {
        int count = mReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            mFirstEntries.Add(new FirstEntry(mReader));
        }
    }

    private void ReadRecordHeaders()
    {
        int count = mReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            mRecordHeaders.Add(new RecordHeader7(mReader));
        }
    }

    private void ReadFormatRecords()
    {
        int count = mReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            mFormatRecords.Add(new FormatRecord(mReader));
        }
    }

    private void ReadStringPool()
    {
        // Load receives the current position and int.MaxValue as its bounds. The loop then
        // continues from wherever Load leaves the stream.
        mStringPool.Load(mReader, (int)mReader.BaseStream.Position, int.MaxValue);
    }

    private void ReadStringTable()
    {
        // The count is 16-bit, so one table chunk holds at most 65535 entries.
        int count = mReader.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            this.ReadStringTableEntry();
        }
    }

    private void ReadStringTableEntry()
    {
        int key = mReader.ReadUInt16();
        string value = BinaryStringReader.ReadEncodedString(mReader, true, true);
        // A repeated key overwrites the earlier string.
        mStrings[key] = value;
    }

    private void ReadStyles()
    {
        // Steps back over the kind byte so that StyleReader2 reads the section from its tag.
        mReader.BaseStream.Position -= 1;
        StyleReader2 styleReader = new StyleReader2();
        mOwner.SetStyleData(styleReader.ExtractSection(mReader));
    }

    private void ResolveNames()
    {
        if (mFirstEntries.Count == 0)
        {
            return;
        }

        foreach (FirstEntry item in mFirstEntries)
        {
            mNames.Add(mStringPool.GetString(item.NameIndex));
        }
    }

    private void ApplyKeyIvPairs()
    {
        if (mRecordHeaders.Count == 0)
        {
            return;
        }

        // A fresh list replaces any list the owner already had, and one pair is appended per
        // header.
        mOwner.SetItems(new List<KeyIvPair>());

        foreach (RecordHeader7 item in mRecordHeaders)
        {
            // Flagged headers, and indices at or beyond the pool count, still yield an empty pair
            // so positions match the headers. For example, with a pool count of 3, index 3 gives
            // an empty pair.
            KeyIvPair l = !item.IsFlagged && mStringPool.GetCount() > item.Index
                ? new KeyIvPair(item.Tag, mStringPool.GetEntry(item.Index))
                : new KeyIvPair();
            mOwner.GetKeyIvPairs().Add(l);
        }
    }

    private void ApplyFrameDescriptors()
    {
        if (mFormatRecords.Count == 0)
        {
            return;
        }

        mOwner.SetItems(new List<FrameDescriptor>());

        foreach (FormatRecord record in mFormatRecords)
        {
            // Each record resolves its strings through the keyed table filled by ReadStringTable.
            FrameDescriptor l = record.ToRecord(mStrings);
            mOwner.GetFrameDescriptors().Add(l);
        }
    }
}
