/// <summary>
/// Reads a table directory starting at the given offset. GetEntries fills a fresh SlotStore from
/// the header and throws ContainerException if slot 5 is nonzero. It then reads as many entry
/// records as slot 4 gives, validates them, and reads each entry's data into a dictionary ordered
/// by ordinal name, where a repeated name keeps the last data read. GetIndex returns that store,
/// which is null before the first GetEntries call.
/// </summary>
internal sealed class SectionReader : TableReader, ISymbolTable
{
    private BinaryStreamReader reader;

    private uint offset;

    private SlotStore slots;

    public SectionReader(BinaryStreamReader reader, uint offset)
    {
        this.reader = reader;
        this.offset = offset;
    }

    public System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> GetEntries()
    {
        System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> result = new System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry>(System.StringComparer.Ordinal);
        slots = new SlotStore();
        slots.SetSlot1(offset);
        ReadHeader(reader, slots);
        if (slots.GetSlot5() != 0) {
            throw new ContainerException(StringDecoder.DecodeString(312484602));
        }

        System.Collections.Generic.List<TableReader.TableEntry> entryList = new System.Collections.Generic.List<TableReader.TableEntry>();
        for (int i = 0; i < (long)(ulong)slots.GetSlot4(); i++) {
            entryList.Add(ReadEntry(reader));
        }

        TableReader.TableEntry[] tableEntries = entryList.ToArray();

        ValidateEntries(tableEntries, slots);
        for (int j = 0; j < (long)(ulong)slots.GetSlot4(); j++) {
            result[tableEntries[j].GetName()] = ReadEntryData(reader, tableEntries[j]);
        }

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SlotStore GetIndex()
    {
        return slots;
    }
}
