/*
 * Collects strings read by the base serializer, reports format version 1 and answers lookups past
 * the end with an empty string.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class StringListSerializer : CollectionSerializerBase
{
    private readonly List<string> entries = new List<string>();

    public StringListSerializer()
    {
    }

    protected override void ReadEntries(string value, BinaryReader reader)
    {
        // One byte gives a repeat count from 0 to 255, and the same value is added that many
        // times.
        for (int count = reader.ReadByte(), i = 0; i < count; i++)
            entries.Add(value);
    }

    protected override int GetVersion()
    {
        return 1;
    }

    internal string GetEntry(int index)
    {
        // Only indexes past the end map to empty; negative indexes go on to the list indexer.
        if (index >= entries.Count)
            return string.Empty;

        return entries[index];
    }
}
