/*
 * Connects a StringCollection to the shared serializer base. Each static helper wraps the target
 * collection in a new instance and hands the work to an inherited routine. On read, the base
 * passes each decoded string to ReadItem, which appends it in arrival order. On write, the base
 * gets the item count and a header size of zero, then WriteItems emits every entry.
 */
using System.Collections.Specialized;
using System.IO;

internal sealed class CollectionSerializer : CollectionSerializerBase {
    private readonly StringCollection entries;

    internal CollectionSerializer(StringCollection entries) {
        this.entries = entries;
    }

    internal static void ReadEntries(BinaryReader reader, ItemCounter counter, StringCollection entries) {
        new CollectionSerializer(entries).atih(reader, counter.aszt, counter.aszu);
    }

    /// <summary>
    /// This takes the same atii path as ReadEntriesRaw, with the counter's aszt and aszu as offset
    /// and length. ReadEntries instead goes through atih.
    /// </summary>
    internal static void ReadEntriesFromContext(BinaryReader reader, ItemCounter counter, StringCollection entries) {
        CollectionSerializer.ReadEntriesRaw(reader, counter.aszt, counter.aszu, entries);
    }

    internal static void ReadEntriesRaw(BinaryReader reader, int offset, int length, StringCollection entries) {
        new CollectionSerializer(entries).atii(reader, offset, length);
    }

    internal static int WriteEntries(BinaryWriter writer, StringCollection entries) {
        return new CollectionSerializer(entries).atih(writer, false);
    }

    protected override void ReadItem(string item, BinaryReader reader) {
        this.entries.Add(item);
    }

    protected override int GetItemCount() {
        return this.entries.Count;
    }

    protected override int GetHeaderSize() {
        return 0;
    }

    protected override void WriteItems(BinaryWriter writer) {
        foreach (string entry in this.entries)
            CollectionSerializerBase.atih(entry, writer);
    }
}
