/*
 * Holds a reader and block info, and creates an empty, string-keyed SortedDictionary of
 * ResourceTableWriter.TableEntry. The explicit ITableReader implementation returns that same new
 * dictionary through the interface's RecordHeader3 return type.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;

internal sealed class SortedResourceProvider : ITableReader
{
    private BigEndianReader2 reader;

    private SizedBlockInfo blockInfo;

    public SortedResourceProvider(BigEndianReader2 reader, SizedBlockInfo blockInfo)
    {
        this.reader = reader;
        this.blockInfo = blockInfo;
    }

    public SortedDictionary<string, ResourceTableWriter.TableEntry> CreateResourceMap()
    {
        // Each call returns a new, empty map, so no entries are shared between calls.
        return new SortedDictionary<string, ResourceTableWriter.TableEntry>();
    }

    RecordHeader3 ITableReader.CreateResourceMap()
    {
        return CreateResourceMap();
    }
}
