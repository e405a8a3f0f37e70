/*
 * Parses a CFF-style font from the reader into the supplied CffFont in a single pass driven by
 * Read. It reads four header bytes, checks the offset size, fills the shared tables, and builds
 * the primary font from the first non-empty name. When IsValid is false, an encoding map is built;
 * otherwise each font-dict entry becomes a sub-font that shares the primary's tables. The
 * subroutine bias, name, title and file name are set last.
 */
using System.Text;

internal sealed class MetafileRecordProcessor
{
    /// <summary>
    /// The constructor passes this reader to every helper, so they all move one shared stream
    /// position.
    /// </summary>
    private BinaryStreamReader2 reader;

    private CffFont font;

    private TableWriter tableWriter;

    private StreamBlockLoader blockLoader;

    private ColorMapBuilder colorMapBuilder;

    private PaletteMapBuilder paletteMapBuilder;

    private PaletteReader2 paletteReader;

    public MetafileRecordProcessor(BinaryStreamReader2 a, CffFont b)
    {
        reader = a;
        font = b;
        tableWriter = new TableWriter(a);
        blockLoader = new StreamBlockLoader(this, a);
        colorMapBuilder = new ColorMapBuilder(b, a);
        paletteMapBuilder = new PaletteMapBuilder(b, a);
        paletteReader = new PaletteReader2(b, a);
    }

    public CffFont Read()
    {
        font.GetCache().GetHeader().GetVersion().SetMajorVersion(reader.ReadByte());
        font.GetCache().GetHeader().GetVersion().SetMinorVersion(reader.ReadByte());
        font.GetCache().GetHeader().GetVersion().SetHeaderSize(reader.ReadByte());
        int num;
        byte b = reader.ReadUnsignedByte();
        font.GetCache().GetHeader().GetVersion().SetOffsetSize(b);
        if (b < 0 || b > 4)
        {
            throw new MetafileFormatException(string.Format(StringDecoder.DecodeString(312646512), (object)b));
        }
        // Seeking to the declared header size skips any extra header bytes before the first table.
        reader.SeekToOffset(font.GetCache().GetHeader().GetVersion().GetHeaderSize());
        // No seek happens between these four calls, so each relies on the previous one leaving the
        // reader at the start of the next table.
        tableWriter.WriteTable(font.GetCache().GetNameTable());
        tableWriter.WriteTable(font.GetCache().GetTopDictTable());
        tableWriter.WriteTable(font.GetCache().GetStringTable());
        tableWriter.WriteTable(font.GetCache().GetGlobalSubrTable());
        // The primary font must exist before GetSubroutineBias runs, because that method reads its
        // top dict.
        font.SetPrimaryFont(new ContainerRef(true));
        int a, b2, c;
        string name;
        // c is the index of the chosen name and selects the matching top-dict entry, whose start
        // and length bound the block loaded next.
        FindFirstFontName(out c, out name);
        font.GetPrimaryFont().SetFontName(name);
        font.GetCache().GetTopDictTable().GetEntry(c, out a, out b2);
        blockLoader.LoadBlock(font.GetPrimaryFont(), font.GetCache().GetTopDictTable().GetData(), a, b2);
        reader.SeekToOffset(font.GetPrimaryFont().GetTopDict().GetCharStringsOffset());
        tableWriter.WriteTable(font.GetPrimaryFont().GetCharStrings());
        colorMapBuilder.BuildColorMap(font.GetPrimaryFont().GetCharset());
        if (!font.IsValid())
        {
            paletteMapBuilder.BuildColorMap(font.GetPrimaryFont().GetEncoding());
        }
        if (font.IsValid())
        {
            reader.SeekToOffset(font.GetPrimaryFont().GetTopDict().GetFontDictArrayOffset());
            tableWriter.WriteTable(font.GetPrimaryFont().GetFontDictArray());
            // Each sub-font shares the primary's charstrings, font-dict array and font-select
            // objects and loads only its own dict block.
            font.SetSubFonts(new ContainerRef[font.GetPrimaryFont().GetFontDictArray().GetCount()]);
            for (num = 0; num < font.GetPrimaryFont().GetFontDictArray().GetCount(); num++)
            {
                font.GetSubFonts()[num] = new ContainerRef(false);
                font.GetSubFonts()[num].SetCharStrings(font.GetPrimaryFont().GetCharStrings());
                font.GetSubFonts()[num].SetFontDictArray(font.GetPrimaryFont().GetFontDictArray());
                font.GetSubFonts()[num].SetFontSelect(font.GetPrimaryFont().GetFontSelect());
                font.GetPrimaryFont().GetFontDictArray().GetEntry(num, out a, out b2);
                blockLoader.LoadBlock(font.GetSubFonts()[num], font.GetPrimaryFont().GetFontDictArray().GetData(), a, b2);
            }
            paletteReader.ReadPalette(font.GetPrimaryFont().GetFontSelect());
        }
        // The count is cast to ushort, so 70000 wraps to 4464 and then gives a bias of 1131.
        font.GetCache().GetHeader().SetGlobalBias(GetSubroutineBias((ushort)font.GetCache().GetGlobalSubrTable().GetCount()));
        ApplyTitle(font.GetPrimaryFont());
        ApplyFileName(font.GetPrimaryFont());
        return font;
    }

    /// <summary>
    /// Returns 0 for charstring type 1; otherwise the bias is 107 below 1240 subroutines, 1131
    /// below 33900, and 32768 above that, so 1239 gives 107 and 1240 gives 1131.
    /// </summary>
    internal int GetSubroutineBias(ushort a)
    {
        int num;
        if (font.GetPrimaryFont().GetTopDict().GetCharStringType() == 1)
        {
            num = 0;
        }
        else if (a < 1240)
        {
            num = 107;
        }
        else if (a < 33900)
        {
            num = 1131;
        }
        else
        {
            num = 32768;
        }
        return num;
    }

    /// <summary>
    /// Decodes the first entry whose first byte is non-zero as ASCII; if the table is empty or
    /// every entry starts with zero, it returns index 0 and an empty name.
    /// </summary>
    private void FindFirstFontName(out int a, out string b)
    {
        Corner table = font.GetCache().GetNameTable();
        a = 0;
        b = string.Empty;
        for (int i = 0; i < table.GetCount(); i++)
        {
            table.GetEntry(i, out var sourceIndex, out var charCount);
            if (table.GetData()[sourceIndex] != 0)
            {
                b = Encoding.ASCII.GetString(table.GetData(), sourceIndex, charCount);
                a = i;
                break;
            }
        }
    }

    /// <summary>
    /// The name is always copied, but the title is set only when the full-name id is not -1 and the
    /// text encoding is a CharMapTable.
    /// </summary>
    private void ApplyTitle(ContainerRef a)
    {
        font.SetName(a.GetFontName());
        if (a.GetTopDict().GetFullNameId() != -1)
        {
            CharMapTable table = font.GetTextEncoding() as CharMapTable;
            if (table != null)
            {
                font.SetTitle2(table.GetString(a.GetTopDict().GetFullNameId()));
            }
        }
    }

    /// <summary>
    /// Follows the same rule as ApplyTitle, using the family-name id.
    /// </summary>
    private void ApplyFileName(ContainerRef a)
    {
        if (a.GetTopDict().GetFamilyNameId() != -1)
        {
            CharMapTable table = font.GetTextEncoding() as CharMapTable;
            if (table != null)
            {
                font.SetFileName(table.GetString(a.GetTopDict().GetFamilyNameId()));
            }
        }
    }
}
