using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class EntryTable : IDeserializable
{
    private readonly ModuleContext mContext;
    private readonly BinaryReader mReader;
    internal static bool Enabled;
    private readonly List<CacheEntry> mEntries = new List<CacheEntry>();
    private readonly List<BlockRecord> mRawData = new List<BlockRecord>();

    internal EntryTable()
    {
    }

    /// <summary>
    /// Initializes a new instance of this class and reads the entry table.
    /// </summary>
    /// <param name="docLoadingArg">Loading parameters already prepared.</param>
    /// <param name="reader">Stream to read from.</param>
    /// <param name="storeRawData">Whether to store raw data of the records that precede the table.</param>
    /// <exception cref="T:System.InvalidOperationException">The table is corrupted.</exception>
    internal EntryTable(DocumentContext6 docLoadingArg, BinaryReader reader, bool storeRawData)
    {
        mContext = docLoadingArg.Module;
        if (docLoadingArg.Header.Fib.TableLength > 0)
        {
            mReader = reader;
            reader.BaseStream.Seek((long)docLoadingArg.Header.Fib.TableOffset, SeekOrigin.Begin);
            // Records tagged 1 are length-prefixed blocks before the table, tag 2 starts the
            // table, and any other tag means the data is corrupt. The loop only ends through a
            // return or an exception.
            while (true)
            {
                int num = reader.ReadByte();
                switch (num)
                {
                    case 1:
                        {
                            int num2 = reader.ReadInt16();
                            if (storeRawData)
                            {
                                mRawData.Add(new BlockRecord(reader, num2));
                            }
                            else
                            {
                                // Skip the block's bytes so the next tag byte is read in step.
                                reader.BaseStream.Position += num2;
                            }

                            break;
                        }

                    case 2:
                        // The early return means a stored table never gets the default entries
                        // below. mReader is set only on this path, and Load depends on it.
                        Load();
                        return;
                    default:
                        throw new InvalidOperationException(StringTable.GetString(1247585600));
                }
            }
        }

        // No stored table: one entry for the main part, and an optional second entry right after
        // it. With MainLength 100, ExtraLength 20 and StartPosition 512, this gives 0–100 at 512
        // and 100–120 at 612.
        mEntries.Add(new CacheEntry(0, docLoadingArg.MainLength, docLoadingArg.StartPosition, false));
        if (!docLoadingArg.IgnoreExtra && docLoadingArg.ExtraLength > 0)
        {
            mEntries.Add(new CacheEntry(docLoadingArg.MainLength, docLoadingArg.MainLength + docLoadingArg.ExtraLength, docLoadingArg.StartPosition + docLoadingArg.MainLength, false));
        }
    }

    /// <summary>
    /// Writes the entries to the stream.
    /// </summary>
    /// <param name="writer">Stream.</param>
    internal void Save(BinaryWriter writer)
    {
        BaseOptions table = new BaseOptions(CacheEntry.OpName);
        foreach (CacheEntry entry in mEntries)
        {
            table.Add(entry.GetRange().GetStart(), entry.GetRange().GetEnd(), entry);
        }

        // Tag 2 is the same marker the reading constructor looks for.
        writer.Write((byte)2);
        writer.Write((uint)table.GetStructureSize());
        table.Write(writer);
    }

    /// <summary>
    /// Returns the first entry whose range contains id, or -1 if none does.
    /// </summary>
    internal int FindIndex(int id)
    {
        for (int i = 0; i < mEntries.Count; i++)
        {
            if (this[i].GetRange().Contains(id))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Reads the table from the current stream position.
    /// </summary>
    private void Load()
    {
        int startOffset = mReader.ReadInt32();
        RecordLoader.LoadTable(mReader, startOffset, CacheEntry.OpName, this, StringTable.GetString(1247585567));
    }

    /// <summary>
    /// Reads one entry from the table.
    /// </summary>
    /// <param name="stream">Stream.</param>
    /// <param name="index">
    /// Index of the element in the table.
    /// </param>
    /// <param name="totalLength">
    /// Total length.
    /// </param>
    void IDeserializable.Deserialize(BinaryReader stream, int index, int totalLength)
    {
        CacheEntry entry = new CacheEntry(stream, index, totalLength, mRawData, mContext);
        mEntries.Add(entry);
    }

    /// <summary>
    /// Adds a new entry to the table.
    /// </summary>
    internal int AddEntry(CacheEntry entry)
    {
        mEntries.Add(entry);
        // The returned index works with the indexer.
        return mEntries.Count - 1;
    }

    /// <summary>
    /// List of entries.
    /// </summary>
    [IndexerName("Entry")]
    internal CacheEntry this[int index] => mEntries[index];

    /// <summary>
    /// Gets the entry count.
    /// </summary>
    /// <returns>Entry count.</returns>
    internal int EntryCount()
    {
        return mEntries.Count;
    }
}
