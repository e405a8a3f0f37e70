/*
 * Gathers the state for a decoder: byte and token readers, an output writer, a state table, a
 * checksum, code and length tables, a Huffman tree, an export writer, three memory streams, a bit
 * count and a table of unsigned values. Only the constructor does any work, filling the settings
 * dictionary from SettingsFactory. The two name arrays are filled once per type from StringTable
 * lookups.
 */
using System.Collections;
using System.IO;

internal sealed class BitDeflateDecoder
{
    private ByteReader3 byteReader;

    private ComparerSortedList sortedList;

    private TokenReader tokenReader;

    private OutputWriter outputWriter;

    private StateTable stateTable;

    private Checksum checksum;

    private FontHeader fontHeader;

    private CodeTable codeTable;

    private LengthCounts lengthCounts;

    private HuffmanTree huffmanTree;

    private BinaryExportWriter exportWriter;

    private MemoryStream firstStream;

    private MemoryStream secondStream;

    private MemoryStream thirdStream;

    private int bitCount;

    private readonly IDictionary settings;

    private uint[] table;

    public BitDeflateDecoder()
    {
        settings = SettingsFactory.Create();
    }

    private static readonly string[] primaryNames = new string[]
    {
        StringTable.GetString(1625714227), StringTable.GetString(1625714222), StringTable.GetString(1625714201),
        StringTable.GetString(1625714196), StringTable.GetString(1625714191), StringTable.GetString(1625714426),
        StringTable.GetString(1625714421), StringTable.GetString(1625714400), StringTable.GetString(1625714395)
    };

    private static readonly string[] secondaryNames = new string[]
    {
        StringTable.GetString(1625714390), StringTable.GetString(1625666063), StringTable.GetString(1625714369), StringTable.GetString(1625714364)
    };

    /// <summary>
    /// Twenty-one counts that rise in order from 0 to 4.
    /// </summary>
    private static readonly int[] extraBits =
    {
        0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4
    };
}
