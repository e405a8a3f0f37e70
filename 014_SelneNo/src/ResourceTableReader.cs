/*
 * Reads a table of named entries from a big-endian source at a fixed offset. GetEntries reads the
 * header, then all entry descriptors, and validates them against the header before reading any
 * record. It returns the records sorted by ordinal comparison of their names.
 */
using System.Collections.Generic;

internal sealed class ResourceTableReader : OffsetTableReader, IResourceMap
{
    private BigEndianReader5 collection;
    private readonly uint collectionOffset;
    private ResourceHeader chunk;
    public ResourceTableReader(BigEndianReader5 metadataCollection, uint metadataOffset)
    {
        collection = metadataCollection;
        collectionOffset = metadataOffset;
    }

    public SortedDictionary<string, TrueTypeFontWriter.TableEntry> GetEntries()
    {
        var headers = new SortedDictionary<string, TrueTypeFontWriter.TableEntry>(System.StringComparer.Ordinal);
        chunk = new ResourceHeader();
        chunk.acul(collectionOffset);
        ReadHeader(collection, chunk);

        if (chunk.acus() != 0)
        {
            // A non-zero acus value rejects the whole table before any entry is read.
            throw new ParseException4(StringTable.GetString(1522892533));
        }

        var rdfEntryMetadata = new OffsetTableReader.TableEntry[chunk.acuq()];
        for (var i = 0; i < chunk.acuq(); i++)
        {
            rdfEntryMetadata[i] = ReadEntry(collection);
        }

        ValidateEntries(rdfEntryMetadata, chunk);
        for (var i = 0; i < chunk.acuq(); i++)
        {
            // When entries share a name, only the last record read is kept.
            headers[rdfEntryMetadata[i].GetName()] = ReadRecord(collection, rdfEntryMetadata[i]);
        }

        return headers;
    }

	public ResourceHeader GetRoot()
	{
		// Null until GetEntries has run; each call to GetEntries replaces it.
		return chunk;
	}
}
