/*
 * Keeps seven named sub-records in a dictionary: the first four names map to HeaderRecord2 objects
 * and the last three to FillStyleRecord objects, all created by the constructor before any option
 * is set. The numbered option and flag accessors reach those records by their index in entryNames
 * and cast them to the matching type. GetFlags adds the entries' minimum payload sizes to a fixed
 * base and aligns the sum. ReadFields writes a header, the count, every entry and then alignment
 * padding to the stream. AddEntry can replace one of the seven or add further records, which
 * ReadFields writes after the named ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelneNo;


[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ConfigurationBlock : BinaryRecordBase
{
    /// <summary>
    /// Order matters: indexes 0 to 3 must stay header records and 4 to 6 fill-style records,
    /// matching InitializeEntries and the casts in the accessors below.
    /// </summary>
    [Serialized] private string[] entryNames = new string[]
        {StringTable.GetString(1522723110), StringTable.GetString(1522723115), StringTable.GetString(1522723100), StringTable.GetString(1522723073), StringTable.GetString(1522723317), StringTable.GetString(1522723326), StringTable.GetString(1522907319)};

    /// <summary>
    /// The capacity of 7 matches the seven names; AddEntry can grow the dictionary past it.
    /// </summary>
    [Serialized] private Dictionary<string, WmfObjectBase> entries = new Dictionary<string, WmfObjectBase>(7);


    [DefaultConstructor]
    public ConfigurationBlock()
    {
        // Must run before the two Set calls, because they look the records up by name and would
        // throw KeyNotFoundException on an empty dictionary.
        InitializeEntries();
        // Only options 3 and 0 get defaults here (127 and 1); options 1 and 2 and the three flags
        // keep whatever their records start with.
        SetOption3(127);
        SetOption0(1);
    }


    public override int GetVersion()
    {
        return 1130841444;
    }


    public override int GetReserved()
    {
        return 6;
    }


    /// <summary>
    /// If AddEntry has replaced this name with a record of another type, the cast throws
    /// InvalidCastException; the same holds for every accessor below.
    /// </summary>
    public int GetOption0()
    {
        return ((HeaderRecord2)entries[entryNames[0]]).GetHeaderFlags();
    }


    public void SetOption0(int value)
    {
        ((HeaderRecord2)entries[entryNames[0]]).SetHeaderFlags(value);
    }


    public int GetOption1()
    {
        return ((HeaderRecord2)entries[entryNames[1]]).GetHeaderFlags();
    }


    public void SetOption1(int value)
    {
        ((HeaderRecord2)entries[entryNames[1]]).SetHeaderFlags(value);
    }


    public int GetOption2()
    {
        return ((HeaderRecord2)entries[entryNames[2]]).GetHeaderFlags();
    }


    public void SetOption2(int value)
    {
        ((HeaderRecord2)entries[entryNames[2]]).SetHeaderFlags(value);
    }


    public int GetOption3()
    {
        return ((HeaderRecord2)entries[entryNames[3]]).GetHeaderFlags();
    }


    public void SetOption3(int value)
    {
        ((HeaderRecord2)entries[entryNames[3]]).SetHeaderFlags(value);
    }


    public bool GetFlag0()
    {
        return ((FillStyleRecord)entries[entryNames[4]]).GetFlag();
    }


    public void SetFlag0(bool value)
    {
        ((FillStyleRecord)entries[entryNames[4]]).SetFlag(value);
    }


    public bool GetFlag1()
    {
        return ((FillStyleRecord)entries[entryNames[5]]).GetFlag();
    }


    public void SetFlag1(bool value)
    {
        ((FillStyleRecord)entries[entryNames[5]]).SetFlag(value);
    }


    public bool GetFlag2()
    {
        return ((FillStyleRecord)entries[entryNames[6]]).GetFlag();
    }


    public void SetFlag2(bool value)
    {
        ((FillStyleRecord)entries[entryNames[6]]).SetFlag(value);
    }


    public override int GetFlags()
    {
        // A fixed 22 plus the minimum payload of each non-null entry; for example, entries
        // totalling 100 give 122 before alignment.
        int size = 22;
        if (entries != null)
        {
            foreach (WmfObjectBase item in entries.Values)
            {
                if (item != null)
                {
                    size += item.GetMinPayloadSize();
                }
            }
        }

        size = Alignment.AlignUp(size);
        return size;
    }


    /// <summary>
    /// Despite its name, this method writes to the stream and ignores length. It writes a count of
    /// all entries, then the entries named in entryNames, then any extra key added through
    /// AddEntry.
    /// </summary>
    public override void ReadFields(StreamContainer stream, int length)
    {
        azvt(stream);
        // The start position lets PadToAlignment pad relative to where this block began.
        long start = stream.Position;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
        PsdStrings.WriteUnicodeString(stream, StringTable.GetString(1523033245));
        PrefixedValue prefixedValue = new PrefixedValue(StringTable.GetString(1522930163));
        prefixedValue.WriteTo(stream);
        // The count covers every entry, and the two loops below together write exactly that many
        // records, provided all seven named keys are present.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(entries.Count));
        string[] array = entryNames;
        foreach (string text in array)
        {
            entries[text].WriteRecord(stream);
        }

        foreach (KeyValuePair<string, WmfObjectBase> pair in entries)
        {
            // Skips the seven named keys, which the loop above has already written, so no record
            // appears twice.
            if (Array.IndexOf(entryNames, pair.Key) < 0)
            {
                pair.Value.WriteRecord(stream);
            }
        }

        Alignment.PadToAlignment(stream, start);
    }


    internal void AddEntry(WmfObjectBase entry)
    {
        // The key is the handler's text, so a matching name replaces an existing entry; that
        // replacement must keep the type the accessors cast to.
        entries[entry.GetHandler().GetText()] = entry;
    }


    private void InitializeEntries()
    {
        // Uses Add, so a second call would throw ArgumentException on the duplicate keys.
        for (int i = 0; i < 4; i++)
        {
            String text = entryNames[i];
            entries.Add(text, new HeaderRecord2(new PrefixedValue(text)));
        }

        for (int i = 4; i < 7; i++)
        {
            String text = entryNames[i];
            entries.Add(text, new FillStyleRecord(new PrefixedValue(text)));
        }
    }
} //end class ConfigurationBlock
