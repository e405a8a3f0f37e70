/*
 * Reads one worksheet's token stream into the sheet objects held by the conversion context.
 * ReadSheet walks the root's children and compares each element name with StringPool entries to
 * pick a Read method. Most Read methods first test one bit of flags, which the constructor sets
 * from the context. If the bit is clear, or the element is empty, they call ajhx and return. Cell
 * loading shares state across ReadSheetData, ReadRow, BeginRow, ReadCell and EndRow: rowBuffer,
 * cellIndex, defaultCell, cellValue and cellToken. Formulas whose range fails bhmb wait in
 * pendingFormulas, and FillPendingFormulas, FlushPendingRow and FindPendingFormula copy them into
 * the later cells and rows of that range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed partial class SheetParser
{
    /// <summary>
    /// Shared parse context. The code uses it for the workbook (bdhs), the lazily created formula
    /// helper bdie, style index resolution through bdix, and the code-name table bdiq that
    /// ReadSheetProperties keeps unique.
    /// </summary>
    private ParserContext2 context;
    private Worksheet3 sheet;
    private Worksheet2 worksheet;
    private RowCollection2 rows;
    /// <summary>
    /// Row store of the worksheet. ReadSheetData fetches it again from aifw after calling aifk, and
    /// tests whether it is a NodeList; EndRow branches on that test.
    /// </summary>
    private IMatrixSource cells;
    /// <summary>
    /// Row that cells already held for the row being read. BeginRow sets it when mwt finds the row,
    /// copies its content into rowBuffer, and EndRow writes the merged result back into it.
    /// </summary>
    private ValueBuffer existingRow;
    private ConversionContext conversion;
    private bool isNodeList;
    private NodeList nodeList;
    /// <summary>
    /// Staging buffer for the current row, taken from nodeList. Every cell write from ReadCell and
    /// from the pending-formula code goes here first; EndRow then inserts it or copies it into
    /// existingRow.
    /// </summary>
    private ValueBuffer rowBuffer;
    private Row currentRow;
    /// <summary>
    /// Bit mask of record kinds to import. Each reader tests its own bit and skips its element when
    /// the bit is clear. It is int.MaxValue when the context has no bdic.
    /// </summary>
    private RecordFlags flags;
    /// <summary>
    /// Optional filter queried with bfga for sheets, row indices, rows and cells, and with bfgb for
    /// columns. hasFilter caches filter != null, so every filter call is guarded by it.
    /// </summary>
    private iuu filter;
    private bool hasFilter;
    /// <summary>
    /// Maps the shared-index attribute string to the first formula read with that index. Later
    /// cells that give only the index receive a copy of it in ReadCell.
    /// </summary>
    private Hashtable sharedFormulas;
    /// <summary>
    /// Formulas whose range fails bhmb, kept until the reader has copied them into the rest of
    /// their range. An entry is removed once a pass reaches its last column on or after its last
    /// row (bhlx), or once the current row index moves past bhlx.
    /// </summary>
    private List<FormulaCell2> pendingFormulas;
    private IItemStore stringStore;
    /// <summary>
    /// Row cursor for the sheet data. andf holds the zero-based row index. ReadSheetData advances
    /// it after each row element, and the flush loops advance it while they fill rows that have no
    /// element.
    /// </summary>
    private BorderInfo rowInfo;
    /// <summary>
    /// Value slot of the cell being read. PrepareCell gets it from rowBuffer.Extract; SetCellValue
    /// and ApplyCellToken change it; CommitCell stores it back.
    /// </summary>
    private CellValue2 cellValue;
    /// <summary>
    /// Result of cells.mwt for the current row: non-negative when the row already exists, otherwise
    /// an encoded insert position that EndRow decodes as -rowIndex - 1. The previous value is
    /// passed back to mwt as a hint.
    /// </summary>
    private int rowIndex;
    /// <summary>
    /// Position of the current cell inside rowBuffer. It is reset to -1 for each row and handed to
    /// SearchRange as a starting hint, so cells read left to right search from the last position.
    /// </summary>
    private int cellIndex;
    /// <summary>
    /// Style index per column, 16384 slots preset to 15 and overwritten by ReadColumn. An empty
    /// cell with a style is kept only when its style differs from its column's entry here, or from
    /// the row style when the row carries one.
    /// </summary>
    private int[] columnStyles;
    private bool nameVisibilityFlag;
    private TokenStreamParser entryParser;
    /// <summary>
    /// Parsed pieces of the current cell until ApplyCellToken moves them into cellValue: cafi is
    /// the type code from the 't' attribute, cafj marks an empty value (1), cafk is the value kind
    /// and cafl the value.
    /// </summary>
    private juh cellToken;
    /// <summary>
    /// Per-kind import switches. All start true; importStyles first follows the workbook setting
    /// bsln, and then all six are replaced from flags when the context has bdic.
    /// </summary>
    private bool importStyles = true;
    private bool importNumbers = true;
    private bool importFormulas = true;
    private bool importBooleans = true;
    private bool importErrors = true;
    private bool importStrings = true;
    private BorderInfo currentRowInfo = new BorderInfo();
    /// <summary>
    /// Template cell reused for every cell of every row. aktq is the running column, aktr the style
    /// index (reset to 15 per cell), and aktu is taken from the attribute named "ph". PrepareCell
    /// stores it into rowBuffer before the cell's value is read.
    /// </summary>
    private CellValue2 defaultCell = new CellValue2();
    /// <summary>
    /// Highest column index kept by CommitCell. It stays -1 until a cell is kept, and ReadSheetData
    /// passes it to aifk when the sheet data ends.
    /// </summary>
    private int maxColumn = -1;

    /// <summary>
    /// Captures the sheet, its worksheet and row stores from the conversion context, then derives
    /// the import switches and flag mask from the parse context.
    /// </summary>
    internal SheetParser(ParserContext2 a, ConversionContext b)
    {
        context = a;
        conversion = b;
        sheet = b.ajqb;
        worksheet = sheet.opj();
        cells = worksheet.aifw();
        rows = worksheet.aify();
        sharedFormulas = new Hashtable();
        pendingFormulas = new List<FormulaCell2>(5);
        stringStore = context.bdhs.GetWorksheets().bctj;
        importStyles = !context.bdhs.GetSettings().bsln;
        // One slot for each column index from 0 to 16383, the same range ReadCell accepts. The
        // preset 15 matches the default style ReadColumn assigns when a column gives no usable
        // style.
        columnStyles = new int[16384];
        for (int i = 0; i < columnStyles.Length; i++)
        {
            columnStyles[i] = 15;
        }
        if (a.bdic == null)
        {
            // int.MaxValue sets every bit except the sign bit. Every (flags & bit) test in this
            // class uses a positive bit, so all record kinds are read when there is no bdic.
            flags = (RecordFlags)int.MaxValue;
            filter = null;
            hasFilter = false;
        }
        else
        {
            flags = a.bdid;
            filter = a.bdic.bmft();
            hasFilter = filter != null;
            // These six bits replace the defaults above, including the settings-based importStyles
            // value. Example: flags 36 turns on only numbers (4) and formulas (32), so styles,
            // strings, booleans and errors are dropped.
            importStyles = (flags & (RecordFlags)1) != 0;
            importNumbers = (flags & (RecordFlags)4) != 0;
            importFormulas = (flags & (RecordFlags)32) != 0;
            importBooleans = (flags & (RecordFlags)16) != 0;
            importErrors = (flags & (RecordFlags)8) != 0;
            importStrings = (flags & (RecordFlags)2) != 0;
        }
        nameVisibilityFlag = worksheet.aign() == (NameVisibility)1;
        cellToken = new juh();
    }

    /// <summary>
    /// Entry point for one sheet. It makes sure printSettings exists, reads the root attributes,
    /// then visits each child element and compares its name with the pooled names in turn. A child
    /// without a matching branch is passed to ajhx.
    /// </summary>
    internal void ReadSheet(TokenReader reader)
    {
        // Several readers write into printSettings (root attributes, sheet properties, alternate
        // content), so it must exist before any of them runs.
        if (sheet.printSettings == null)
        {
            sheet.printSettings = new PrintSettings();
        }
        if (!ReadRootAttributes(reader))
        {
            return;
        }
        // When ajig is true right after the root attributes, the method returns before
        // bdie.aisw(sheet) is called and before any child is visited.
        if (reader.ajig())
        {
            return;
        }
        // The formula helper may not exist yet. Readers that need it later call context.bdiy and
        // then bdie.aisw(sheet) themselves.
        if (context.bdie != null)
        {
            context.bdie.aisw(sheet);
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-188006912))
            {
                ReadSheetViews(reader);
            }
            else if (name == StringPool.Lookup(-187982733))
            {
                ReadFormatProperties(reader);
            }
            else if (name == StringPool.Lookup(-187982675))
            {
                ReadColumns(reader);
            }
            else if (name == StringPool.Lookup(-188014622))
            {
                ReadSheetData(reader);
                // Cancellation is checked again after the cell data, so a cancel seen inside
                // ReadSheetData also stops the remaining siblings from being read.
                if (context.bdhs.CancellationChecker.zne())
                {
                    reader.ajhx();
                    return;
                }
            }
            else if (name == StringPool.Lookup(-187989897))
            {
                ReadEntryCollection(reader);
            }
            else if (name == StringPool.Lookup(-187983115))
            {
                ReadMergeCells(reader);
            }
            else if (name == StringPool.Lookup(-187983445))
            {
                // Passing false selects the plain formula layout in ReadValidationFormula, where
                // the formula text sits directly in the element.
                ReadRowCells(reader, false);
            }
            else if (name == StringPool.Lookup(-187981978))
            {
                ReadHyperlinks(reader);
            }
            else if (name == StringPool.Lookup(-187982983))
            {
                // The same PageSetup from sheet.oqm() receives print options, margins, page setup
                // and header/footer, so later elements overwrite values set by earlier ones.
                ReadPrintOptions(reader, sheet.oqm());
            }
            else if (name == StringPool.Lookup(-188007928))
            {
                ReadPageMargins(reader, sheet.oqm());
            }
            else if (name == StringPool.Lookup(-188007910))
            {
                // A null EntryItem makes ReadPageSetup store the relation id on conversion.ajqh
                // instead of on an item.
                ReadPageSetup(reader, sheet.oqm(), null);
            }
            else if (name == StringPool.Lookup(-188006583))
            {
                ReadHeaderFooter(reader, sheet.oqm());
            }
            else if (name == StringPool.Lookup(-187990003))
            {
                ReadSelections(reader);
            }
            else if (name == StringPool.Lookup(-187989212))
            {
                ReadFilterLists(reader);
            }
            else if (name == StringPool.Lookup(-188006785))
            {
                // One reader serves both break lists. The bool picks which of the two collections
                // receives the entries and which index limit asma and the clamping use.
                ReadBreaks(reader, true, sheet.oqh(), sheet.oqi());
            }
            else if (name == StringPool.Lookup(-188006864))
            {
                ReadBreaks(reader, false, sheet.oqh(), sheet.oqi());
            }
            else if (name == StringPool.Lookup(-188007081))
            {
                ReadLegacyDrawingId(reader);
            }
            else if (name == StringPool.Lookup(-187706712))
            {
                ReadDrawingId(reader);
            }
            else if (name == StringPool.Lookup(-187982015))
            {
                // False means the group's ranges come from an attribute of this element rather
                // than from a child element.
                ReadExtensions(reader, false);
            }
            else if (name == StringPool.Lookup(-187988219))
            {
                ReadLegend(reader, conversion.ajqb.oqn());
            }
            else if (name == StringPool.Lookup(-187987986))
            {
                ReadPrintSettings(reader, conversion.ajqb.oqx());
            }
            else if (name == StringPool.Lookup(-187988758))
            {
                ReadProtection(reader);
            }
            else if (name == StringPool.Lookup(-188006759))
            {
                ReadSheetProperties(reader);
            }
            else if (name == StringPool.Lookup(-187988572))
            {
                ReadItemRecords(reader, false);
            }
            else if (name == StringPool.Lookup(-187988637))
            {
                ReadImageParts(reader);
            }
            else if (name == StringPool.Lookup(-188007133))
            {
                ReadLegacyId(reader);
            }
            else if (name == StringPool.Lookup(-188007111))
            {
                ReadRequiredId(reader);
            }
            else if (name == StringPool.Lookup(-187989286))
            {
                ReadKeyValues(reader);
            }
            else if (name == StringPool.Lookup(-188007153))
            {
                ReadEntryItems(reader);
            }
            else if (name == StringPool.Lookup(-188009671))
            {
                // The WorkbookReader gets this parser along with the same context and conversion
                // objects.
                ReadWorkbookBody(reader);
            }
            else if (name == StringPool.Lookup(-187988903))
            {
                ReadRangeRecords(reader);
            }
            else if (name == StringPool.Lookup(-187984662))
            {
                ReadAlternateContentBlock(reader);
            }
            else if (name == StringPool.Lookup(-187989611))
            {
                ReadNamedEntries(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Adds the value attribute of each child with the matching name to sheet.osv() through bcpf.
    /// Children without that attribute add nothing.
    /// </summary>
    private void ReadNamedEntries(TokenReader reader)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989913))
            {
                string value = reader.ajho(StringPool.Lookup(-187705481), (string)null);
                if (value != null)
                {
                    sheet.osv().bcpf(value);
                }
            }
            // ajhx runs for every child, matched or not, after its attribute has been read.
            reader.ajhx();
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Reads cursor, revision and an optional range list into the collection
    /// from sheet.osu(), then one ArchiveEntry for each matching child. Cursor and Revision fall
    /// back to 1 through ajho(1).
    /// </summary>
    private void ReadEntryCollection(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        EntryCollection12 collection = sheet.osu();
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187989945))
                {
                    collection.Cursor = reader.ajho(1);
                }
                else if (name == StringPool.Lookup(-187939796))
                {
                    collection.Revision = reader.ajho(1);
                }
                else if (name == StringPool.Lookup(-188005134))
                {
                    // A fresh ArrayList replaces any earlier list. ParseRangeList skips empty
                    // tokens and tokens that start with '#'.
                    collection.BackingList = new ArrayList();
                    ParseRangeList(reader.ajil(), collection.BackingList);
                }
            }
            reader.ajid();
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989931))
            {
                ReadArchiveEntry(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// The entry is added to the collection before its attributes are read, so an entry with no
    /// attributes and no children still stays in the list. Each child with the matching name adds
    /// one ConditionRule, filled from that child's attributes.
    /// </summary>
    private void ReadArchiveEntry(TokenReader reader)
    {
        ArchiveEntry entry = new ArchiveEntry();
        sheet.osu().AddEntry(entry);
        string name;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-188010099))
                {
                    entry.aeeu = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187748330))
                {
                    entry.aeex = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187748123))
                {
                    entry.aeey = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187747854))
                {
                    entry.aeev = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187989926))
                {
                    entry.aeew = reader.ajiq();
                }
            }
            reader.ajid();
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989969))
            {
                // The rule is attached through oej before its attributes are read, so a child
                // without attributes still adds an empty rule.
                ConditionRule rule = new ConditionRule();
                entry.aeff().oej(rule);
                if (reader.ajif())
                {
                    while (reader.ajie())
                    {
                        name = reader.ajii();
                        if (name == StringPool.Lookup(-188010355))
                        {
                            rule.cbnd = reader.ajhr(false);
                        }
                        else if (name == StringPool.Lookup(-187990512))
                        {
                            rule.cbnc = reader.ajho(0);
                        }
                        else if (name == StringPool.Lookup(-187705481))
                        {
                            rule.cbnf(reader.ajiq());
                        }
                        else if (name == StringPool.Lookup(-187989954))
                        {
                            rule.cbne = reader.ajhr(false);
                        }
                        else if (name == StringPool.Lookup(-187710620))
                        {
                            rule.cbnb = reader.ajiq();
                        }
                    }
                }
            }
            // ajhx runs for each child, after the attributes of a matching one have been consumed.
            reader.ajhx();
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Only children with the one matching name are descended into.
    /// ReadElementsNamed reads their item-record children, and appends the ajit result of any other
    /// child to printSettings.afla.
    /// </summary>
    private void ReadAlternateContentBlock(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187984701))
            {
                ReadElementsNamed(reader, StringPool.Lookup(-187988572), sheet.printSettings.afla);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Each matching child appends a new state through list.axyp and fills it
    /// from its attributes.
    /// </summary>
    private void ReadSelections(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        CommentList list = sheet.ort();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989991))
            {
                // axyp returns the index of the new state, which is then fetched by indexer so the
                // attribute loop updates the stored object.
                int index = list.axyp();
                SelectionState3 state = list[index];
                while (reader.ajie())
                {
                    string name = reader.ajii();
                    if (name == StringPool.Lookup(-188005134))
                    {
                        ArrayList ranges = new ArrayList();
                        ParseRangeList(reader.ajil(), ranges);
                        state.aobz = ranges;
                    }
                    else if (name == StringPool.Lookup(-187989805))
                    {
                        // Each boolean attribute is negated before being passed with its bit, so
                        // true in the document reaches aocb as false. Bit 129 is 128 and 1
                        // combined, so one attribute covers both of those bits.
                        state.aocb((fip)4, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989859))
                    {
                        state.aocb((fip)2, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989132))
                    {
                        state.aocb((fip)128, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989782))
                    {
                        state.aocb((fip)1, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989766))
                    {
                        state.aocb((fip)32, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989846))
                    {
                        state.aocb((fip)8, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989881))
                    {
                        state.aocb((fip)64, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187747893))
                    {
                        state.aocb((fip)16, !reader.ajhr(false));
                    }
                    else if (name == StringPool.Lookup(-187989169))
                    {
                        state.aocb((fip)129, !reader.ajhr(false));
                    }
                }
                reader.ajid();
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Hands each child with the matching name to ReadFilterList and passes
    /// every other child to ajhx.
    /// </summary>
    private void ReadFilterLists(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989196))
            {
                ReadFilterList(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Finds or creates the list through bqnp using the name attribute, which is null when the
    /// attribute is missing. ReadFilterEntry then fills it from the matching children.
    /// </summary>
    private void ReadFilterList(TokenReader reader)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        string name = reader.ajho(StringPool.Lookup(-187705481), (string)null);
        int index = sheet.osr().bqnp(name);
        FilterList2 list = sheet.osr()[index];
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989248))
            {
                ReadFilterEntry(reader, list);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Reads the sheet index and two flags first, because the entry is built only after the index
    /// has been validated.
    /// </summary>
    private void ReadFilterEntry(TokenReader reader, FilterList2 list)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        string name;
        // -1 stands for a missing index and is rejected by the bounds check below.
        int sheetIndex = -1;
        bool first = false;
        bool second = false;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187747941))
                {
                    sheetIndex = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-188010355))
                {
                    first = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187989219))
                {
                    second = reader.ajhr(false);
                }
            }
            reader.ajid();
        }
        // An index that is missing, negative, or not below bcyr().Count skips the whole element,
        // so no entry is appended for it.
        if (sheetIndex < 0 || sheetIndex >= sheet.workbook.bcyr().Count)
        {
            reader.ajhx();
            return;
        }
        // The first shq overload receives the referenced sheet object and the second the bool
        // flag. The entry is appended to the list before its key/value children are read.
        aff entry = new aff(list);
        entry.shq(sheet.workbook.bcyr()[sheetIndex]);
        list.Append(entry);
        entry.shq(first);
        entry.shr(second);
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989022))
            {
                if (reader.ajif())
                {
                    string key = null;
                    string value = null;
                    while (reader.ajie())
                    {
                        name = reader.ajii();
                        if (name == StringPool.Lookup(-187988999))
                        {
                            key = reader.ajiq();
                        }
                        else if (name == StringPool.Lookup(-187710620))
                        {
                            value = reader.ajiq();
                        }
                    }
                    // A pair is stored only when its key attribute was present. The value may
                    // still be null.
                    if (key != null)
                    {
                        entry.sht().actq(key, value);
                    }
                }
                reader.ajid();
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Each matching child with attributes is read in one pass, and a record
    /// is created only when it has a name and a non-empty range list.
    /// </summary>
    private void ReadRangeRecords(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187988937) && reader.ajif())
            {
                string recordName = null;
                string ranges = null;
                string password = null;
                string descriptor = null;
                string algorithm = null;
                byte[] hash = null;
                byte[] salt = null;
                // 100000 is used when the spin-count attribute is absent. It is also the default
                // handed to ajho when the attribute is present.
                int spinCount = 100000;
                while (reader.ajie())
                {
                    string name = reader.ajii();
                    if (name == StringPool.Lookup(-187747854))
                    {
                        recordName = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-188005134))
                    {
                        ranges = reader.ajil();
                    }
                    else if (name == StringPool.Lookup(-187988990))
                    {
                        password = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-187988973))
                    {
                        descriptor = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-187976097))
                    {
                        algorithm = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-187976149))
                    {
                        salt = reader.ajim();
                    }
                    else if (name == StringPool.Lookup(-187816961))
                    {
                        hash = reader.ajim();
                    }
                    else if (name == StringPool.Lookup(-187817373))
                    {
                        spinCount = reader.ajho(100000);
                    }
                }
                reader.ajid();
                if (recordName != null && ranges != null && ranges.Length > 0)
                {
                    ArrayList list = new ArrayList();
                    ParseRangeList(ranges, list);
                    // aqup returns the index of the record for this name and ranges, and the
                    // record is then fetched by that index so the protection data goes onto the
                    // stored object.
                    int index = sheet.ors().aqup(recordName, list);
                    RangeListRecord record = sheet.ors()[index];
                    // Hash data wins: the hex password is used only when no algorithm and hash
                    // pair was read. A salt may be null here.
                    if (algorithm != null && hash != null)
                    {
                        record.afzq().bnlh = algorithm;
                        record.afzq().bnli = salt;
                        record.afzq().bnlj = hash;
                        record.afzq().bnlk = spinCount;
                    }
                    else if (!string.IsNullOrEmpty(password))
                    {
                        // The password is parsed as hexadecimal. For example, "CC1A" gives 52250.
                        // ushort.Parse throws FormatException for non-hex text and
                        // OverflowException for values above FFFF.
                        record.afzm(ushort.Parse(password, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    }
                    // The descriptor is applied even when it is null.
                    record.afzt(descriptor);
                }
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Delegates the whole element to a new WorkbookReader built from the same context and
    /// conversion. This parser is passed along with it.
    /// </summary>
    private void ReadWorkbookBody(TokenReader reader)
    {
        WorkbookReader bodyReader = new WorkbookReader(context, conversion);
        bodyReader.ReadBody(reader, this);
    }

    /// <summary>
    /// Guarded by bit 65536. The element is also skipped when context.bdhr is set and the
    /// workbook's bcwd() returns null. Otherwise each matching child becomes one EntryItem.
    /// </summary>
    private void ReadEntryItems(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        if (context.bdhr && sheet.opi().GetWorksheets().bcwd() == null)
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-188006940))
            {
                ReadEntryItem(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// The item is added to sheet.ost() before any attribute is read. It then receives its
    /// attributes and its children, and the pane and column data collected into spec are applied to
    /// it last.
    /// </summary>
    private void ReadEntryItem(TokenReader reader)
    {
        string name;
        EntryItem item = new EntryItem(sheet);
        sheet.ost().wip(item);
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-188006926))
                {
                    // Several setters are overloaded, so arbk, araz and arba receive values of
                    // different types from different attributes. The value given here is the
                    // default used by ajho.
                    item.arbk(reader.ajho(64));
                }
                else if (name == StringPool.Lookup(-188006976))
                {
                    item.arap = reader.ajip();
                }
                else if (name == StringPool.Lookup(-187951022))
                {
                    item.arbs(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006955))
                {
                    item.arbu(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007002))
                {
                    // Negated like the selection flags: true in the document gives bmoa false.
                    item.arbe().bmoa(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006986))
                {
                    item.arba(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007038))
                {
                    item.araz(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007011))
                {
                    item.arbo(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007320))
                {
                    item.arbb(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187938571))
                {
                    item.arbj(reader.ajho(100));
                }
                else if (name == StringPool.Lookup(-188007304))
                {
                    item.arbq(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007337))
                {
                    item.arbf(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007392))
                {
                    item.arbg(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007364))
                {
                    item.arbk(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007398))
                {
                    item.arbv(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007413))
                {
                    item.arbh(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007252))
                {
                    item.arbm(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007205))
                {
                    // Only the two pooled values are recognized. Any other value leaves the item
                    // unchanged.
                    if (reader.ajho(StringPool.Lookup(-187961633)))
                    {
                        item.araz((PrintMode)2);
                    }
                    else if (reader.ajho(StringPool.Lookup(-188006752)))
                    {
                        item.araz((PrintMode)1);
                    }
                }
                else if (name == StringPool.Lookup(-188007223))
                {
                    int column, row;
                    // The attribute text is split by DateConverter3.bbyy into two integers, which
                    // go to the int overloads of araz and arba.
                    DateConverter3.bbyy(reader.ajil(), out column, out row);
                    item.araz(column);
                    item.arba(row);
                }
                else if (name == StringPool.Lookup(-188007227))
                {
                    if (reader.ajho(StringPool.Lookup(-187748330)))
                    {
                        item.araz((FillStyle2)1);
                    }
                    else if (reader.ajho(StringPool.Lookup(-188007190)))
                    {
                        item.araz((FillStyle2)2);
                    }
                }
            }
            reader.ajid();
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        // Pane and column children are gathered into spec while reading. spec.ReadFrom applies
        // them only after every child has been consumed.
        ColumnSpec spec = new ColumnSpec();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187988219))
            {
                ReadLegend(reader, item.arbb());
            }
            else if (name == StringPool.Lookup(-188006864))
            {
                ReadBreaks(reader, false, item.arbf(), item.arbg());
            }
            else if (name == StringPool.Lookup(-188006785))
            {
                ReadBreaks(reader, true, item.arbf(), item.arbg());
            }
            else if (name == StringPool.Lookup(-188006583))
            {
                ReadHeaderFooter(reader, item.arbe());
            }
            else if (name == StringPool.Lookup(-188007928))
            {
                ReadPageMargins(reader, item.arbe());
            }
            else if (name == StringPool.Lookup(-188007910))
            {
                // Passing the item sends the relation id to item.arad instead of conversion.ajqh.
                ReadPageSetup(reader, item.arbe(), item);
            }
            else if (name == StringPool.Lookup(-187983277))
            {
                spec.header = ReadPane(reader);
            }
            else if (name == StringPool.Lookup(-187975099))
            {
                if (reader.ajif())
                {
                    Column column = new Column();
                    column.aped = reader.ajho(StringPool.Lookup(-187983351), (string)null);
                    column.apef = reader.ajho(StringPool.Lookup(-188005134), (string)null);
                    column.apec = reader.ajho(StringPool.Lookup(-187983277), (string)null);
                    // This attribute is read through ajhn with the column's current apee value as
                    // the default, so a missing attribute keeps it.
                    column.apee = reader.ajhn(StringPool.Lookup(-187983336), (string)null, column.apee);
                    spec.columns.Add(column);
                }
                // ajhx runs whether or not the column element had attributes. A column without
                // attributes is not added.
                reader.ajhx();
            }
            else if (name == StringPool.Lookup(-187982983))
            {
                ReadPrintOptions(reader, item.arbe());
            }
            else if (name == StringPool.Lookup(-188009671))
            {
                // The raw ajit result of this child is stored on the item as it is.
                item.araf = reader.ajit();
            }
            else
            {
                reader.ajhx();
            }
        }
        spec.ReadFrom(item);
    }

    /// <summary>
    /// Guarded by bit 8388608. Each call replaces conversion.ajqi with a new Hashtable, so only the
    /// last such element survives.
    /// </summary>
    private void ReadKeyValues(TokenReader reader)
    {
        if ((flags & (RecordFlags)8388608) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        conversion.ajqi = new Hashtable();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187989325))
            {
                string key = null;
                string value = null;
                if (reader.ajif())
                {
                    while (reader.ajie())
                    {
                        string name = reader.ajii();
                        if (name == StringPool.Lookup(-187747854))
                        {
                            key = reader.ajiq();
                        }
                        else if (name == StringPool.Lookup(-187707662))
                        {
                            value = reader.ajiq();
                        }
                    }
                    reader.ajid();
                }
                // The indexer overwrites on duplicate keys, so the last pair with a given key
                // wins. A missing value attribute stores null.
                conversion.ajqi[key] = value;
                reader.ajhx();
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Stores the relation id attribute on conversion.ajqg. ajhx runs before the check, so the
    /// element is consumed even when the method throws.
    /// </summary>
    private void ReadRequiredId(TokenReader reader)
    {
        conversion.ajqg = reader.ajho(StringPool.Lookup(-187707662), (string)null);
        reader.ajhx();
        if (conversion.ajqg == null)
        {
            // A missing id is treated as invalid data and aborts the sheet with a
            // FormulaException.
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961682));
        }
    }

    /// <summary>
    /// Direct children with the matching name are read with isAlternate false. Alternate-content
    /// wrappers go through ReadAlternateChoice, which reads the same element name inside them with
    /// isAlternate true.
    /// </summary>
    private void ReadImageParts(TokenReader reader)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187705147))
            {
                ReadImagePart(reader, false);
            }
            else if (name == StringPool.Lookup(-187984662))
            {
                ReadAlternateChoice(reader, true, StringPool.Lookup(-187705147));
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Walks the branches of a wrapper. With isChoice true only children of the first pooled name
    /// are read, and with false only those of the second. Their elementName children are then
    /// handled by ReadElementsNamed.
    /// </summary>
    private void ReadAlternateChoice(TokenReader reader, bool isChoice, string elementName)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187984701))
            {
                if (isChoice)
                {
                    ReadElementsNamed(reader, elementName, null);
                    // continue skips the trailing ajhx, because ReadElementsNamed has already
                    // consumed this element.
                    continue;
                }
            }
            else if (reader.ajii() == StringPool.Lookup(-187984682) && !isChoice)
            {
                ReadElementsNamed(reader, elementName, null);
                continue;
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Dispatches each child whose name equals elementName to the reader for that name, passing
    /// isAlternate true where the reader takes it. A legacy-drawing child is handled whatever
    /// elementName is. When others is not null, the ajit result of each remaining child is appended
    /// to it.
    /// </summary>
    private void ReadElementsNamed(TokenReader reader, string elementName, ArrayList others)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == elementName)
            {
                if (elementName == StringPool.Lookup(-187705147))
                {
                    ReadImagePart(reader, true);
                }
                else if (elementName == StringPool.Lookup(-187703789))
                {
                    ReadItemRecord(reader, true);
                }
                else if (elementName == StringPool.Lookup(-187988572))
                {
                    ReadItemRecords(reader, true);
                }
                else
                {
                    reader.ajhx();
                }
            }
            else if (reader.ajii() == StringPool.Lookup(-188007081))
            {
                ReadLegacyDrawingId(reader);
            }
            else if (others != null)
            {
                others.Add(reader.ajit());
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Needs attributes; without them the element is passed to ajhx. Relation ids are resolved
    /// through conversion.ajqs to FileEntry paths, and an id that does not resolve leaves the path
    /// unset.
    /// </summary>
    private void ReadImagePart(TokenReader reader, bool isAlternate)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        string name;
        ImagePart2 part = new ImagePart2(isAlternate);
        while (reader.ajie())
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-188014870))
            {
                part.cacc = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-187707662))
            {
                FileEntry file = conversion.ajqs(reader.ajiq());
                if (file != null)
                {
                    part.bqlv = file.FullPath;
                }
            }
            else if (name == StringPool.Lookup(-187906457))
            {
                part.bqlu = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-187846268))
            {
                part.cacd = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-187988674))
            {
                part.cace = reader.ajho(StringPool.Lookup(-187988722));
            }
            else if (name == StringPool.Lookup(-187988643))
            {
                part.cacf = reader.ajho(StringPool.Lookup(-187988702));
            }
            else if (name == StringPool.Lookup(-187988505))
            {
                part.cacg = reader.ajhr(false);
            }
        }
        reader.ajid();
        // The part is registered under a pooled prefix plus bqlu before its children are read. A
        // later part with the same bqlu replaces it, and the children update the object already
        // registered.
        conversion.ajqq[StringPool.Lookup(-187707027) + part.bqlu] = part;
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            // Only children with the matching name that have attributes are read. Their relation
            // id gives bqlw, and the other flag is read with true as its default.
            if (reader.ajii() == StringPool.Lookup(-187988492) && reader.ajif())
            {
                while (reader.ajie())
                {
                    name = reader.ajii();
                    if (name == StringPool.Lookup(-187707662))
                    {
                        string id = reader.ajho(StringPool.Lookup(-187707662), (string)null);
                        FileEntry file = conversion.ajqs(id);
                        if (file != null)
                        {
                            part.bqlw = file.FullPath;
                        }
                    }
                    else if (name == StringPool.Lookup(-187748123))
                    {
                        part.bqlx = reader.ajhr(true);
                    }
                }
                reader.ajid();
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Skipped when ShapeCollection2.IsFlagClear(flags) is true, or when the element is empty.
    /// Matching children are read directly; alternate-content wrappers pass through
    /// ReadAlternateChoice.
    /// </summary>
    private void ReadItemRecords(TokenReader reader, bool isAlternate)
    {
        if (ShapeCollection2.IsFlagClear(flags))
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187703789))
            {
                ReadItemRecord(reader, isAlternate);
            }
            else if (name == StringPool.Lookup(-187984662))
            {
                ReadAlternateChoice(reader, true, StringPool.Lookup(-187703789));
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// A record exists only when the element has attributes. It is registered in conversion.ajqq
    /// under the same prefix scheme as image parts, and the matching child then supplies a second
    /// path, two strings, a flag and the ajiv payload.
    /// </summary>
    private void ReadItemRecord(TokenReader reader, bool isAlternate)
    {
        ItemRecord2 record = null;
        if (reader.ajif())
        {
            record = new ItemRecord2(isAlternate);
            while (reader.ajie())
            {
                if (reader.ajii() == StringPool.Lookup(-187906457))
                {
                    record.bqlu = reader.ajiq();
                }
                else if (reader.ajii() == StringPool.Lookup(-187707662))
                {
                    FileEntry file = conversion.ajqs(reader.ajiq());
                    if (file != null)
                    {
                        record.bqlv = file.FullPath;
                        record.bwfr = file.Directory;
                    }
                }
                else if (reader.ajii() == StringPool.Lookup(-187747854))
                {
                    record.bqlt = reader.ajiq();
                }
            }
            reader.ajid();
            conversion.ajqq[StringPool.Lookup(-187707027) + record.bqlu] = record;
        }
        // Without attributes record is still null, so the children are skipped as well.
        if (record == null || reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187988555))
            {
                while (reader.ajie())
                {
                    string name = reader.ajii();
                    if (name == StringPool.Lookup(-187707662))
                    {
                        string id = reader.ajiq();
                        // An id that ajiq returns as null is ignored, and the attribute loop
                        // continues.
                        if (id == null)
                        {
                            continue;
                        }
                        FileEntry file = conversion.ajqs(id);
                        if (file != null)
                        {
                            record.bqlw = file.FullPath;
                        }
                    }
                    else if (name == StringPool.Lookup(-187988521))
                    {
                        record.bwfs = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-188004224))
                    {
                        record.bwft = reader.ajiq();
                    }
                    else if (name == StringPool.Lookup(-187748123))
                    {
                        record.bwfu = reader.ajhr(false);
                    }
                }
                reader.ajid();
                // The payload is read after the child's attributes have been consumed by ajid.
                record.bqly = reader.ajiv(null, false);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Baseline before a protection element is applied. Only editing content, objects and scenarios
    /// and selecting locked and unlocked cells start true; the rest start false. An attribute
    /// missing from the element keeps its baseline value.
    /// </summary>
    private void ResetProtection()
    {
        SheetProtection protection = sheet.ope();
        protection.SetAllowDeletingColumn(false);
        protection.SetAllowDeletingRow(false);
        protection.SetAllowEditingContent(true);
        protection.SetAllowEditingObject(true);
        protection.SetAllowEditingScenario(true);
        protection.SetAllowFiltering(false);
        protection.SetAllowFormattingCell(false);
        protection.SetAllowFormattingColumn(false);
        protection.SetAllowFormattingRow(false);
        protection.SetAllowInsertingColumn(false);
        protection.SetAllowInsertingHyperlink(false);
        protection.SetAllowInsertingRow(false);
        protection.SetAllowSelectingLockedCell(true);
        protection.SetAllowSelectingUnlockedCell(true);
        protection.SetAllowSorting(false);
        protection.SetAllowUsingPivotTable(false);
    }

    /// <summary>
    /// Applies the baseline from ResetProtection, then overrides each flag named by an attribute.
    /// The element is consumed by ajhx at the end, so any children are not read.
    /// </summary>
    private void ReadProtection(TokenReader reader)
    {
        if (reader.ajif())
        {
            ResetProtection();
            SheetProtection protection = sheet.ope();
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187988990))
                {
                    // The hash is read through ajhn(0, 4) and stored only when ajin() confirms the
                    // read. The ushort cast keeps the low 16 bits, so 0x1CC1A is stored as 0xCC1A.
                    int hash = reader.ajhn(0, 4);
                    if (reader.ajin())
                    {
                        protection.SetPasswordHash((ushort)hash);
                    }
                }
                else if (name == StringPool.Lookup(-187882661))
                {
                    // Every boolean attribute is negated before it reaches its setter, so true in
                    // the document gives the setter false.
                    protection.SetAllowEditingContent(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187956578))
                {
                    protection.SetAllowEditingObject(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187989897))
                {
                    protection.SetAllowEditingScenario(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988800))
                {
                    protection.SetAllowFormattingCell(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988782))
                {
                    protection.SetAllowFormattingColumn(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988818))
                {
                    protection.SetAllowFormattingRow(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988807))
                {
                    protection.SetAllowInsertingColumn(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988843))
                {
                    protection.SetAllowInsertingRow(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988124))
                {
                    protection.SetAllowInsertingHyperlink(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988099))
                {
                    protection.SetAllowDeletingColumn(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988151))
                {
                    protection.SetAllowDeletingRow(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988136))
                {
                    protection.SetAllowSelectingLockedCell(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988176))
                {
                    protection.SetAllowSorting(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988219))
                {
                    protection.SetAllowFiltering(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187899714))
                {
                    protection.SetAllowUsingPivotTable(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187988204))
                {
                    protection.SetAllowSelectingUnlockedCell(!reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187976097))
                {
                    // Algorithm, salt, hash and spin count go to the object returned by
                    // GetPasswordHashObject. The spin count falls back to 100000 like
                    // ReadRangeRecords.
                    protection.GetPasswordHashObject().bnlh = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187976149))
                {
                    protection.GetPasswordHashObject().bnli = reader.ajim();
                }
                else if (name == StringPool.Lookup(-187816961))
                {
                    protection.GetPasswordHashObject().bnlj = reader.ajim();
                }
                else if (name == StringPool.Lookup(-187817373))
                {
                    protection.GetPasswordHashObject().bnlk = reader.ajho(100000);
                }
            }
            reader.ajid();
        }
        reader.ajhx();
    }

    /// <summary>
    /// Applies the element's attributes to the formatter, then adds the items built by
    /// ReadFormatItem from each matching child.
    /// </summary>
    internal static void ReadPrintSettings(TokenReader reader, SheetRangeFormatter formatter)
    {
        ReadFormatterAttributes(reader, formatter);
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187988037))
            {
                ReadFormatItem(reader, formatter);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Builds one CellFormat9 from the attributes. It then adds that item and one copy for each
    /// further index of its reference range to the formatter.
    /// </summary>
    private static void ReadFormatItem(TokenReader reader, SheetRangeFormatter formatter)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        CellFormat9 item = new CellFormat9(formatter);
        string reference = null;
        while (reader.ajie())
        {
            if (reader.ajii() == StringPool.Lookup(-187988073))
            {
                item.nameList = reader.ajiq();
            }
            else if (reader.ajii() == StringPool.Lookup(-187909067))
            {
                item.palette = (AlignmentKind2)(reader.ajhr(false) ? 1 : 0);
            }
            else if (reader.ajii() == StringPool.Lookup(-187992186))
            {
                int index = reader.ajho(0);
                item.SetPaletteIndex(index);
            }
            else if (reader.ajii() == StringPool.Lookup(-187988388))
            {
                // Both setters take the pair (reference, index). Each attribute replaces one half
                // and passes the current value of the other back.
                item.SetReference(item.GetReference(), reader.ajho(0));
            }
            else if (reader.ajii() == StringPool.Lookup(-187988402))
            {
                item.SetReference(ColorCodec.agtt(reader.ajil()), item.GetReferenceIndex());
            }
            else if (reader.ajii() == StringPool.Lookup(-187942039))
            {
                reference = reader.ajil();
            }
            else if (reader.ajii() == StringPool.Lookup(-187988378))
            {
                if (reader.ajho(StringPool.Lookup(-187750068)))
                {
                    item.colorKind = (ColorKind)0;
                }
                else if (reader.ajho(StringPool.Lookup(-187988363)))
                {
                    item.colorKind = (ColorKind)1;
                }
                else if (reader.ajho(StringPool.Lookup(-187943364)))
                {
                    item.colorKind = (ColorKind)2;
                }
                else if (reader.ajho(StringPool.Lookup(-187988411)))
                {
                    item.colorKind = (ColorKind)3;
                }
            }
        }
        // An item without a reference attribute is dropped: it is never added to the formatter.
        if (reference == null)
        {
            reader.ajid();
            reader.ajhx();
            return;
        }
        formatter.AddItem(item);
        CellRange6 range = (CellRange6)CellRange6.bhma(reference, true);
        int index2;
        int end;
        // The item's document orientation picks the axis: bhlw..bhlx when IsVertical is true,
        // otherwise bhly..bhlz.
        if (item.GetDocument().IsVertical())
        {
            index2 = range.bhlw;
            end = range.bhlx;
        }
        else
        {
            index2 = range.bhly;
            end = range.bhlz;
        }
        item.themeIndex = index2;
        // The first item takes the start index and each copy the next one, up to end inclusive.
        // Example: start 2 and end 4 give indices 2, 3 and 4 in three items.
        while (index2 < end)
        {
            index2++;
            CellFormat9 copy = new CellFormat9(formatter);
            copy.CopyFrom(item, (CopyContext)null);
            copy.themeIndex = index2;
            formatter.AddItem(copy);
        }
        reader.ajid();
        reader.ajhx();
    }

    /// <summary>
    /// Without attributes the element is consumed here. ReadPrintSettings still calls ajig
    /// afterwards.
    /// </summary>
    private static void ReadFormatterAttributes(TokenReader reader, SheetRangeFormatter formatter)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        while (reader.ajie())
        {
            if (reader.ajii() == StringPool.Lookup(-187987970))
            {
                formatter.SetSkipBlanks(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187988022))
            {
                formatter.SetVertical(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187942039))
            {
                formatter.SetRange((CellRange6)CellRange6.bhma(reader.ajil(), true));
            }
            else if (reader.ajii() == StringPool.Lookup(-187988059))
            {
                formatter.awms = ParseViewState(reader.ajil());
            }
        }
        reader.ajid();
    }

    /// <summary>
    /// Two pooled values map to states 1 and 2. Any other value, including null, maps to 0.
    /// </summary>
    private static ViewState3 ParseViewState(string value)
    {
        if (value == StringPool.Lookup(-187988044))
        {
            return (ViewState3)1;
        }
        if (value == StringPool.Lookup(-187826404))
        {
            return (ViewState3)2;
        }
        return (ViewState3)0;
    }

    /// <summary>
    /// Applies the reference attribute to the filter. When the reference is missing, bnjr runs if
    /// bnjn() is true, and otherwise the sheet fails with a FormulaException. Column children and
    /// nested print settings follow.
    /// </summary>
    internal static void ReadLegend(TokenReader reader, AutoFilter autoFilter)
    {
        string reference = reader.ajho(StringPool.Lookup(-187942039), (string)null);
        if (reference == null)
        {
            if (autoFilter.bnjn())
            {
                autoFilter.bnjr();
            }
            else
            {
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187973157));
            }
        }
        else
        {
            autoFilter.bnjm(reference, false);
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187988445))
            {
                ReadFilterColumn(reader, autoFilter);
            }
            else if (reader.ajii() == StringPool.Lookup(-187987986))
            {
                ReadPrintSettings(reader, autoFilter.bnjq());
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Each filter helper below follows the same steps: create an emitter for the column, set its
    /// kind with arkc, attach a filter object to cdhy, then fill that object from the attributes.
    /// </summary>
    private static CodeEmitter2 ReadRangeFilter(TokenReader reader, AutoFilter autoFilter, int column, bool hiddenButton, bool showButton)
    {
        CodeEmitter2 emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
        emitter.arkc((ElementKind7)2);
        gel filter = new gel(emitter);
        emitter.cdhy = filter;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187747941))
                {
                    filter.beew = ColorCodec.agui(reader.ajil());
                }
                else if (name == StringPool.Lookup(-187710620))
                {
                    // Both numeric attributes are read with 0 as the default and boxed into object
                    // before they are passed on.
                    filter.beez((object)reader.ajhn(0d));
                }
                else if (name == StringPool.Lookup(-187983572))
                {
                    filter.befa((object)reader.ajhn(0d));
                }
            }
            reader.ajid();
        }
        reader.ajhx();
        return emitter;
    }

    private static CodeEmitter2 ReadLimitFilter(TokenReader reader, AutoFilter autoFilter, int column, bool hiddenButton, bool showButton)
    {
        CodeEmitter2 emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
        emitter.arkc((ElementKind7)0);
        dch filter = new dch(emitter);
        emitter.cdhy = filter;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187988363))
                {
                    filter.akuv(reader.ajhr(true));
                }
                else if (name == StringPool.Lookup(-187992186))
                {
                    filter.akuv(reader.ajho(-1));
                }
            }
            reader.ajid();
        }
        reader.ajhx();
        // akuw runs only after ajhx has consumed the element, using the workbook of the sheet
        // returned by autoFilter.bnjm().
        filter.akuw(autoFilter.bnjm().workbook);
        return emitter;
    }

    private static CodeEmitter2 ReadPercentileFilter(TokenReader reader, AutoFilter autoFilter, int column, bool hiddenButton, bool showButton)
    {
        CodeEmitter2 emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
        emitter.arkc((ElementKind7)5);
        PercentileRule filter = new PercentileRule(emitter);
        emitter.cdhy = filter;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187748209))
                {
                    filter.bcaw = reader.ajhr(true);
                }
                else if (name == StringPool.Lookup(-187870743))
                {
                    filter.bcax = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187710620))
                {
                    // The count defaults to 10 and the numeric value to 0.
                    filter.bcay = reader.ajho(10);
                }
                else if (name == StringPool.Lookup(-187988240))
                {
                    filter.bcaz = reader.ajhn(0d);
                }
            }
            reader.ajic();
        }
        reader.ajhx();
        return emitter;
    }

    private static CodeEmitter2 ReadColorFilter(TokenReader reader, AutoFilter autoFilter, int column, bool hiddenButton, bool showButton)
    {
        CodeEmitter2 emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
        emitter.arkc((ElementKind7)4);
        ecu filter = new ecu(emitter);
        emitter.cdhy = filter;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187988402))
                {
                    filter.arhd(ColorCodec.agtt(reader.ajil()));
                }
                else if (name == StringPool.Lookup(-187988388))
                {
                    filter.arhd(reader.ajho(-1));
                }
            }
            reader.ajic();
        }
        reader.ajhx();
        return emitter;
    }

    /// <summary>
    /// Column index, hidden flag and show flag default to 0, false and true. Their final values are
    /// passed into every emitter built for this column.
    /// </summary>
    private static void ReadFilterColumn(TokenReader reader, AutoFilter autoFilter)
    {
        CodeEmitter2 emitter;
        string name;
        int column = 0;
        bool hiddenButton = false;
        bool showButton = true;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187988451))
                {
                    showButton = reader.ajhr(true);
                }
                else if (name == StringPool.Lookup(-187988480))
                {
                    hiddenButton = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187988420))
                {
                    column = reader.ajho(0);
                }
            }
            reader.ajid();
        }
        emitter = null;
        // An empty column element still adds an emitter, of kind 6, with no filter object
        // attached.
        if (reader.ajig())
        {
            emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
            emitter.arkc((ElementKind7)6);
            autoFilter.bnjh.bkam(emitter);
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187988244))
            {
                emitter = ReadPercentileFilter(reader, autoFilter, column, hiddenButton, showButton);
            }
            else if (name == StringPool.Lookup(-187988336))
            {
                emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
                emitter.arkc((ElementKind7)1);
                FilterCriteria criteria = new FilterCriteria(emitter);
                emitter.cdhy = criteria;
                ReadCustomFilters(reader, criteria, emitter);
            }
            else if (name == StringPool.Lookup(-187992721))
            {
                emitter = new CodeEmitter2(autoFilter.bnjh, column, hiddenButton, showButton);
                emitter.arkc((ElementKind7)3);
                FilterValues values = new FilterValues(emitter);
                emitter.cdhy = values;
                ReadFilterValues(reader, values);
            }
            else if (name == StringPool.Lookup(-187983536))
            {
                emitter = ReadRangeFilter(reader, autoFilter, column, hiddenButton, showButton);
            }
            else if (name == StringPool.Lookup(-187988346))
            {
                emitter = ReadLimitFilter(reader, autoFilter, column, hiddenButton, showButton);
            }
            else if (name == StringPool.Lookup(-187983565))
            {
                emitter = ReadColorFilter(reader, autoFilter, column, hiddenButton, showButton);
            }
            else
            {
                reader.ajhx();
            }
        }
        // Each recognized child replaces emitter, so only the emitter from the last recognized
        // child is added. Nothing is added when no child was recognized.
        if (emitter != null)
        {
            autoFilter.bnjh.bkam(emitter);
        }
    }

    private static void ReadFilterValues(TokenReader reader, FilterValues values)
    {
        string name;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187869779))
                {
                    values.IncludeBlanks = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187988288))
                {
                    values.DefaultText = reader.ajiq();
                }
            }
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187951022))
            {
                // The value attribute is handed to AddTrimmedValue, which receives null when the
                // attribute is missing.
                values.AddTrimmedValue(reader.ajho(StringPool.Lookup(-187710620), (string)null));
                reader.ajhx();
            }
            else if (name == StringPool.Lookup(-187988259))
            {
                // The item is added before its attributes are read. The year falls back to 1900
                // and the other parts to 0.
                FilterItem item = new FilterItem();
                values.AddItem(item);
                if (reader.ajif())
                {
                    while (reader.ajie())
                    {
                        string attribute = reader.ajii();
                        if (attribute == StringPool.Lookup(-187988311))
                        {
                            item.muy(ColorCodec.aguj(reader.ajil()));
                        }
                        else if (attribute == StringPool.Lookup(-187938745))
                        {
                            item.muy(reader.ajho(1900));
                        }
                        else if (attribute == StringPool.Lookup(-187938385))
                        {
                            item.muz(reader.ajho(0));
                        }
                        else if (attribute == StringPool.Lookup(-187800055))
                        {
                            item.mva(reader.ajho(0));
                        }
                        else if (attribute == StringPool.Lookup(-187944112))
                        {
                            item.mvb(reader.ajho(0));
                        }
                        else if (attribute == StringPool.Lookup(-187944155))
                        {
                            item.mvc(reader.ajho(0));
                        }
                        else if (attribute == StringPool.Lookup(-187944152))
                        {
                            item.mvd(reader.ajho(0));
                        }
                    }
                    reader.ajid();
                }
                reader.ajhx();
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Reads the combining flag with false as its default, then adds one ArgumentSource for each
    /// matching child, typed from its operator and value.
    /// </summary>
    private static void ReadCustomFilters(TokenReader reader, FilterCriteria criteria, CodeEmitter2 emitter)
    {
        criteria.mae = reader.ajhn(StringPool.Lookup(-187983508), string.Empty, false);
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187983498))
            {
                string operatorText = reader.ajho(StringPool.Lookup(-187983549), (string)null);
                string value = reader.ajho(StringPool.Lookup(-187710620), (string)null);
                string trimmed = value == null ? string.Empty : value.Trim();
                ArgumentSource argument = new ArgumentSource(emitter);
                criteria.maf(argument);
                CompareOp op = ColorCodec.agul(operatorText);
                // The value type is chosen per condition. Blank or whitespace-only text gives
                // Null. Numeric text gives Double unless the operator is Equal or NotEqual;
                // everything else gives String. Example: "12.5" with a greater-than operator
                // becomes a Double, but with Equal it stays the string "12.5".
                if (trimmed == string.Empty)
                {
                    argument.amem(op, ValueKind11.Null, (object)null);
                }
                else if (op != CompareOp.Equal && op != CompareOp.NotEqual && NumericText.IsNumericFormat(value))
                {
                    argument.amem(op, ValueKind11.Double, (object)ColorCodec.agro(value));
                }
                else
                {
                    argument.amem(op, ValueKind11.String, (object)value);
                }
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Guarded by the combined mask 402653952. Any one of its bits is enough to store the id on
    /// conversion.ajqf.
    /// </summary>
    private void ReadDrawingId(TokenReader reader)
    {
        if ((flags & (RecordFlags)402653952) == 0)
        {
            reader.ajhx();
            return;
        }
        conversion.ajqf = reader.ajho(StringPool.Lookup(-187707662), (string)null);
        reader.ajhx();
    }

    /// <summary>
    /// Stores the id attribute on conversion.ajqe with no flag check.
    /// </summary>
    private void ReadLegacyId(TokenReader reader)
    {
        conversion.ajqe = reader.ajho(StringPool.Lookup(-187707662), (string)null);
        reader.ajhx();
    }

    /// <summary>
    /// Reads the code name and three other attributes, then a child that sets page-setup bmoa, the
    /// tab color, and the outline properties.
    /// </summary>
    private void ReadSheetProperties(TokenReader reader)
    {
        string name;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-188010129))
                {
                    // The code-name attribute is ignored when ajio() is true.
                    if (reader.ajio())
                    {
                        continue;
                    }
                    string codeName = reader.ajiq();
                    // context.bdiq keeps names unique across every sheet read with this context:
                    // "1" is appended until the name is free, so "X" becomes "X1" and then "X11".
                    while (context.bdiq[codeName] != null)
                    {
                        codeName = codeName + "1";
                    }
                    context.bdiq.Add(codeName, codeName);
                    sheet.codeName = codeName;
                }
                else if (name == StringPool.Lookup(-188010116))
                {
                    sheet.printSettings.afky = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187983614))
                {
                    sheet.oqp(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187983385))
                {
                    sheet.oqq(reader.ajhr(false));
                }
            }
            reader.ajid();
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-188010164))
            {
                // Negated: true in the child gives bmoa false. The child is then consumed by ajhx.
                sheet.oqm().bmoa(!reader.ajhn(StringPool.Lookup(-188007002), (string)null, false));
                reader.ajhx();
            }
            else if (name == StringPool.Lookup(-188010146))
            {
                sheet.tabColor = ColorParser2.vyh(reader);
            }
            else if (name == StringPool.Lookup(-187983363))
            {
                ReadOutlineProperties(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Both flags default to true when their attribute is present but read through ajhr(true).
    /// </summary>
    private void ReadOutlineProperties(TokenReader reader)
    {
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                if (reader.ajii() == StringPool.Lookup(-187983411))
                {
                    sheet.oru().auba = reader.ajhr(true);
                }
                else if (reader.ajii() == StringPool.Lookup(-187983394))
                {
                    sheet.oru().aubb = reader.ajhr(true);
                }
            }
            reader.ajid();
        }
        reader.ajhx();
    }

    /// <summary>
    /// Turns a width given in character units into the worksheet's default column width. A value
    /// within 0.0001 of zero sets width 0 directly.
    /// </summary>
    private void ApplyDefaultWidth(double width, bool isBase)
    {
        if (Math.Abs(width) < 0.0001)
        {
            worksheet.aihl().SetDefaultWidth(0d);
            return;
        }
        int unit = context.bdhs.GetWorksheets().bcvb;
        // Pixels are width times the workbook's bcvb unit. Example: 8 × 7 = 56. A base width adds
        // 10 (giving 66), plus 2 more when the last chart font matches the pooled name at size 10.
        // UnitConverter.lgj then converts the result.
        double pixels = width * unit;
        if (isBase)
        {
            pixels += 10d;
            FontSpec font = context.bdhs.GetLastChart().bmkp();
            if (font.tjc() == StringPool.Lookup(-187973190))
            {
                if (font.tjf() == 10d)
                {
                    pixels += 2d;
                }
            }
        }
        worksheet.aihl().SetDefaultWidth(UnitConverter.lgj(pixels, context.bdhs.GetWorksheets()));
    }

    /// <summary>
    /// Guarded by bit 65536. Reads default height, widths, two byte values and two flags. It
    /// applies the height only after all attributes, because the customHeight and aigy flags decide
    /// how it is used.
    /// </summary>
    private void ReadFormatProperties(TokenReader reader)
    {
        if ((flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        bool customHeight = false;
        double defaultHeight = -1d;
        bool widthRead = false;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187982811))
                {
                    defaultHeight = reader.ajhn(-1d);
                }
                else if (name == StringPool.Lookup(-187982769))
                {
                    double width = reader.ajhn(0d);
                    ApplyDefaultWidth(width, false);
                    widthRead = true;
                }
                else if (name == StringPool.Lookup(-187973225))
                {
                    double baseWidth = reader.ajhn(0d);
                    // A base width of exactly 0 is ignored instead of setting width 0 and does not
                    // count as a width read.
                    if (baseWidth == 0d)
                    {
                        continue;
                    }
                    ApplyDefaultWidth(baseWidth, true);
                    widthRead = true;
                }
                else if (name == StringPool.Lookup(-187982599))
                {
                    worksheet.aigr((byte)reader.ajho(0));
                }
                else if (name == StringPool.Lookup(-187982633))
                {
                    worksheet.aifr((byte)reader.ajho(0));
                }
                else if (name == StringPool.Lookup(-187982610))
                {
                    worksheet.aigy(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187982819))
                {
                    customHeight = reader.ajhr(false);
                }
            }
            reader.ajid();
        }
        // Only attributes are read. Any children are consumed by ajhx.
        reader.ajhx();
        if (customHeight)
        {
            worksheet.aigw(false);
            if (defaultHeight != -1d)
            {
                // Heights are stored times 20 and truncated. Example: 15 gives 300 and 12.75 gives
                // 255.
                worksheet.aifr((int)(defaultHeight * 20d));
            }
        }
        else
        {
            if (defaultHeight != -1d)
            {
                // A height of 0 is applied only when aigy() is true. -1 means the attribute was
                // absent.
                if (defaultHeight != 0d || worksheet.aigy())
                {
                    worksheet.aifr((int)(defaultHeight * 20d));
                }
            }
            worksheet.aigw(true);
        }
        // IsWidthCustom is cleared only when neither width attribute was used.
        if (!widthRead)
        {
            worksheet.aihl().IsWidthCustom = false;
        }
    }

    /// <summary>
    /// Guarded by the same combined mask as ReadDrawingId. The id goes to conversion.ajqd.
    /// </summary>
    private void ReadLegacyDrawingId(TokenReader reader)
    {
        if ((flags & (RecordFlags)402653952) == 0)
        {
            reader.ajhx();
            return;
        }
        conversion.ajqd = reader.ajho(StringPool.Lookup(-187707662), (string)null);
        reader.ajhx();
    }

    /// <summary>
    /// Guarded by bit 32768. Hands each child with the matching name to ReadHyperlink.
    /// </summary>
    private void ReadHyperlinks(TokenReader reader)
    {
        if ((flags & (RecordFlags)32768) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187981967))
            {
                ReadHyperlink(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// A hyperlink without attributes, or without a reference, aborts with a FormulaException after
    /// the element is consumed. Any children are not read.
    /// </summary>
    private void ReadHyperlink(TokenReader reader)
    {
        if (!reader.ajif())
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187973536));
        }
        string reference = null;
        string relationId = null;
        string location = null;
        string display = null;
        string tooltip = null;
        while (reader.ajie())
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187942039))
            {
                reference = reader.ajil();
            }
            else if (name == StringPool.Lookup(-187707662))
            {
                relationId = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-188003776))
            {
                location = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-187870512))
            {
                display = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-187991718))
            {
                tooltip = reader.ajiq();
            }
        }
        reader.ajid();
        reader.ajhx();
        if (reference == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187973536));
        }
        CellRange6 range = (CellRange6)CellRange6.bhma(reference, true);
        // A relation id that maps to a file in conversion.ajqc becomes the link target. Any
        // location attribute is appended after a pooled separator; without one the target alone is
        // used. Unknown ids leave location as it is.
        if (relationId != null)
        {
            Hashtable relations = conversion.ajqc;
            if (relations != null && relations.ContainsKey(relationId))
            {
                string target = UriPathEncoder.StripFileScheme(((FileEntry)relations[relationId]).FullPath);
                if (location == null)
                {
                    location = target;
                }
                else
                {
                    location = target + StringPool.Lookup(-187750772) + location;
                }
            }
        }
        // The size is derived from the range. Rows bhlw..bhlx and columns bhly..bhlz of 0..2 and
        // 0..1 give 3 rows and 2 columns.
        int index = sheet.oqj().aryv(range.bhlw, range.bhly, range.bhlx - range.bhlw + 1, range.bhlz - range.bhly + 1, location, false, (AccessMode2)0);
        CellLink link = sheet.oqj()[index];
        if (display != null)
        {
            link.SetDisplayText(display);
        }
        if (tooltip != null)
        {
            link.SetNote(tooltip);
        }
    }

    /// <summary>
    /// Guarded by bit 4096. Every child with the matching name creates one new validation through
    /// ReadValidation with no existing object.
    /// </summary>
    internal void ReadRowCells(TokenReader reader, bool isExtension)
    {
        if ((flags & (RecordFlags)4096) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187983487))
            {
                ReadValidation(reader, (DataValidation)null, isExtension);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// With a null validation it creates and registers one, reads its attributes, then its
    /// children. The formulas are applied at the end, and the method returns null. With an existing
    /// validation the attributes are skipped, and formula1 is returned so an enclosing
    /// alternate-content block can use it.
    /// </summary>
    private string ReadValidation(TokenReader reader, DataValidation validation, bool isExtension)
    {
        bool isNew = false;
        if (validation == null)
        {
            isNew = true;
            // The new object is registered with sheet.orr() before its attributes are read, and
            // five setters give it baseline values first.
            validation = new DataValidation(sheet.orr());
            validation.xcw = true;
            sheet.orr().bklh(validation);
            validation.xdy(false);
            validation.xdq(false);
            validation.xdw(false);
            validation.xdq((ArgumentKind)0);
            if (reader.ajif())
            {
                bool hideDropDown = false;
                while (reader.ajie())
                {
                    string name = reader.ajii();
                    if (name == StringPool.Lookup(-187983460))
                    {
                        validation.xdq(ColorCodec.ParseReadingOrder(reader.ajil()));
                    }
                    else if (name == StringPool.Lookup(-187747941))
                    {
                        validation.xdq(ColorCodec.agsg(reader.ajil()));
                    }
                    else if (name == StringPool.Lookup(-187983761))
                    {
                        validation.xdy(reader.ajhr(true));
                    }
                    else if (name == StringPool.Lookup(-187983797))
                    {
                        validation.xdq(reader.ajhr(true));
                    }
                    else if (name == StringPool.Lookup(-187983840))
                    {
                        validation.xdw(reader.ajhr(true));
                    }
                    else if (name == StringPool.Lookup(-187983815))
                    {
                        validation.xdw(reader.ajiq());
                    }
                    else if (name == StringPool.Lookup(-187812539))
                    {
                        validation.xdq(reader.ajiq());
                    }
                    else if (name == StringPool.Lookup(-187983861))
                    {
                        validation.xea(reader.ajiq());
                    }
                    else if (name == StringPool.Lookup(-187747945))
                    {
                        validation.xdy(reader.ajiq());
                    }
                    else if (name == StringPool.Lookup(-187983846))
                    {
                        validation.xdq(ColorCodec.ParseUnderlineStyle(reader.ajil()));
                    }
                    else if (name == StringPool.Lookup(-188005134))
                    {
                        ParseRangeSet(reader.ajil(), (RectangleSet)validation.xcy);
                    }
                    else if (name == StringPool.Lookup(-187983549))
                    {
                        if (reader.ajio())
                        {
                            continue;
                        }
                        validation.xdq(ColorCodec.agsh(reader.ajil()));
                    }
                    else if (name == StringPool.Lookup(-187983746))
                    {
                        hideDropDown = reader.ajhr(true);
                    }
                }
                reader.ajid();
                // The last flag is applied after the loop, so the order of attributes does not
                // matter. xea(false) is called only when the flag is true.
                if (hideDropDown)
                {
                    validation.xea(false);
                }
            }
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return null;
        }
        reader.ajhq();
        string formula1 = null;
        string formula2 = null;
        while (NodeLookup.ReadToElement(reader))
        {
            // Children are handled by node kind first. Kind 7 is entered with ajhq. For the others
            // ajic runs first, and only nodes of kind 1 are matched by name.
            if (reader.ajik() == (NodeKind2)7)
            {
                reader.ajhq();
            }
            else
            {
                reader.ajic();
                if (reader.ajik() != (NodeKind2)1)
                {
                    reader.ajhx();
                }
                else if (reader.ajii() == StringPool.Lookup(-187983717))
                {
                    formula1 = ReadValidationFormula(reader, validation, isExtension);
                }
                else if (reader.ajii() == StringPool.Lookup(-187983000))
                {
                    formula2 = ReadValidationFormula(reader, validation, isExtension);
                }
                else if (reader.ajii() == StringPool.Lookup(-188005134))
                {
                    string ranges = reader.ajia();
                    if (!string.IsNullOrEmpty(ranges))
                    {
                        ParseRangeSet(ranges, (RectangleSet)validation.xcy);
                    }
                }
                else if (reader.ajii() == StringPool.Lookup(-187973568))
                {
                    // A list of values is rewritten: commas outside quotes become '\0' and the
                    // quotes themselves are dropped. Example: "a,b",c becomes a,b\0c. The comma
                    // inside the quotes is kept.
                    string text = reader.ajia();
                    StringBuilder builder = new StringBuilder();
                    char[] chars = text.ToCharArray();
                    for (int i = 0; i < chars.Length; i++)
                    {
                        if (chars[i] == ',')
                        {
                            builder.Append('\0');
                        }
                        else if (chars[i] == '"')
                        {
                            i++;
                            for (; i < chars.Length; i++)
                            {
                                if (chars[i] == '"')
                                {
                                    break;
                                }
                                builder.Append(chars[i]);
                            }
                        }
                        else
                        {
                            builder.Append(chars[i]);
                        }
                    }
                    formula1 = builder.ToString();
                }
                else if (reader.ajii() == StringPool.Lookup(-187984662))
                {
                    // Inside an alternate block the matching branch is read recursively with the
                    // same validation, so only formula1 comes back from it.
                    reader.ajhq();
                    while (NodeLookup.ReadToElement(reader))
                    {
                        if (reader.ajii() == StringPool.Lookup(-187984701))
                        {
                            formula1 = ReadValidation(reader, validation, isExtension);
                        }
                        else
                        {
                            reader.ajhx();
                        }
                    }
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        // Only a validation created here applies its formulas, creating the formula helper first
        // if needed.
        if (isNew)
        {
            if (context.bdie == null)
            {
                context.bdiy();
                context.bdie.aisw(sheet);
            }
            validation.xdq(formula1, formula2, context.bdie);
        }
        else
        {
            return formula1;
        }
        return null;
    }

    /// <summary>
    /// In the plain layout the formula is the element's own text. In the extension layout it is the
    /// text of one matching child, and the last such child wins. Text that does not start with '='
    /// gets a pooled prefix, and null or empty text is returned unchanged.
    /// </summary>
    private string ReadValidationFormula(TokenReader reader, DataValidation validation, bool isExtension)
    {
        string formula = null;
        if (!isExtension)
        {
            formula = reader.ajia();
            if (!string.IsNullOrEmpty(formula) && formula[0] != '=')
            {
                formula = StringPool.Lookup(-187751041) + formula;
            }
        }
        else
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if (reader.ajii() == StringPool.Lookup(-187774875))
                {
                    formula = reader.ajia();
                    if (!string.IsNullOrEmpty(formula) && formula[0] != '=')
                    {
                        formula = StringPool.Lookup(-187751041) + formula;
                    }
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        return formula;
    }

    /// <summary>
    /// Splits on single spaces and skips empty tokens and tokens that start with '#'. Every
    /// remaining token is parsed by CellRange6.bhma and added, null results included.
    /// </summary>
    private void ParseRangeList(string text, ArrayList ranges)
    {
        foreach (string part in text.Split(new char[] { ' ' }))
        {
            string trimmed = part.Trim();
            if (trimmed.Length > 0)
            {
                if (trimmed[0] != '#')
                {
                    ranges.Add(CellRange6.bhma(trimmed, true));
                }
            }
        }
    }

    /// <summary>
    /// Same splitting as ParseRangeList, but null parse results are skipped and each range is
    /// passed to IndexOfSpan.
    /// </summary>
    private void ParseRangeSet(string text, RectangleSet ranges)
    {
        foreach (string part in text.Split(new char[] { ' ' }))
        {
            string trimmed = part.Trim();
            if (trimmed.Length > 0)
            {
                if (trimmed[0] != '#')
                {
                    object range = CellRange6.bhma(trimmed, true);
                    if (range != null)
                    {
                        ranges.IndexOfSpan((CellRange6)range);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each matching child yields a triple from asma: index, min and max, where -1 means the bound
    /// was absent. asma receives 1048575 as its limit for row breaks and 16383 for column breaks.
    /// </summary>
    private void ReadBreaks(TokenReader reader, bool isRowBreak, RangeCollection rowBreaks, CountSource columnBreaks)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-188006876))
            {
                int[] values = this.asma(reader, isRowBreak ? 1048575 : 16383);
                if (values != null)
                {
                    if (isRowBreak)
                    {
                        int row = values[0];
                        int min = values[1];
                        int max = values[2];
                        // With one bound present, a missing min becomes 0 and the max is capped.
                        // For row breaks min -1, max 20000 gives 0..16383. When both bounds are
                        // -1, the full-range call is used instead.
                        if (min != -1 || max != -1)
                        {
                            if (min == -1)
                            {
                                min = 0;
                            }
                            if (max == -1 || max > 16383)
                            {
                                max = 16383;
                            }
                            rowBreaks.AppendRange(row, min, max);
                        }
                        else
                        {
                            rowBreaks.AppendFullRange(row, 0);
                        }
                    }
                    else
                    {
                        int column = values[0];
                        int min = values[1];
                        int max = values[2];
                        if (min != -1 || max != -1)
                        {
                            if (min == -1)
                            {
                                min = 0;
                            }
                            if (max == -1 || max > 1048575)
                            {
                                max = 1048575;
                            }
                            // Column breaks mirror row breaks, with the max capped at 1048575.
                            columnBreaks.akuo(min, max, column);
                        }
                        else
                        {
                            columnBreaks.akun(0, column);
                        }
                    }
                }
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Four flag attributes are followed by up to six text children. Each text is split into three
    /// sections, and only sections that were found are written, so an earlier value survives a
    /// missing one.
    /// </summary>
    private void ReadHeaderFooter(TokenReader reader, PageSetup setup)
    {
        string name;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-188006566))
                {
                    setup.bmph(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006605))
                {
                    setup.bmpj(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006642))
                {
                    setup.bmpp(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006629))
                {
                    setup.bmpr(reader.ajhr(false));
                }
            }
            reader.ajid();
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-188006416))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmnq(i, sections[i]);
                    }
                }
            }
            else if (name == StringPool.Lookup(-188006464))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmnr(i, sections[i]);
                    }
                }
            }
            else if (name == StringPool.Lookup(-188006448))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmns(i, sections[i]);
                    }
                }
            }
            else if (name == StringPool.Lookup(-188006493))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmnx(i, sections[i]);
                    }
                }
            }
            else if (name == StringPool.Lookup(-188006478))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmny(i, sections[i]);
                    }
                }
            }
            else if (name == StringPool.Lookup(-188006516))
            {
                string[] sections = SplitHeaderSections(reader.ajia());
                for (int i = 0; i < 3; i++)
                {
                    if (sections[i] != null)
                    {
                        setup.bmnz(i, sections[i]);
                    }
                }
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Splits header or footer text on the section codes &amp;L, &amp;C and &amp;R (either case).
    /// Text before any code goes to the middle slot (1), and "&amp;&amp;" is stepped over so it is
    /// not read as a code. Example: "&amp;LA&amp;CB&amp;RC" gives A, B, C; "Title" alone gives
    /// null, "Title", null.
    /// </summary>
    private static string[] SplitHeaderSections(string text)
    {
        string[] sections = new string[3];
        int current = 1;
        int start = 0;
        for (int i = 0; i < text.Length; i++)
        {
            // A '&' in the last position has no code character and is left inside the current
            // section. Other codes such as "&P" also stay in the text.
            if (text[i] == '&' && i + 1 < text.Length)
            {
                char code = text[i + 1];
                int next;
                switch (code)
                {
                    case 'L':
                    case 'l':
                        next = 0;
                        break;
                    case 'C':
                    case 'c':
                        next = 1;
                        break;
                    case 'R':
                    case 'r':
                        next = 2;
                        break;
                    case '&':
                        i++;
                        continue;
                    default:
                        continue;
                }
                // An empty stretch, such as two codes in a row, leaves its slot null instead of
                // storing an empty string.
                if (i - start > 0)
                {
                    sections[current] = text.Substring(start, i - start);
                }
                current = next;
                start = i + 2;
            }
        }
        if (start < text.Length)
        {
            sections[current] = text.Substring(start);
        }
        return sections;
    }

    /// <summary>
    /// Needs attributes. Starts from a baseline through bmnq((LineStyle2)1), then applies each
    /// attribute. The first page number is applied after the loop because it depends on two
    /// attributes.
    /// </summary>
    private void ReadPageSetup(TokenReader reader, PageSetup setup, EntryItem item)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        setup.bmnq((LineStyle2)1);
        bool useFirstPageNumber = false;
        int firstPageNumber = -1;
        while (reader.ajie())
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187707662))
            {
                // With an item the relation id goes to item.arad; otherwise it goes to
                // conversion.ajqh.
                if (item != null)
                {
                    item.arad = reader.ajiq();
                    continue;
                }
                conversion.ajqh = reader.ajiq();
            }
            else if (name == StringPool.Lookup(-188007765))
            {
                setup.bmns(reader.ajhr(false));
            }
            else if (name == StringPool.Lookup(-188007236))
            {
                setup.bmnq(ColorCodec.agsd(reader.ajil()));
            }
            else if (name == StringPool.Lookup(-188007801))
            {
                setup.bmnz(reader.ajhr(false));
            }
            else if (name == StringPool.Lookup(-188007287))
            {
                setup.bmnq(ColorCodec.agse(reader.ajil()));
            }
            else if (name == StringPool.Lookup(-188007728))
            {
                useFirstPageNumber = reader.ajhr(true);
            }
            else if (name == StringPool.Lookup(-188007686))
            {
                firstPageNumber = reader.ajho(-1);
            }
            else if (name == StringPool.Lookup(-188007268))
            {
                setup.bmns(reader.ajho(0));
            }
            else if (name == StringPool.Lookup(-188006546))
            {
                setup.bmnx(reader.ajho(0));
            }
            else if (name == StringPool.Lookup(-188007797) || name == StringPool.Lookup(-188007065))
            {
                int dpi = reader.ajho(300);
                // Two attribute names feed the same resolution setter. Values of 0 or below, or of
                // 100000 and above, are ignored.
                if (dpi <= 0 || dpi >= 100000)
                {
                    continue;
                }
                setup.bmoo(dpi);
            }
            else if (name == StringPool.Lookup(-187855183))
            {
                setup.bmnq(ColorCodec.agsc(reader.ajil()));
            }
            else if (name == StringPool.Lookup(-188006535))
            {
                setup.bmnq(ColorCodec.agsf(reader.ajil()));
            }
            else if (name == StringPool.Lookup(-188007702))
            {
                int paperSize = reader.ajho(-1);
                // A negative paper size, including the -1 used when it cannot be read, leaves the
                // current value.
                if (paperSize < 0)
                {
                    continue;
                }
                setup.bmnq((LineStyle2)paperSize);
            }
            else if (name == StringPool.Lookup(-188007055))
            {
                setup.bmoq(reader.ajho(1));
            }
            else if (name == StringPool.Lookup(-187938571))
            {
                int scale = reader.ajho(100);
                // Scales outside 10..400 are ignored. When one is applied and bmok() is true,
                // bmpt(false) is also called.
                if (scale >= 10 && scale <= 400)
                {
                    setup.bmoa(scale);
                    if (setup.bmok())
                    {
                        setup.bmpt(false);
                    }
                }
            }
        }
        reader.ajid();
        reader.ajhx();
        if (useFirstPageNumber)
        {
            // When the flag is set but no number was given, 1 is used.
            setup.bmnq(firstPageNumber == -1 ? 1 : firstPageNumber);
        }
    }

    /// <summary>
    /// Attributes are matched by their first character only, so any name starting with b, f, h, l,
    /// r or t goes to that letter's setter. Other names are ignored.
    /// </summary>
    private void ReadPageMargins(TokenReader reader, PageSetup setup)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        while (reader.ajie())
        {
            char first = reader.ajii()[0];
            switch (first)
            {
                case 'b':
                    setup.bmos(reader.ajhn(0d));
                    break;
                case 'f':
                    setup.bmnr(reader.ajhn(0d));
                    break;
                case 'h':
                    setup.bmnx(reader.ajhn(0d));
                    break;
                case 'l':
                    setup.bmnz(reader.ajhn(0d));
                    break;
                case 'r':
                    setup.bmok(reader.ajhn(0d));
                    break;
                case 't':
                    setup.bmoo(reader.ajhn(0d));
                    break;
            }
        }
        // When bmor() plus bmon() exceeds 10, the setters used for the 't' and 'b' attributes are
        // both reset to 0.75.
        if (setup.bmor() + setup.bmon() > 10d)
        {
            setup.bmoo(0.75);
            setup.bmos(0.75);
        }
        reader.ajid();
        reader.ajhx();
    }

    /// <summary>
    /// Resets four print flags to false, then applies any that are present as attributes.
    /// </summary>
    private void ReadPrintOptions(TokenReader reader, PageSetup setup)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return;
        }
        setup.bmoo(false);
        setup.bmom(false);
        setup.bmnx(false);
        setup.bmny(false);
        while (reader.ajie())
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187983030))
            {
                setup.bmoo(reader.ajhr(false));
            }
            else if (name == StringPool.Lookup(-187983014))
            {
                setup.bmom(reader.ajhr(false));
            }
            else if (name == StringPool.Lookup(-187983061))
            {
                setup.bmnx(reader.ajhr(false));
            }
            else if (name == StringPool.Lookup(-187983102))
            {
                setup.bmny(reader.ajhr(false));
            }
        }
        reader.ajid();
        reader.ajhx();
    }

    /// <summary>
    /// Guarded by bit 1024. Each child with the matching name adds its reference range through
    /// worksheet.aiff.auad.
    /// </summary>
    private void ReadMergeCells(TokenReader reader)
    {
        if ((flags & (RecordFlags)1024) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187983164))
            {
                CellRange6 range = CellRange6.bhma(reader.ajho(StringPool.Lookup(-187942039), (string)null));
                worksheet.aiff.auad(range);
            }
            reader.ajhx();
        }
    }

    /// <summary>
    /// Loads the cells. It checks the filter or the cell flag bits, sizes the worksheet through
    /// aifk, and resets the row state. It then reads each row element, flushes rows still owed to
    /// pending formulas, and records the widest column.
    /// </summary>
    private void ReadSheetData(TokenReader reader)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        if (hasFilter)
        {
            // With a filter, the filter alone decides whether the sheet's cells are read. Without
            // one, any bit of the mask 67108927 is enough.
            if (!filter.bfga(sheet))
            {
                reader.ajhx();
                return;
            }
        }
        else if ((flags & (RecordFlags)67108927) == 0)
        {
            reader.ajhx();
            return;
        }
        Workbook workbook = context.bdhs;
        // The two aifk calls pass different argument sets depending on whether a filter is
        // present.
        if (hasFilter)
        {
            worksheet.aifk(128, 128, 16);
        }
        else
        {
            worksheet.aifk(8192, 32768, 64);
        }
        if (context.bdie != null)
        {
            context.bdie.ResetFormulaState();
        }
        // The row stores are fetched again after aifk, and isNodeList records whether EndRow may
        // skip copying the buffer back.
        cells = worksheet.aifw();
        rows = worksheet.aify();
        isNodeList = cells is NodeList;
        nodeList = new NodeList(1, 32, stringStore, worksheet.aier);
        rowInfo = new BorderInfo();
        rowInfo.Load(0, worksheet);
        currentRowInfo = new BorderInfo();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187952098))
            {
                // Cancellation is polled before each row. On cancel the rest of the element is
                // consumed and the method returns before the pending-formula flush and the final
                // aifk call.
                if (workbook.CancellationChecker.zne())
                {
                    reader.ajhx();
                    return;
                }
                ReadRow(reader);
                // rowInfo advances after every row element, including rows the filter skipped, so
                // its andf always points one past the last row seen.
                rowInfo.andf += 1;
            }
            else
            {
                reader.ajhx();
            }
        }
        // Rows after the last row element that still fall inside a pending formula's range are
        // written one by one until no formula is left.
        if (pendingFormulas.Count > 0)
        {
            while (true)
            {
                FlushPendingRow();
                if (pendingFormulas.Count < 1)
                {
                    break;
                }
                rowInfo.andf += 1;
            }
        }
        cells.mwp(-10, 0, 0, 0);
        worksheet.aifx();
        worksheet.aifk((short)maxColumn);
    }

    /// <summary>
    /// Reads one row: index, style, spans, height and outline attributes, then its cells. A jump in
    /// the row index first flushes the gap rows owed to pending formulas. The filter can reject the
    /// row at three points.
    /// </summary>
    private void ReadRow(TokenReader reader)
    {
        currentRowInfo.CopyFrom(rowInfo);
        bool checkRow = hasFilter;
        bool customHeight = false;
        bool customFormat = false;
        bool heightRead = false;
        int styleIndex = -1;
        int spanCount = 32;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == null)
                {
                    continue;
                }
                // "r" and "s" are matched by their literal single character rather than by a
                // pooled name.
                if (name.Length == 1 && name[0] == 'r')
                {
                    // Row numbers are one-based in the attribute. "5" gives index 4, and a missing
                    // value becomes 0 through the default 1.
                    int row = reader.ajho(1) - 1;
                    // Rows in the gap are flushed only while formulas are pending. Without pending
                    // formulas the cursor jumps straight to the new row.
                    if (row > currentRowInfo.andf)
                    {
                        if (pendingFormulas.Count > 0)
                        {
                            while (rowInfo.andf < row)
                            {
                                FlushPendingRow();
                                if (pendingFormulas.Count < 1)
                                {
                                    break;
                                }
                                rowInfo.andf++;
                            }
                        }
                        else
                        {
                            rowInfo.andf = row;
                        }
                        currentRowInfo.andf = row;
                    }
                    if (!checkRow)
                    {
                        continue;
                    }
                    // The row-index filter runs as soon as the index is known. A rejected row is
                    // consumed without building any cells.
                    if (!filter.bfga(currentRowInfo.andf))
                    {
                        reader.ajhx();
                        return;
                    }
                    checkRow = false;
                }
                else if (name.Length == 1 && name[0] == 's')
                {
                    styleIndex = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-187983148))
                {
                    // The span count only sizes the row buffer. A count below 1 falls back to 32.
                    spanCount = CountSpanCells(reader.ajil());
                    if (spanCount < 1)
                    {
                        spanCount = 32;
                    }
                }
                else if (name == StringPool.Lookup(-187973547))
                {
                    customFormat = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187983184))
                {
                    double height = reader.ajhn(12d);
                    // A height that ajin() does not confirm is ignored. Otherwise it is capped at
                    // 409.5 and stored times 20 with rounding: 15 gives 300 and 409.5 gives 8190.
                    if (!reader.ajin())
                    {
                        continue;
                    }
                    if (height > 409.5)
                    {
                        height = 409.5;
                    }
                    currentRowInfo.andj = (short)(height * 20d + 0.5);
                    heightRead = true;
                }
                else if (name == StringPool.Lookup(-187982819))
                {
                    customHeight = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187748330))
                {
                    currentRowInfo.SetOutlined(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187983213))
                {
                    currentRowInfo.SetWeightCode((byte)reader.ajhn(0d));
                }
                else if (name == StringPool.Lookup(-187982698))
                {
                    currentRowInfo.SetShaded(reader.ajhr(false));
                }
            }
            reader.ajid();
        }
        // When no row attribute was present, the row-index filter still runs here with the
        // inherited row index.
        if (checkRow && !filter.bfga(currentRowInfo.andf))
        {
            reader.ajhx();
            return;
        }
        // With customFormat set and a style index, the row style is set only when bdix resolves
        // the index, that is, when it returns something other than -1. With customFormat and no
        // index, SetEmphasized(true) is called without changing the style.
        if (customFormat)
        {
            if (styleIndex != -1)
            {
                int style = context.bdix(styleIndex);
                if (style != -1)
                {
                    currentRowInfo.andi = style;
                    currentRowInfo.SetEmphasized(true);
                }
            }
            else
            {
                currentRowInfo.SetEmphasized(true);
            }
        }
        // SetHidden receives the negation of customHeight when a height was read. It is set to
        // true when neither a height nor the customHeight flag was given.
        if (heightRead)
        {
            currentRowInfo.SetHidden(!customHeight);
        }
        else if (!customHeight)
        {
            currentRowInfo.SetHidden(true);
        }
        BeginRow(currentRowInfo, spanCount);
        // After BeginRow the filter sees the whole row object. A rejected row that already existed
        // in cells is passed to mwy, and nothing more is read.
        if (hasFilter && !filter.bfga(currentRow))
        {
            if (rowIndex > -1)
            {
                cells.mwy(rowIndex, 1);
            }
            reader.ajhx();
            return;
        }
        defaultCell.aktw(0);
        if (reader.ajig())
        {
            reader.ajhx();
        }
        else
        {
            cellIndex = -1;
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                // Only elements whose name starts with 'c' are read as cells, and only while the
                // running column is at most 16383. After each cell the running column moves one to
                // the right.
                if (reader.ajii()[0] == 'c' && defaultCell.aktq <= 16383)
                {
                    ReadCell(reader);
                    defaultCell.aktw(defaultCell.aktq + 1);
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        // After the last cell, pending formulas fill the rest of their columns on this row. Those
        // that end on or before this row are then dropped.
        if (pendingFormulas.Count > 0)
        {
            FillPendingFormulas((int)defaultCell.aktq, int.MaxValue);
            if (pendingFormulas.Count > 0)
            {
                PrunePendingFormulas();
            }
        }
        EndRow(currentRowInfo);
    }

    /// <summary>
    /// Counts the cells covered by a span list such as "1:3 5:6", adding last - first + 1 for each
    /// pair: 3 + 2 = 5. Null or empty text gives 0, which ReadRow replaces with 32.
    /// </summary>
    private static int CountSpanCells(string spans)
    {
        if (spans == null)
        {
            return 0;
        }
        int count = 0;
        int start = -1;
        int number = 0;
        for (int i = 0; i < spans.Length; i++)
        {
            char c = spans[i];
            if (c == ':')
            {
                start = number;
                number = 0;
            }
            else if (c == ' ')
            {
                count += number - start + 1;
                number = 0;
            }
            else if (c >= '0' && c <= '9')
            {
                number = number * 10 + c - '0';
            }
        }
        if (number != 0)
        {
            count += number - start + 1;
        }
        return count;
    }

    /// <summary>
    /// Prepares rowBuffer for a row. nodeList is trimmed, the row is looked up in cells, and any
    /// existing content is copied into the new buffer so the cells read now are added to it.
    /// </summary>
    private void BeginRow(BorderInfo info, int capacity)
    {
        nodeList.Trim(-1);
        rowIndex = cells.mwt(info.andf, rowIndex);
        if (rowIndex > -1)
        {
            existingRow = cells.mwp(rowIndex);
            int count = existingRow.Count();
            if (count > 0)
            {
                // The capacity is at least the existing cell count, so copying the old row never
                // has to grow the buffer.
                rowBuffer = nodeList.GetNode(nodeList.Append(-1, info, Math.Max(capacity, count)));
                rowBuffer.CopyFrom(-1, existingRow, -1, count, 2);
            }
            else
            {
                rowBuffer = nodeList.GetNode(nodeList.Append(-1, info, capacity));
            }
        }
        else
        {
            rowBuffer = nodeList.GetNode(nodeList.Append(-1, info, capacity));
        }
        currentRow = new Row(worksheet, rows, rowBuffer, false);
    }

    /// <summary>
    /// Writes the row back. With a filter, a row whose buffer ended up empty is left untouched. A
    /// new row is inserted at the decoded position; an existing row gets bit 13 from info and,
    /// unless the store is a NodeList, has its cells replaced by the buffer's.
    /// </summary>
    private void EndRow(BorderInfo info)
    {
        if (!hasFilter || rowBuffer.Count() > 0)
        {
            if (rowIndex < 0)
            {
                // A negative rowIndex encodes the insert position as -rowIndex - 1. Example: -3
                // inserts at 2, and the returned index replaces it.
                rowIndex = cells.mwp(-rowIndex - 1, rowBuffer, 2);
                cells.mwp(rowIndex).Contains(0, 0);
                return;
            }
            existingRow.SetBit(info, 13);
            if (!isNodeList)
            {
                existingRow.RemoveAt(-1);
                existingRow.CopyFrom(-1, rowBuffer, -1, rowBuffer.Count(), 2);
            }
            existingRow.Contains(0, 0);
        }
    }

    /// <summary>
    /// Removes each pending formula whose last row (bhlx) is at or above... not beyond the cursor:
    /// any formula with bhlx ≤ rowInfo.andf. Example: a range ending on row 4 is dropped once the
    /// cursor reaches row 4.
    /// </summary>
    private void PrunePendingFormulas()
    {
        for (int i = pendingFormulas.Count - 1; i > -1; i--)
        {
            if (((DefinedName)pendingFormulas[i]).bnmh().bhlx <= rowInfo.andf)
            {
                pendingFormulas.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Writes a row that has no element of its own but lies inside pending formula ranges. Each
    /// pending formula is copied into every column of its span on that row, and formulas whose
    /// range ends on this row are removed.
    /// </summary>
    private void FlushPendingRow()
    {
        if (hasFilter)
        {
            // With a filter, a rejected row index or row writes nothing, but formulas that end on
            // or before this row are still pruned so the caller's loop ends.
            if (!filter.bfga(rowInfo.andf))
            {
                if (pendingFormulas.Count > 0)
                {
                    PrunePendingFormulas();
                }
                return;
            }
            BeginRow(rowInfo, 0);
            if (!filter.bfga(currentRow))
            {
                if (rowIndex > -1)
                {
                    cells.mwy(rowIndex, 1);
                }
                if (pendingFormulas.Count > 0)
                {
                    PrunePendingFormulas();
                }
                return;
            }
        }
        else
        {
            BeginRow(rowInfo, 0);
        }
        cellIndex = -1;
        for (int i = pendingFormulas.Count - 1; i > -1; i--)
        {
            DefinedName formula = (DefinedName)pendingFormulas[i];
            CellRange6 range = formula.bnmh();
            int lastColumn = range.bhlz;
            // The running column starts at the formula's first column and stops at its last, so a
            // span of columns 2..4 produces three copies.
            defaultCell.aktw(range.bhly);
            while (defaultCell.aktq <= lastColumn)
            {
                PrepareCell();
                CopySharedFormula((FormulaCell2)formula);
                defaultCell.aktq++;
            }
            if (range.bhlx <= rowInfo.andf)
            {
                pendingFormulas.RemoveAt(i);
            }
        }
        if (pendingFormulas.Count > 0)
        {
            PrunePendingFormulas();
        }
    }

    /// <summary>
    /// Copies pending formulas into the columns firstColumn..lastColumn of the current row that no
    /// cell element covers. Example: a span of columns 2..5 with the call (1, 3) fills columns 2
    /// and 3 and keeps the formula, because column 5 is not reached yet.
    /// </summary>
    private void FillPendingFormulas(int firstColumn, int lastColumn)
    {
        for (int i = pendingFormulas.Count - 1; i > -1; i--)
        {
            DefinedName formula = (DefinedName)pendingFormulas[i];
            CellRange6 range = formula.bnmh();
            if (range.bhlz >= firstColumn)
            {
                if (range.bhly <= lastColumn)
                {
                    int end = Math.Min(range.bhlz, lastColumn);
                    defaultCell.aktw(Math.Max(range.bhly, firstColumn));
                    while (defaultCell.aktq <= end)
                    {
                        PrepareCell();
                        CopySharedFormula((FormulaCell2)formula);
                        defaultCell.aktq++;
                    }
                    // A formula is removed only when this pass reached its last column and the row
                    // is its last row or later.
                    if (end == range.bhlz && range.bhlx <= currentRowInfo.andf)
                    {
                        pendingFormulas.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The entry parser is set from outside through SetParseContext. ReadCell uses it for inline
    /// string children, and when it is null those children are skipped.
    /// </summary>
    internal TokenStreamParser GetParseContext()
    {
        return entryParser;
    }

    internal void SetParseContext(TokenStreamParser parser)
    {
        entryParser = parser;
    }

    /// <summary>
    /// Reads the column letters of a reference into a zero-based index, ignoring '$' and stopping
    /// at the first other character. Example: "B12" gives 2 - 1 = 1 and "AA1" gives 27 - 1 = 26.
    /// OR-ing with 32 lower-cases letters and leaves digits and '$' unchanged.
    /// </summary>
    private int ParseColumnIndex(char[] chars, int start, int end)
    {
        int column = 0;
        for (int i = start; i <= end; i++)
        {
            char c = (char)(chars[i] | 32);
            if (c >= 'a')
            {
                if (c <= 'z')
                {
                    column = column * 26 + c - 97 + 1;
                    continue;
                }
            }
            if (c != '$')
            {
                // A non-letter at array index 0 makes the method return the running column instead
                // of a parsed one. The test compares the absolute index i, not start.
                if (i != 0)
                {
                    break;
                }
                return defaultCell.aktq;
            }
        }
        if (column > 0)
        {
            column--;
        }
        return column;
    }

    /// <summary>
    /// Reads one cell. The attributes give metadata indices, position, style, type and the "ph"
    /// flag. The children give the formula, inline string or value. The result is committed, or a
    /// pending or shared formula copy is written in its place.
    /// </summary>
    private void ReadCell(TokenReader reader)
    {
        bool checkColumn = hasFilter;
        // The style and cell token are reset for each cell, so values from the previous cell never
        // leak into this one.
        defaultCell.aktr = 15;
        cellToken.cafm();
        int metadataIndex = -1;
        int valueMetadataIndex = -1;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                FilePathInfo value = reader.ajir();
                char first = reader.ajii()[0];
                switch (first)
                {
                    case 'c':
                        if (reader.ajii().Length == 2 && reader.ajii()[1] == 'm')
                        {
                            metadataIndex = value.bwaf(-1);
                        }
                        break;
                    case 'v':
                        if (reader.ajii().Length == 2 && reader.ajii()[1] == 'm')
                        {
                            valueMetadataIndex = value.bwaf(-1);
                        }
                        break;
                    case 'r':
                        {
                            short column = (short)ParseColumnIndex(value.bvzy, value.bvzz, value.bwae());
                            // A reference left of the running column is replaced by the running
                            // column when DateConverter3.bbyy returns null. Otherwise the sheet
                            // fails with a FormulaException.
                            if (column < defaultCell.aktq)
                            {
                                if (DateConverter3.bbyy(value.bvzy, value.bvzz, value.bwae(), false, 1048575, 16383) == null)
                                {
                                    column = defaultCell.aktq;
                                }
                                else
                                {
                                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187748095));
                                }
                            }
                            // A jump to the right first fills the skipped columns from pending
                            // formulas and then moves the running column to the referenced one.
                            if (column > defaultCell.aktq)
                            {
                                if (pendingFormulas.Count > 0)
                                {
                                    FillPendingFormulas((int)defaultCell.aktq, column - 1);
                                }
                                defaultCell.aktq = column;
                            }
                            // Columns past 16383 are consumed and dropped.
                            if (column > 16383)
                            {
                                reader.ajhx();
                                return;
                            }
                            if (!checkColumn)
                            {
                                break;
                            }
                            if (!filter.bfgb(column))
                            {
                                reader.ajhx();
                                return;
                            }
                            checkColumn = false;
                        }
                        break;
                    case 's':
                        if (reader.ajii().Length != 1)
                        {
                            break;
                        }
                        // The style index from the document is mapped through bdix to the
                        // workbook's own index.
                        defaultCell.aktr = context.bdix(value.bwaf(-1));
                        break;
                    case 't':
                        cellToken.cafi = TypeCodeParser.CodeFromChar(reader.ajir());
                        break;
                    case 'p':
                        if (reader.ajii().Length != 2 || reader.ajii()[1] != 'h')
                        {
                            break;
                        }
                        defaultCell.aktu = value.bwaf(false);
                        break;
                }
            }
            reader.ajid();
        }
        // When no position attribute was found, the column filter still runs with the running
        // column.
        if (checkColumn && !filter.bfgb(defaultCell.aktq))
        {
            reader.ajhx();
            return;
        }
        // An empty cell element keeps no value. It becomes a copy of a covering pending formula,
        // or a style-only cell when its style differs from the row style (for emphasized rows) or
        // from its column style; otherwise it is dropped.
        if (reader.ajig())
        {
            reader.ajhx();
            if (pendingFormulas.Count > 0)
            {
                FormulaCell2 pending = FindPendingFormula();
                if (pending != null)
                {
                    PrepareCell();
                    CopySharedFormula(pending);
                    return;
                }
            }
            if (importStyles && defaultCell.aktr > -1)
            {
                if (currentRowInfo.IsEmphasized())
                {
                    if (defaultCell.aktr != currentRowInfo.andi)
                    {
                        PrepareCell();
                        CommitCell();
                        return;
                    }
                }
                else if (defaultCell.aktr != columnStyles[(int)defaultCell.aktq])
                {
                    PrepareCell();
                    CommitCell();
                    return;
                }
            }
            return;
        }
        // From here the cell slot exists in rowBuffer, and the children fill cellValue and
        // cellToken.
        PrepareCell();
        object shared = null;
        reader.ajhq();
        bool alwaysCalculate = false;
        while (NodeLookup.ReadToElement(reader))
        {
            char first = reader.ajii()[0];
            switch (first)
            {
                case 'f':
                    {
                        if (!importFormulas)
                        {
                            reader.ajhx();
                            break;
                        }
                        // Space preservation is switched on for the formula text and back off
                        // after it is read.
                        reader.ajjb(TokenStreamParser.IsSpacePreserved(reader));
                        ModeKind3 mode = TypeCodeParser.ModeFromChar(reader.ajhn(StringPool.Lookup(-187720377), (string)null));
                        alwaysCalculate = reader.ajhn(StringPool.Lookup(-187818624), (string)null, false);
                        // Mode 0 compiles the text on this cell alone, either through the formula
                        // helper (when bdio is set) or through TextRules.bshd, which also marks
                        // the formula and sets a workbook setting flag.
                        if (mode == (ModeKind3)0)
                        {
                            FilePathInfo text = reader.ajib();
                            reader.ajjb(false);
                            if (!text.bwag())
                            {
                                if (context.bdio)
                                {
                                    if (context.bdie == null)
                                    {
                                        context.bdiy();
                                        context.bdie.aisw(sheet);
                                        context.bdie.ResetFormulaState();
                                    }
                                    // The helper receives the current row and column before
                                    // compiling. A leading '=' is stepped over, so "=A1" and "A1"
                                    // compile the same way.
                                    context.bdie.bkye = currentRowInfo.andf;
                                    context.bdie.bkyf = cellValue.aktq;
                                    byte[] tokens = context.bdie.CompileTokens(text.bvzy, text.bvzy[text.bvzz] == '=' ? text.bvzz + 1 : text.bvzz, text.bvzz + text.bwaa, false);
                                    if (tokens != null)
                                    {
                                        FormulaCell2 formula = CellEditor.tom(worksheet, rowBuffer, cellIndex, cellValue, tokens);
                                        if (alwaysCalculate || context.bdie.IsInString)
                                        {
                                            formula.auqw(true);
                                        }
                                    }
                                }
                                else
                                {
                                    byte[] tokens = TextRules.bshd(text.bwal(), false, false, true);
                                    if (tokens != null)
                                    {
                                        FormulaCell2 formula = CellEditor.tom(worksheet, rowBuffer, cellIndex, cellValue, tokens);
                                        formula.auqt(true);
                                        context.bdhs.GetSettings().bspy().caic(true);
                                        if (alwaysCalculate)
                                        {
                                            formula.auqw(true);
                                        }
                                    }
                                }
                            }
                            reader.ajhq();
                            break;
                        }
                        // Mode 1 needs a parsable reference range; without one the element is
                        // consumed and the cell keeps no formula. The formula is compiled with
                        // airp set, registered with worksheet.aier and, when its range fails bhmb,
                        // added to pendingFormulas.
                        if (mode == (ModeKind3)1)
                        {
                            FilePathInfo refText = reader.ajhn(StringPool.Lookup(-187942039), (string)null);
                            object rangeObject = null;
                            if (refText != null && !refText.bwag())
                            {
                                rangeObject = CellRange6.bhma(refText.bvzy, refText.bvzz, refText.bwaa, false);
                            }
                            if (rangeObject == null)
                            {
                                reader.ajhx();
                                break;
                            }
                            FilePathInfo text = reader.ajib();
                            reader.ajjb(false);
                            if (!text.bwag())
                            {
                                CellRange6 range = (CellRange6)rangeObject;
                                if (context.bdie == null)
                                {
                                    context.bdiy();
                                    context.bdie.aisw(sheet);
                                    context.bdie.ResetFormulaState();
                                }
                                context.bdie.bkye = currentRowInfo.andf;
                                context.bdie.bkyf = cellValue.aktq;
                                context.bdie.airp = true;
                                byte[] tokens = context.bdie.CompileTokens(text.bvzy, text.bvzy[text.bvzz] == '=' ? text.bvzz + 1 : text.bvzz, text.bvzz + text.bwaa, false);
                                context.bdie.airp = false;
                                if (tokens != null)
                                {
                                    FormulaCell4 arrayFormula = new FormulaCell4(currentRowInfo.andf, cellValue.aktq, range, tokens);
                                    if (context.bdie.IsInString)
                                    {
                                        arrayFormula.auqw(true);
                                    }
                                    MetadataBuilder metadata = context.bdhs.GetWorksheets().bcvl;
                                    // The area kind is set only when the metadata index is known
                                    // to the workbook's metadata builder. The auqw flag then
                                    // depends on alwaysCalculate, a second attribute and whether
                                    // the helper reported IsInString.
                                    if (metadataIndex > 0 && metadata != null && metadata.ContainsIndex(metadataIndex))
                                    {
                                        if (alwaysCalculate)
                                        {
                                            if (reader.ajhn(StringPool.Lookup(-187973594), (string)null, false))
                                            {
                                                arrayFormula.SetAreaKind(2);
                                            }
                                            else
                                            {
                                                arrayFormula.SetAreaKind(1);
                                                if (!context.bdie.IsInString)
                                                {
                                                    arrayFormula.auqw(true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            arrayFormula.SetAreaKind(1);
                                        }
                                    }
                                    else if (alwaysCalculate && !context.bdie.IsInString)
                                    {
                                        arrayFormula.auqw(true);
                                    }
                                    arrayFormula.auqj = FormulaParser.BuildPtgBytes(arrayFormula.auqm, (int)arrayFormula.auqn, false, (byte)1);
                                    arrayFormula.auqu(true);
                                    worksheet.aier.bqrk(arrayFormula);
                                    cellValue.akts = ValueKind11.Formula;
                                    cellValue.aktt = arrayFormula;
                                    if (!range.bhmb())
                                    {
                                        pendingFormulas.Add(arrayFormula);
                                    }
                                }
                            }
                            reader.ajhq();
                            break;
                        }
                        // Mode 2 with both a range and text compiles a new formula and remembers
                        // it under its index. With either missing, only the index is used, to look
                        // up a formula stored earlier.
                        if (mode == (ModeKind3)2)
                        {
                            FilePathInfo refText = reader.ajhn(StringPool.Lookup(-187942039), (string)null);
                            object rangeObject = null;
                            if (refText != null && !refText.bwag())
                            {
                                rangeObject = CellRange6.bhma(refText.bvzy, refText.bvzz, refText.bwaa, false);
                            }
                            string sharedIndex = reader.ajho(StringPool.Lookup(-188017664), (string)null);
                            FilePathInfo text = reader.ajib();
                            reader.ajjb(false);
                            if (rangeObject != null && !text.bwag())
                            {
                                CellRange6 range = (CellRange6)rangeObject;
                                if (context.bdie == null)
                                {
                                    context.bdiy();
                                    context.bdie.aisw(sheet);
                                    context.bdie.ResetFormulaState();
                                }
                                context.bdie.bkye = currentRowInfo.andf;
                                context.bdie.bkyf = cellValue.aktq;
                                // bkyg is set only for this compile and cleared right after, so
                                // later compiles are not affected.
                                context.bdie.bkyg = true;
                                byte[] tokens = context.bdie.CompileTokens(text.bvzy, text.bvzy[text.bvzz] == '=' ? text.bvzz + 1 : text.bvzz, text.bvzz + text.bwaa, false);
                                context.bdie.bkyg = false;
                                if (tokens != null)
                                {
                                    FormulaCell2 sharedFormula = new FormulaCell4(currentRowInfo.andf, cellValue.aktq, range, tokens);
                                    if (alwaysCalculate || context.bdie.IsInString)
                                    {
                                        sharedFormula.auqw(true);
                                    }
                                    sharedFormula.auqj = FormulaParser.BuildPtgBytes(sharedFormula.auqm, (int)sharedFormula.auqn, false, (byte)1);
                                    worksheet.aier.bqrk(sharedFormula);
                                    cellValue.akts = ValueKind11.Formula;
                                    cellValue.aktt = sharedFormula;
                                    if (sharedIndex != null)
                                    {
                                        sharedFormulas[sharedIndex] = sharedFormula;
                                    }
                                }
                            }
                            else if (sharedIndex != null)
                            {
                                shared = sharedFormulas[sharedIndex];
                            }
                            reader.ajhq();
                            break;
                        }
                        // Mode 3 is read entirely by ReadDataTableFormula, which consumes the
                        // element itself.
                        if (mode == (ModeKind3)3)
                        {
                            ReadDataTableFormula(reader);
                            break;
                        }
                        reader.ajhx();
                        break;
                    }
                case 'i':
                    // Inline string children are read only when strings are imported, an entry
                    // parser is set and the type code is 6. The result waits in cellToken with
                    // cafj cleared.
                    if (importStrings && entryParser != null && cellToken.cafi == (CodeKind)6)
                    {
                        CellStyleRef entry = entryParser.ReadEntry(reader);
                        cellToken.cafj = 0;
                        cellToken.cafk = ValueKind11.String;
                        cellToken.cafl = entry;
                        break;
                    }
                    reader.ajhx();
                    break;
                default:
                    if (first == 'v')
                    {
                        ReadCellValue(reader);
                    }
                    else
                    {
                        reader.ajhx();
                    }
                    break;
            }
        }
        // A shared-formula reference becomes a copy of the stored formula. alwaysCalculate is
        // applied only to that copy.
        if (shared != null)
        {
            FormulaCell2 copy = CopySharedFormula((FormulaCell2)shared);
            if (alwaysCalculate)
            {
                copy.auqw(true);
                return;
            }
        }
        else
        {
            if (valueMetadataIndex != -1)
            {
                cellValue.aktv = valueMetadataIndex;
            }
            // A formula cell first takes its cached value from cellToken. When the filter rejects
            // it, it is unregistered from worksheet.aier by its auqi id.
            if (cellValue.akts == ValueKind11.Formula)
            {
                ApplyCellToken();
                if (!CommitCell())
                {
                    worksheet.aier.bqrm(((FormulaCell2)cellValue.aktt).auqi);
                    return;
                }
            }
            else
            {
                bool kept;
                if (cellValue.akts == ValueKind11.String)
                {
                    kept = CommitCell();
                }
                else
                {
                    // A non-formula, non-string cell inside a pending formula's range takes the
                    // formula copy instead of its own value.
                    if (pendingFormulas.Count > 0)
                    {
                        FormulaCell2 pending = FindPendingFormula();
                        if (pending != null)
                        {
                            CopySharedFormula(pending);
                            return;
                        }
                    }
                    kept = ApplyCellToken();
                    if (kept)
                    {
                        kept = CommitCell();
                    }
                    else
                    {
                        // A value whose kind is not imported removes the slot again through
                        // SetCursorRange.
                        rowBuffer.SetCursorRange(cellIndex, 1);
                    }
                }
                // A string that was not kept gives back its reference: the count bjzx is
                // decremented, or, when it was already 0, set to 1 and the entry removed from
                // stringStore by its bjzy index.
                if (!kept && cellValue.akts == ValueKind11.String)
                {
                    CellStyleRef entry = (CellStyleRef)cellValue.aktt;
                    if (entry.bjzx == 0)
                    {
                        entry.bjzx = 1;
                        stringStore.RemoveAt(entry.bjzy);
                        return;
                    }
                    entry.bjzx--;
                }
            }
        }
    }

    /// <summary>
    /// Builds a data-table formula from the attributes for the current cell, registers it with
    /// worksheet.aier, stores it as the cell's value, and adds it to pendingFormulas when its range
    /// fails bhmb.
    /// </summary>
    private void ReadDataTableFormula(TokenReader reader)
    {
        object rangeObject = default(CellRange6);
        bool input1Deleted = false;
        bool input2Deleted = false;
        bool twoDimensional = false;
        bool rowInput = false;
        bool alwaysCalculate = false;
        string input1 = null;
        string input2 = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187942039))
                {
                    FilePathInfo text = reader.ajir();
                    // The range is parsed with the final argument true, unlike the formula modes
                    // in ReadCell, which pass false.
                    rangeObject = CellRange6.bhma(text.bvzy, text.bvzz, text.bwaa, true);
                }
                else if (name == StringPool.Lookup(-187973592))
                {
                    input1Deleted = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187973571))
                {
                    input2Deleted = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187982346))
                {
                    twoDimensional = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187982341))
                {
                    rowInput = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187973594))
                {
                    alwaysCalculate = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-187982387))
                {
                    input1 = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187982380))
                {
                    input2 = reader.ajil();
                }
            }
            reader.ajid();
        }
        reader.ajhx();
        CellRange6 range = (CellRange6)rangeObject;
        CellRange5 table = new CellRange5(currentRowInfo.andf, (int)cellValue.aktq, range, worksheet, twoDimensional, rowInput, input1, input2, input1Deleted, input2Deleted);
        table.SetSelected(alwaysCalculate);
        cellValue.akts = ValueKind11.Formula;
        cellValue.aktt = table;
        worksheet.aier.bqrk(table);
        if (!range.bhmb())
        {
            pendingFormulas.Add(table);
        }
    }

    /// <summary>
    /// Finds the slot for the running column, adding it at the decoded insert position (-cellIndex
    /// - 1) when missing, or storing the template over it when present. cellValue is then extracted
    /// from that slot.
    /// </summary>
    private void PrepareCell()
    {
        cellIndex = rowBuffer.SearchRange((int)defaultCell.aktq, cellIndex);
        if (cellIndex < 0)
        {
            cellIndex = rowBuffer.Add(-cellIndex - 1, defaultCell);
        }
        else
        {
            rowBuffer.Store(cellIndex, defaultCell, 6);
        }
        cellValue = rowBuffer.Extract(cellIndex, defaultCell, 6);
    }

    /// <summary>
    /// Stores cellValue into its slot, then lets the filter veto the cell. A vetoed cell has its
    /// slot removed and returns false; a kept one widens maxColumn when needed and returns true.
    /// </summary>
    private bool CommitCell()
    {
        rowBuffer.Store(cellIndex, cellValue, 6);
        if (hasFilter && !filter.bfga(new CellEditor(currentRow, cellIndex, cellValue, object.ReferenceEquals(cellValue, defaultCell))))
        {
            rowBuffer.SetCursorRange(cellIndex, 1);
            return false;
        }
        if (cellValue.aktq > maxColumn)
        {
            maxColumn = cellValue.aktq;
        }
        return true;
    }

    /// <summary>
    /// Creates a formula for the current cell that takes the source's flags and its own copy of the
    /// source's token bytes, registers it and commits it. The byte array is copied so later changes
    /// to one formula do not touch the other.
    /// </summary>
    private FormulaCell2 CopySharedFormula(FormulaCell2 source)
    {
        FormulaCell2 copy = new FormulaCell2(currentRowInfo.andf, (int)cellValue.aktq);
        cellValue.akts = ValueKind11.Formula;
        cellValue.aktt = copy;
        worksheet.aier.bqrk(copy);
        ApplyCellToken();
        if (source.auqq())
        {
            copy.auqu(true);
            if (source.auqv())
            {
                copy.auqw(true);
            }
        }
        byte[] sourceTokens = source.auqj;
        byte[] tokens = new byte[sourceTokens.Length];
        Array.Copy(sourceTokens, tokens, sourceTokens.Length);
        copy.auqj = tokens;
        // With a filter, the source is moved to this cell's position for the duration of the
        // filter check. Its row, column, cached value and token bytes are saved first and restored
        // afterwards, so the source is unchanged whatever the filter decides.
        if (hasFilter)
        {
            byte[] savedTokens = source.auqj;
            int savedRow = source.auqm;
            short savedColumn = source.auqn;
            ValueKind11 savedKind = source.auqk;
            object savedValue = source.auql;
            source.auqm = copy.auqm;
            source.auqn = copy.auqn;
            source.auqk = copy.auqk;
            source.auql = copy.auql;
            if (source.kzn(false))
            {
                source.auqj = FormulaParser.BuildPtgBytes(copy.auqm, (int)copy.auqn, false, (byte)2);
            }
            else
            {
                source.auqj = FormulaParser.BuildPtgBytes(copy.auqm, (int)copy.auqn, false, (byte)1);
            }
            cellValue.aktt = source;
            // A kept cell swaps the source back out for the copy in its slot. A rejected one
            // unregisters the copy from worksheet.aier.
            if (CommitCell())
            {
                cellValue.aktt = copy;
                rowBuffer.SetItem(cellIndex, cellValue);
            }
            else
            {
                worksheet.aier.bqrm(copy.auqi);
            }
            source.auqj = savedTokens;
            source.auqm = savedRow;
            source.auqn = savedColumn;
            source.auqk = savedKind;
            source.auql = savedValue;
        }
        else
        {
            CommitCell();
        }
        return copy;
    }

    /// <summary>
    /// Looks for a pending formula covering the running column on the current row, scanning from
    /// the newest entry. When the scanned formula's range ends above the current row, it is removed
    /// and null is returned at once.
    /// </summary>
    private FormulaCell2 FindPendingFormula()
    {
        for (int i = pendingFormulas.Count - 1; i > -1; i--)
        {
            DefinedName formula = (DefinedName)pendingFormulas[i];
            CellRange6 range = formula.bnmh();
            if (range.bhlx < currentRowInfo.andf)
            {
                pendingFormulas.RemoveAt(i);
                return null;
            }
            // A match on the formula's last column also removes it when the current row is its
            // last row.
            if (range.bhlz == defaultCell.aktq)
            {
                if (range.bhlx == currentRowInfo.andf)
                {
                    pendingFormulas.RemoveAt(i);
                }
                return formula;
            }
            if (range.bhly <= defaultCell.aktq && range.bhlz > defaultCell.aktq)
            {
                return formula;
            }
        }
        return null;
    }

    /// <summary>
    /// For formula cells the kind and value become the formula's cached result. For other cells
    /// they become the cell value itself.
    /// </summary>
    private void SetCellValue(ValueKind11 kind, object value)
    {
        if (cellValue.akts == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)cellValue.aktt;
            formula.auqk = kind;
            formula.auql = value;
            return;
        }
        cellValue.akts = kind;
        cellValue.aktt = value;
    }

    /// <summary>
    /// Parses the value child according to the type code in cellToken. Type 2 takes the text
    /// (trimmed unless space is preserved). The other types read a token. Empty text sets cafj to
    /// 1, and an unknown type leaves cafk unchanged.
    /// </summary>
    private void ReadCellValue(TokenReader reader)
    {
        cellToken.cafj = 0;
        if (cellToken.cafi == (CodeKind)2)
        {
            bool preserveSpace = TokenStreamParser.IsSpacePreserved(reader);
            string text = reader.ajho(preserveSpace);
            if (!preserveSpace)
            {
                if (text.Length > 0)
                {
                    text = TokenStreamParser.TrimWhitespace(text);
                }
            }
            cellToken.cafk = ValueKind11.String;
            cellToken.cafl = text;
            if (string.IsNullOrEmpty(text))
            {
                cellToken.cafj = 1;
            }
        }
        else
        {
            FilePathInfo value = reader.ajib();
            if (value.bwag())
            {
                cellToken.cafj = 1;
            }
            else
            {
                switch (cellToken.cafi)
                {
                    case (CodeKind)0:
                        // Two pooled texts map to error code 42 and a third to an RK value of 2.
                        // Any other text is parsed into defaultCell, whose kind and value are
                        // copied.
                        if (value.bwah(StringPool.Lookup(-187973626)) || value.bwah(StringPool.Lookup(-187973609)))
                        {
                            cellToken.cafk = ValueKind11.Error;
                            cellToken.cafl = ValueConverter.ByteToObject((byte)42);
                        }
                        else if (value.bwah(StringPool.Lookup(-187815500)))
                        {
                            cellToken.cafk = ValueKind11.RK;
                            cellToken.cafl = 2;
                        }
                        else
                        {
                            value.bwaf(defaultCell);
                            cellToken.cafk = defaultCell.akts;
                            cellToken.cafl = defaultCell.aktt;
                        }
                        break;
                    case (CodeKind)1:
                        {
                            int index = value.bwaf(-1);
                            // Shared-string indices outside 0..GetCount()-1, or entries that are
                            // null, leave the token without a value.
                            if (index < 0 || index >= stringStore.GetCount())
                            {
                                break;
                            }
                            CellStyleRef entry = stringStore.GetItem(index);
                            if (entry == null)
                            {
                                break;
                            }
                            cellToken.cafl = entry;
                            cellToken.cafk = ValueKind11.String;
                        }
                        break;
                    case (CodeKind)3:
                        {
                            // Timestamps become a Double through DateConverter3, using the
                            // workbook's date setting from bsne.
                            DateTime date = TextHelper.ParseTimestamp(value.bwal());
                            cellToken.cafk = ValueKind11.Double;
                            cellToken.cafl = DateConverter3.bbyy(date, worksheet.aihd().bcwg().GetSettings().bsne());
                        }
                        break;
                    case (CodeKind)5:
                        cellToken.cafk = ValueKind11.Bool;
                        cellToken.cafl = value.bwaf(true) ? LocaleConstants.TrueValue : LocaleConstants.FalseValue;
                        break;
                    case (CodeKind)4:
                        {
                            ErrorValue error = ErrorValue.Parse(value.bvzy, value.bvzz, value.bwaa);
                            // Unknown error text falls back to ErrorValue.NotAvailable.
                            if (error == null)
                            {
                                error = ErrorValue.NotAvailable;
                            }
                            cellToken.cafk = ValueKind11.Error;
                            cellToken.cafl = ValueConverter.ByteToObject(error.Code());
                        }
                        break;
                }
            }
            reader.ajhq();
        }
        if (reader.ajik() == (NodeKind2)3)
        {
            reader.ajhx();
        }
    }

    /// <summary>
    /// Moves cellToken into cellValue and reports whether the cell should be kept. For empty values
    /// and for each kind, it checks the matching import switch; formula cells take the cached value
    /// whatever the switches say.
    /// </summary>
    private bool ApplyCellToken()
    {
        if (cellToken.cafj != 0)
        {
            // An empty value on a formula sets its cached result to kind 4 with an empty string,
            // but only when cafj is 1.
            if (cellValue.akts == ValueKind11.Formula)
            {
                if (cellToken.cafj == 1)
                {
                    FormulaCell2 formula = (FormulaCell2)cellValue.aktt;
                    formula.auqk = (ValueKind11)4;
                    formula.auql = string.Empty;
                }
                return true;
            }
            // An empty inline string is kept as the shared empty entry, whose reference count is
            // incremented.
            if (cellToken.cafi == (CodeKind)2)
            {
                cellValue.akts = ValueKind11.String;
                CellStyleRef empty = stringStore.FindName(string.Empty);
                empty.bjzx++;
                cellValue.aktt = empty;
                return true;
            }
            return importStyles;
        }
        switch (cellToken.cafk)
        {
            case ValueKind11.Double:
            case ValueKind11.RK:
                if (importNumbers || cellValue.akts == ValueKind11.Formula)
                {
                    SetCellValue(cellToken.cafk, cellToken.cafl);
                    return true;
                }
                return false;
            case ValueKind11.String:
                if (importStrings || cellValue.akts == ValueKind11.Formula)
                {
                    if (cellToken.cafi == (CodeKind)2)
                    {
                        if (cellValue.akts == ValueKind11.Formula)
                        {
                            FormulaCell2 formula = (FormulaCell2)cellValue.aktt;
                            formula.auqk = ValueKind11.String;
                            formula.auql = cellToken.cafl;
                        }
                        else
                        {
                            string text = (string)cellToken.cafl;
                            cellValue.akts = ValueKind11.String;
                            // With a filter, a text not yet in the store gets an entry with count
                            // 0, so the release path in ReadCell can remove it if the cell is
                            // dropped.
                            if (hasFilter && stringStore.FindItem(text) == null)
                            {
                                CellStyleRef entry = stringStore.FindName(text);
                                entry.bjzx = 0;
                                cellValue.aktt = entry;
                            }
                            else
                            {
                                cellValue.aktt = stringStore.FindName(text);
                            }
                        }
                        return true;
                    }
                    CellStyleRef shared = (CellStyleRef)cellToken.cafl;
                    if (shared != null)
                    {
                        if (cellValue.akts == ValueKind11.Formula)
                        {
                            FormulaCell2 formula = (FormulaCell2)cellValue.aktt;
                            formula.auqk = ValueKind11.String;
                            formula.auql = shared.bjzw;
                        }
                        else
                        {
                            // A shared entry read from the string table gains one reference when
                            // it becomes a cell value. A formula's cached value takes only its
                            // bjzw text.
                            shared.bjzx++;
                            cellValue.akts = ValueKind11.String;
                            cellValue.aktt = shared;
                        }
                    }
                    return true;
                }
                return false;
            case ValueKind11.Error:
                if (importErrors || cellValue.akts == ValueKind11.Formula)
                {
                    SetCellValue(cellToken.cafk, cellToken.cafl);
                    return true;
                }
                return false;
            case ValueKind11.Bool:
                if (importBooleans || cellValue.akts == ValueKind11.Formula)
                {
                    SetCellValue(cellToken.cafk, cellToken.cafl);
                    return true;
                }
                return false;
            // Cells with no value kind are kept only as style carriers, or when they hold a
            // formula.
            default:
                return importStyles || cellValue.akts == ValueKind11.Formula;
        }
    }

    /// <summary>
    /// Guarded by bit 65536. Reads each matching child with ReadColumn, threading the highest
    /// column seen so far so later elements know whether their columns already exist.
    /// </summary>
    private void ReadColumns(TokenReader reader)
    {
        if (reader.ajig() || (flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        int lastColumn = -1;
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187886708))
            {
                lastColumn = ReadColumn(reader, lastColumn);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Turns one column-range element into ColumnInfo2 entries. Min and max are one-based; a
    /// missing max copies min. Width and style are resolved once for the whole range. The return
    /// value is the larger of the old highest column and this range's last index.
    /// </summary>
    private int ReadColumn(TokenReader reader, int lastColumn)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return lastColumn;
        }
        int first = -1;
        int last = -1;
        int styleIndex = -1;
        short outlineLevel = -1;
        double width = -1d;
        bool hasWidth = false;
        bool hidden = false;
        bool customWidth = false;
        bool collapsed = false;
        bool bestFit = false;
        while (reader.ajie())
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187711318))
            {
                if (reader.ajio())
                {
                    continue;
                }
                // "3" becomes index 2. A max already read is kept; otherwise max follows min.
                first = reader.ajho(0) - 1;
                if (last != -1)
                {
                    continue;
                }
                last = first;
            }
            else if (name == StringPool.Lookup(-187711328))
            {
                if (reader.ajio())
                {
                    continue;
                }
                last = reader.ajho(0) - 1;
            }
            else if (name == StringPool.Lookup(-187870036))
            {
                width = reader.ajhn(8d);
                // Widths of -1 or below, including an unreadable value, count as no width.
                if (!(width > -1d))
                {
                    continue;
                }
                hasWidth = true;
            }
            else if (name == StringPool.Lookup(-187747897))
            {
                styleIndex = reader.ajho(-1);
            }
            else if (name == StringPool.Lookup(-187748330))
            {
                hidden = reader.ajhr(false);
            }
            else if (name == StringPool.Lookup(-187982716))
            {
                customWidth = reader.ajhr(false);
            }
            else if (name == StringPool.Lookup(-187983213))
            {
                outlineLevel = (short)reader.ajho(0);
            }
            else if (name == StringPool.Lookup(-187982698))
            {
                collapsed = reader.ajhr(false);
            }
            else if (name == StringPool.Lookup(-187982666))
            {
                bestFit = reader.ajhr(false);
            }
        }
        reader.ajid();
        reader.ajhx();
        // Ranges without a valid min or max add nothing and leave the highest column as it was.
        if (last < 0 || first < 0)
        {
            return lastColumn;
        }
        ColumnInfoCollection columns = worksheet.aihl();
        double defaultWidth = columns.GetDefaultWidth();
        double columnWidth = hasWidth ? ToColumnWidth(width) : defaultWidth;
        int style = 15;
        if (styleIndex >= 0)
        {
            int resolved = context.bdix(styleIndex);
            if (resolved != -1)
            {
                style = resolved;
            }
        }
        // Ranges reaching index 16383 or beyond set the default column once and stop. Other ranges
        // set columnStyles and either reuse existing entries, when they start before the previous
        // highest column, or add new ones.
        for (int i = first; i <= last; i++)
        {
            ColumnInfo2 column = null;
            if (last >= 16383)
            {
                column = columns.GetDefaultColumn();
                column.aarf(first);
            }
            else
            {
                columnStyles[i] = style;
                if (first < lastColumn)
                {
                    column = columns[i];
                }
                else
                {
                    column = columns.AddColumn(i);
                }
            }
            column.aarj(!customWidth);
            if (hasWidth)
            {
                column.aara = columnWidth;
            }
            column.aark(style);
            if (outlineLevel != -1)
            {
                column.aarf((byte)outlineLevel);
            }
            column.aark(hidden);
            column.aarg(collapsed);
            column.aari(bestFit);
            if (last >= 16383)
            {
                break;
            }
        }
        if (lastColumn <= last)
        {
            return last;
        }
        return lastColumn;
    }

    /// <summary>
    /// Width in character units becomes pixels rounded to the nearest integer, then worksheet
    /// units. Example: 8.43 × 7 + 0.5 = 59.51, truncated to 59.
    /// </summary>
    private double ToColumnWidth(double width)
    {
        Workbook3 book = context.bdhs.GetWorksheets();
        return UnitConverter.lgj((int)(width * book.bcvb + 0.5), book);
    }

    /// <summary>
    /// Guarded by bit 65536. Clears the sheet's views first, so the views read here replace the old
    /// ones.
    /// </summary>
    private void ReadSheetViews(TokenReader reader)
    {
        if (reader.ajig() || (flags & (RecordFlags)65536) == 0)
        {
            reader.ajhx();
            return;
        }
        sheet.sheetViews.Clear();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-188006893))
            {
                ReadSheetView(reader);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Adds the view to the sheet before reading it. The attributes are applied one by one, the
    /// zoom afterwards, and the pane and column children through spec.WriteTo at the end.
    /// </summary>
    private void ReadSheetView(TokenReader reader)
    {
        string name;
        int zoom = 100;
        HeaderInfo view = new HeaderInfo(sheet);
        sheet.sheetViews.Add(view);
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-188007392))
                {
                    view.ajab(reader.ajhr(true));
                }
                else if (name == StringPool.Lookup(-188006685))
                {
                    view.ajac(reader.ajhr(true));
                }
                else if (name == StringPool.Lookup(-188006661))
                {
                    view.ajaj(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188007205))
                {
                    view.aizy = ColorCodec.aguv(reader.ajil());
                }
                else if (name == StringPool.Lookup(-188006727))
                {
                    zoom = reader.ajho(100);
                }
                else if (name == StringPool.Lookup(-187982970))
                {
                    // The three slots of aizz take separate attributes, each defaulting to 100.
                    view.aizz[0] = reader.ajho(100);
                }
                else if (name == StringPool.Lookup(-187982948))
                {
                    view.aizz[1] = reader.ajho(100);
                }
                else if (name == StringPool.Lookup(-187983235))
                {
                    view.aizz[2] = reader.ajho(100);
                }
                else if (name == StringPool.Lookup(-188007223))
                {
                    int row, column;
                    DateConverter3.bbyy(reader.ajil(), out row, out column);
                    view.aizu = row;
                    view.aizv = column;
                }
                else if (name == StringPool.Lookup(-188007398))
                {
                    view.aizx = reader.ajhr(false);
                }
                else if (name == StringPool.Lookup(-188007252))
                {
                    view.ajag(reader.ajhr(true));
                }
                else if (name == StringPool.Lookup(-187982908))
                {
                    view.ajah(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187982890))
                {
                    view.ajai(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006926))
                {
                    view.aizw = reader.ajho(64);
                }
                else if (name == StringPool.Lookup(-188007337))
                {
                    view.ajaa(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-188006699))
                {
                    view.aizq = reader.ajho(0);
                }
            }
            reader.ajid();
        }
        // The zoom is applied even when the attribute is absent, using 100.
        view.ajaa(zoom);
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        ColumnSpec spec = new ColumnSpec();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187983277))
            {
                spec.header = ReadPane(reader);
            }
            else if (name == StringPool.Lookup(-187975099))
            {
                if (reader.ajif())
                {
                    Column column = new Column();
                    column.aped = reader.ajho(StringPool.Lookup(-187983351), (string)null);
                    column.apef = reader.ajho(StringPool.Lookup(-188005134), (string)null);
                    column.apec = reader.ajho(StringPool.Lookup(-187983277), (string)null);
                    column.apee = reader.ajhn(StringPool.Lookup(-187983336), (string)null, column.apee);
                    spec.columns.Add(column);
                }
                reader.ajhx();
            }
            else
            {
                reader.ajhx();
            }
        }
        spec.WriteTo(view);
    }

    /// <summary>
    /// Returns null for a pane element without attributes. Otherwise it copies the two positions,
    /// the reference and two offsets, the offsets defaulting to 0.
    /// </summary>
    private Header4 ReadPane(TokenReader reader)
    {
        if (!reader.ajif())
        {
            reader.ajhx();
            return null;
        }
        Header4 pane = new Header4();
        while (reader.ajie())
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187983298))
            {
                pane.bhnp = reader.ajil();
            }
            else if (name == StringPool.Lookup(-188007227))
            {
                pane.bhnl = reader.ajil();
            }
            else if (name == StringPool.Lookup(-188007223))
            {
                pane.bhno = reader.ajil();
            }
            else if (name == StringPool.Lookup(-187983324))
            {
                pane.bhnm = reader.ajhn(0d);
            }
            else if (name == StringPool.Lookup(-187983317))
            {
                pane.bhnn = reader.ajhn(0d);
            }
        }
        reader.ajid();
        reader.ajhx();
        return pane;
    }

    /// <summary>
    /// Reads the root element's attributes. Attributes in the skip list are ignored, the id
    /// attribute becomes the sheet id, and every other one is kept in printSettings.afkz as a
    /// name/value pair.
    /// </summary>
    private bool ReadRootAttributes(TokenReader reader)
    {
        reader.ajhn((ParseMode)0);
        reader.ajic();
        string id = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajih();
                if (name == StringPool.Lookup(-187973607)
                    || name == StringPool.Lookup(-188009531)
                    || name == StringPool.Lookup(-187973399)
                    || name == StringPool.Lookup(-187973383)
                    || name == StringPool.Lookup(-187903718)
                    || name == StringPool.Lookup(-188003475)
                    || name == StringPool.Lookup(-188010237)
                    || name == StringPool.Lookup(-187696177)
                    || name == StringPool.Lookup(-187922764)
                    || name == StringPool.Lookup(-188010193)
                    || name == StringPool.Lookup(-187973431))
                {
                    continue;
                }
                if (name == StringPool.Lookup(-188010400))
                {
                    id = reader.ajiq();
                    continue;
                }
                sheet.printSettings.afkz.Add(new NamePair(reader.ajih(), reader.ajiq()));
            }
            reader.ajid();
        }
        // Without an id attribute, the id is built from a pooled prefix, the formatted value of
        // sheet.orp() and a pooled suffix.
        if (id == null)
        {
            id = StringPool.Lookup(-187973413) + StringConverter.FormatIntSpecC(sheet.orp()) + StringPool.Lookup(-187973444);
        }
        sheet.id = id;
        return true;
    }

    /// <summary>
    /// Guarded by bit 2048. Builds one rule group from the element and registers it with
    /// sheet.osm(). It fills the group through ReadRule, and compiles the collected formulas. When
    /// no rule was accepted, the group is removed again.
    /// </summary>
    internal void ReadExtensions(TokenReader reader, bool isExtension)
    {
        if ((flags & (RecordFlags)2048) == 0)
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        RangeGroup group = new RangeGroup(sheet.osm());
        int index = -1;
        ArrayList formulas = new ArrayList();
        bool hasRules = false;
        // isExtension decides where the ranges come from: an attribute here, or a child element in
        // the extension layout.
        group.isInverted = reader.ajhn(StringPool.Lookup(-187982043), string.Empty, false);
        if (!isExtension)
        {
            string ranges = reader.ajho(StringPool.Lookup(-188005134), string.Empty);
            if (!string.IsNullOrEmpty(ranges))
            {
                ParseRangeSet(ranges, (RectangleSet)group.spans);
            }
            index = sheet.osm().btls(group);
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if (reader.ajii() == StringPool.Lookup(-187981908))
                {
                    string[] pair = new string[2];
                    if (ReadRule(reader, group, false, pair))
                    {
                        hasRules = true;
                    }
                    // A formula pair is recorded only when the rule read actually grew the group,
                    // so formulas[i] stays aligned with group[i]. Pairs with no formula are
                    // recorded as null.
                    if (group.EntryCount() > formulas.Count)
                    {
                        formulas.Add(pair[0] != null || pair[1] != null ? pair : null);
                    }
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        else
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if (reader.ajii() == StringPool.Lookup(-187981908))
                {
                    string[] pair = new string[2];
                    if (ReadRule(reader, group, true, pair))
                    {
                        hasRules = true;
                    }
                    if (group.EntryCount() > formulas.Count)
                    {
                        formulas.Add(pair[0] != null || pair[1] != null ? pair : null);
                    }
                }
                else if (reader.ajii() == StringPool.Lookup(-188005134))
                {
                    string ranges = reader.ajia();
                    if (!string.IsNullOrEmpty(ranges))
                    {
                        ParseRangeSet(ranges, (RectangleSet)group.spans);
                    }
                    // In the extension layout the group is registered only once the range child
                    // has been read and the group has entries.
                    if (group.EntryCount() > 0)
                    {
                        index = sheet.osm().btls(group);
                    }
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        if (hasRules)
        {
            if (formulas.Count > 0)
            {
                // Formulas are compiled once all rules are read, from the last entry to the first.
                // The helper is created on demand.
                for (int i = group.EntryCount() - 1; i > -1; i--)
                {
                    if (formulas[i] != null)
                    {
                        string[] pair = (string[])formulas[i];
                        Cell4 rule = group[i];
                        if (context.bdie == null)
                        {
                            context.bdiy();
                            context.bdie.aisw(sheet);
                        }
                        rule.arqj(pair[0], pair[1], context.bdie);
                    }
                }
            }
            group.Touch();
            return;
        }
        // A registered group with no accepted rule is removed again by its index.
        if (index >= 0)
        {
            sheet.osm().RemoveAt(index);
        }
    }

    /// <summary>
    /// Reads nested id children and turns each into a Guid after dropping the text's first and last
    /// characters.
    /// </summary>
    private void ReadRuleIds(TokenReader reader, Cell4 rule)
    {
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-188009716))
            {
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup(-187707662))
                    {
                        string id = reader.ajia();
                        rule.arqj(new Guid(id.Substring(1, id.Length - 2)));
                    }
                    else
                    {
                        reader.ajhx();
                    }
                }
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Reads one rule. It returns false only when the type attribute is not a known keyword.
    /// Otherwise it builds or finds the Cell4, adds it to the group when created here, applies
    /// stop, priority and style, and returns true.
    /// </summary>
    private bool ReadRule(TokenReader reader, RangeGroup group, bool isExtension, string[] formulas)
    {
        Cell4 rule;
        string name;
        CellKind7 kind;
        bool added;
        string type = null;
        ArgumentKind operatorKind = (ArgumentKind)6;
        bool stopIfTrue = false;
        int styleIndex = -1;
        int priority = -1;
        string text = null;
        string timePeriod = null;
        string aboveAverage = null;
        string rank = null;
        string bottom = null;
        string percent = null;
        string equalAverage = null;
        string stdDev = null;
        string id = null;
        string operatorText = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187992193))
                {
                    priority = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-187747941))
                {
                    type = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187992186))
                {
                    styleIndex = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-187983549))
                {
                    operatorText = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187981950))
                {
                    stopIfTrue = true;
                }
                else if (name == StringPool.Lookup(-187815716))
                {
                    text = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187982228))
                {
                    rank = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187981923))
                {
                    timePeriod = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187870743))
                {
                    percent = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187747483))
                {
                    bottom = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187982223))
                {
                    aboveAverage = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187982270))
                {
                    equalAverage = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187982241))
                {
                    stdDev = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187707662))
                {
                    id = reader.ajiq();
                }
            }
            reader.ajid();
        }
        if (ColorCodec.IsKnownKeyword(type))
        {
            kind = ColorCodec.ParseFlagKind(type);
        }
        else
        {
            reader.ajhx();
            return false;
        }
        if (!string.IsNullOrEmpty(operatorText))
        {
            // The operator text is used only for the two pooled rule types. For the others the
            // default operator 6 stays.
            if (type == StringPool.Lookup(-187973483) || type == StringPool.Lookup(-187913196))
            {
                operatorKind = ColorCodec.agsh(operatorText);
            }
        }
        rule = null;
        added = false;
        ColorScaleModel colorScale = null;
        CellFormatData formatData = null;
        CellFormat7 format = null;
        if (reader.ajig())
        {
            reader.ajhx();
        }
        else
        {
            reader.ajhq();
            int formulaIndex = 0;
            while (NodeLookup.ReadToElement(reader))
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187747893) || name == StringPool.Lookup(-187774875))
                {
                    // At most two formula children are kept, each prefixed like the validation
                    // formulas. Any further ones are consumed.
                    if (formulaIndex < 2)
                    {
                        string formula = reader.ajia();
                        if (!string.IsNullOrEmpty(formula) && formula[0] != '=')
                        {
                            formula = StringPool.Lookup(-187751041) + formula;
                        }
                        formulas[formulaIndex++] = formula;
                        continue;
                    }
                    reader.ajhx();
                }
                else if (name == StringPool.Lookup(-187988402))
                {
                    added = true;
                    rule = new Cell4(group);
                    rule.arpu = kind;
                    colorScale = ReadColorScale(reader, rule);
                    rule.arqj(colorScale);
                }
                else if (name == StringPool.Lookup(-187985495))
                {
                    added = true;
                    rule = new Cell4(group);
                    rule.arpu = kind;
                    BorderSet2 borders = ReadBorderSet(reader, rule);
                    if (borders == null)
                    {
                        continue;
                    }
                    rule.arqj(borders);
                }
                else if (name == StringPool.Lookup(-187982176))
                {
                    if (!isExtension)
                    {
                        added = true;
                        rule = new Cell4(group);
                        rule.arpu = kind;
                        formatData = ReadFormatData(reader, rule, isExtension);
                        rule.arqj(formatData);
                        continue;
                    }
                    // In the extension layout a data child updates an existing rule found by its
                    // Guid in any registered group, instead of creating one. Without groups, an id
                    // or a match, the child is consumed.
                    int groupCount = sheet.osm().Count;
                    if (groupCount > 0 && id != null)
                    {
                        Guid guid = new Guid(id.Substring(1, id.Length - 2));
                        for (int i = 0; i < groupCount; i++)
                        {
                            RangeGroup other = sheet.osm()[i];
                            for (int j = 0; j < other.EntryCount(); j++)
                            {
                                Cell4 candidate = other[j];
                                if (candidate.arqn().Equals(guid))
                                {
                                    rule = candidate;
                                    break;
                                }
                            }
                            if (rule != null)
                            {
                                break;
                            }
                        }
                        if (rule != null)
                        {
                            formatData = ReadFormatData(reader, rule, isExtension);
                            rule.arqj(formatData);
                            continue;
                        }
                        reader.ajhx();
                        continue;
                    }
                    reader.ajhx();
                }
                else if (name == StringPool.Lookup(-188005760))
                {
                    hao options = ColorParser2.vxf(sheet.workbook, reader);
                    format = new CellFormat7(sheet.workbook);
                    ApplyChartOptions(format, options);
                }
                else if (name == StringPool.Lookup(-188009671))
                {
                    // Id children are read only in the plain layout and only for rules whose kind
                    // is 65536.
                    if (!isExtension && rule != null && rule.arqz() == (CellKind7)65536)
                    {
                        ReadRuleIds(reader, rule);
                        continue;
                    }
                    reader.ajhx();
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
        // Kinds 1 and 2 get a new rule with the operator. Every kind except 131072, 65536 and
        // 32768 also gets a new rule here, replacing any rule built by a child, with its rank,
        // average, text or time-period details.
        if (kind == (CellKind7)1 || kind == (CellKind7)2)
        {
            added = true;
            rule = new Cell4(group);
            rule.arpu = kind;
            rule.arpt = operatorKind;
        }
        else if (kind != (CellKind7)131072 && kind != (CellKind7)65536 && kind != (CellKind7)32768)
        {
            added = true;
            rule = new Cell4(group);
            rule.arpu = kind;
            if (kind == (CellKind7)4)
            {
                if (rank != null)
                {
                    rule.arrf().npn(ColorCodec.agrv(rank));
                }
                rule.arrf().npo(ColorCodec.agrl(bottom, false));
                rule.arrf().npn(ColorCodec.agrl(percent, false));
            }
            else if (kind == (CellKind7)16384)
            {
                rule.arrh().caba(ColorCodec.agrl(aboveAverage, true));
                rule.arrh().cabb(ColorCodec.agrl(equalAverage, false));
                if (stdDev != null)
                {
                    rule.arrh().caba(ColorCodec.agrv(stdDev));
                }
            }
            if (text != null)
            {
                rule.arql(text);
            }
            if (timePeriod != null)
            {
                rule.arqj(ColorCodec.agtx(timePeriod));
            }
        }
        if (rule != null)
        {
            rule.arqu(stopIfTrue);
            if (priority >= 0)
            {
                rule.arqb = (short)priority;
            }
            if (added)
            {
                group.AppendEntry(rule);
            }
            // A style index within the workbook's style list copies that style into a new format.
            // Only otherwise is the format from the options child used.
            if (styleIndex != -1 && styleIndex < sheet.workbook.bcxd().Count)
            {
                rule.arqk(styleIndex);
                rule.arqj(new CellFormat7(sheet.workbook));
                rule.arqy().bmjm(sheet.workbook.bcxd()[styleIndex], (CopyContext)null);
            }
            else if (format != null)
            {
                rule.arqj(format);
            }
        }
        // The owner's next priority stays one above the highest priority read: priority 5 makes it
        // 6. A missing priority (-1) never raises it.
        if (priority >= group.owner.btlr)
        {
            group.owner.btlr = priority + 1;
        }
        return true;
    }

    /// <summary>
    /// Sets the entry's format from the color attribute and its quality from the index attribute.
    /// Convert.ToInt32 returns 0 for a null string.
    /// </summary>
    private void ReadCollectionEntry(TokenReader reader, CollectionEntry entry)
    {
        string color = reader.ajho(StringPool.Lookup(-187988402), (string)null);
        string index = reader.ajho(StringPool.Lookup(-187988388), (string)null);
        entry.SetFormat(ColorCodec.agtt(color));
        entry.SetQuality(Convert.ToInt32(index));
        reader.ajhx();
    }

    /// <summary>
    /// Builds a rule with its flag, type and value. When the current name matches the pooled name,
    /// types 1, 2, 6 and 7 take no formula children; the others take the text of each matching
    /// child, prefixed. Otherwise a non-empty value attribute is prefixed and used.
    /// </summary>
    private ConditionalRule ReadConditionalRule(TokenReader reader, Cell4 owner)
    {
        ConditionalRule rule = new ConditionalRule(owner);
        string type = null;
        string value = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187982123))
                {
                    rule.aydo(reader.ajhr(true));
                }
                else if (name == StringPool.Lookup(-187747941))
                {
                    type = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187710620))
                {
                    value = reader.ajil();
                }
            }
            reader.ajid();
        }
        rule.aydo(ColorCodec.agtw(type));
        if (reader.ajij() == StringPool.Lookup(-187976034))
        {
            int style = (int)rule.aydu();
            if (style == 1 || style == 2 || style == 6 || style == 7)
            {
                reader.ajhx();
            }
            else
            {
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup(-187774875))
                    {
                        rule.aydo((object)(StringPool.Lookup(-187751041) + reader.ajia()));
                    }
                    else
                    {
                        reader.ajhx();
                    }
                }
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(value))
            {
                rule.aydo((object)(StringPool.Lookup(-187751041) + value));
            }
            reader.ajhx();
        }
        return rule;
    }

    /// <summary>
    /// Reads the palette and two flags, then adds a ConditionalRule to the gradient for each
    /// matching child. Item children fill the scale's own entries in order, starting at index 0.
    /// </summary>
    private ColorScaleModel ReadColorScale(TokenReader reader, Cell4 owner)
    {
        ColorScaleModel scale = new ColorScaleModel(owner);
        string name;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187988402))
                {
                    scale.SetPaletteRaw(ColorCodec.agtt(reader.ajil()));
                }
                else if (name == StringPool.Lookup(-187982334))
                {
                    scale.SetAutoScale(reader.ajhr(false));
                }
                else if (name == StringPool.Lookup(-187982318))
                {
                    scale.ShowValues = reader.ajhr(false);
                }
            }
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return scale;
        }
        int itemIndex = 0;
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187982093))
            {
                ConditionalRule rule = ReadConditionalRule(reader, owner);
                scale.GetGradient().AddEntry(rule);
            }
            else if (name == StringPool.Lookup(-187973480))
            {
                CollectionEntry entry = scale.GetItems()[itemIndex];
                ReadCollectionEntry(reader, entry);
                itemIndex++;
            }
            else
            {
                reader.ajhx();
            }
        }
        return scale;
    }

    /// <summary>
    /// Collects rules and colors from the children. Two rules fill the first and last slots with
    /// two colors. Three rules fill three slots, and the third color is used only when present. Any
    /// other count returns null, and ReadRule then attaches no border set.
    /// </summary>
    private BorderSet2 ReadBorderSet(TokenReader reader, Cell4 owner)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return null;
        }
        BorderSet2 set = new BorderSet2(owner);
        RuleCollection rules = new RuleCollection(owner);
        ArrayList colors = new ArrayList(3);
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii();
            if (name == StringPool.Lookup(-187982093))
            {
                ConditionalRule rule = ReadConditionalRule(reader, owner);
                rules.AddEntry(rule);
            }
            else if (name == StringPool.Lookup(-187747500))
            {
                CellColor color = ColorParser2.vyh(reader);
                colors.Add(color);
            }
            else
            {
                reader.ajhx();
            }
        }
        if (rules.Count == 2)
        {
            set.auvm = rules[0];
            set.auvo = rules[1];
            set.auvs((CellColor)colors[0]);
            set.auvt((CellColor)colors[1]);
        }
        else if (rules.Count == 3)
        {
            set.auvm = rules[0];
            set.auvn = rules[1];
            set.auvo = rules[2];
            set.auvs((CellColor)colors[0]);
            set.auvv((CellColor)colors[1]);
            if (colors.Count > 2)
            {
                set.auvt((CellColor)colors[2]);
            }
        }
        else
        {
            set = null;
        }
        return set;
    }

    /// <summary>
    /// A plain element gets a new data object. An extension element updates the owner's existing
    /// one, and only the extension layout applies the direction, gradient, negative and axis
    /// attributes.
    /// </summary>
    private CellFormatData ReadFormatData(TokenReader reader, Cell4 owner, bool isExtension)
    {
        CellFormatData data = null;
        if (!isExtension)
        {
            data = new CellFormatData(owner);
        }
        else
        {
            data = owner.arrd();
        }
        string name;
        string gradient = null;
        string negative = null;
        string direction = null;
        string negativeBorder = null;
        string negativeFill = null;
        string axisPosition = null;
        int minLength = -1;
        int maxLength = -1;
        bool showValue = true;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                name = reader.ajii();
                if (name == StringPool.Lookup(-187982208))
                {
                    minLength = reader.ajho(-1);
                }
                else if (name == StringPool.Lookup(-187982192))
                {
                    maxLength = reader.ajho(-1);
                }
                else if (name == StringPool.Lookup(-187982334))
                {
                    showValue = reader.ajhr(true);
                }
                else if (name == StringPool.Lookup(-187949513))
                {
                    direction = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187924594))
                {
                    gradient = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187867603))
                {
                    negative = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187985579))
                {
                    negativeBorder = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187985568))
                {
                    negativeFill = reader.ajil();
                }
                else if (name == StringPool.Lookup(-187985616))
                {
                    axisPosition = reader.ajil();
                }
            }
            reader.ajid();
        }
        if (isExtension)
        {
            if (gradient != null)
            {
                data.bfwy((Justification2)(ColorCodec.aguu(gradient) ? 1 : 0));
            }
            if (negative != null)
            {
                data.bfxd().ancb((Direction)(ColorCodec.aguu(negative) ? 1 : 0));
            }
            if (direction != null)
            {
                data.bfwy(ColorCodec.agtu(direction));
            }
            // The axis position is always set in the extension layout, falling back to value 0
            // when the attribute is absent. The negative border likewise falls back to 0.
            data.bfwy(axisPosition == null ? (imx)0 : ColorCodec.agtv(axisPosition));
            if (negativeBorder == null)
            {
                data.bfxe().awit((cev)0);
            }
            else
            {
                data.bfxe().awit((cev)(ColorCodec.aguu(negativeBorder) ? 1 : 0));
            }
            if (negativeFill != null)
            {
                data.bfxe().awiq((cev)(ColorCodec.aguu(negativeFill) ? 1 : 0));
            }
        }
        if (minLength != -1)
        {
            data.bfwy(minLength);
        }
        if (maxLength != -1)
        {
            data.bfxh(maxLength);
        }
        if (!isExtension)
        {
            data.bfwy(showValue);
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return data;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            name = reader.ajii();
            if (name == StringPool.Lookup(-187982093))
            {
                ConditionalRule rule = ReadConditionalRule(reader, owner);
                // The first rule goes to bfwm and the next to bfwn. A rule whose style is 7 clears
                // bfwm first, so it always takes the first slot.
                if (rule.aydu() == (BorderStyle6)7)
                {
                    data.bfwm = null;
                }
                if (data.bfwm == null)
                {
                    data.bfwm = rule;
                    continue;
                }
                data.bfwn = rule;
            }
            else if (name == StringPool.Lookup(-187747500))
            {
                data.bfxh(ColorParser2.vyh(reader));
            }
            else if (name == StringPool.Lookup(-187972753))
            {
                data.bfxe().awiq(ColorParser2.vyh(reader));
            }
            else if (name == StringPool.Lookup(-187972799))
            {
                data.bfxe().awit(ColorParser2.vyh(reader));
            }
            else if (name == StringPool.Lookup(-187972775))
            {
                data.bfwy(ColorParser2.vyh(reader));
            }
            else if (name == StringPool.Lookup(-187972823))
            {
                data.bfxd().ancb(ColorParser2.vyh(reader));
            }
            else
            {
                reader.ajhx();
            }
        }
        return data;
    }

    /// <summary>
    /// Starts the format with bmjm(0), then lets each non-null part of the options apply itself to
    /// it. Of the two fill variants, only the first present one is applied.
    /// </summary>
    internal static void ApplyChartOptions(CellFormat7 format, hao options)
    {
        format.bmjm((byte)0);
        if (options.bise != null)
        {
            if (options.bise.arnw != null)
            {
                GradientFill.ApplyTo(options.bise.arnw, format);
            }
            else if (options.bise.arnv != null)
            {
                options.bise.arnv.sxl(format);
            }
        }
        if (options.bisd != null)
        {
            options.bisd.wxn(format);
        }
        if (options.bisf != null)
        {
            options.bisf.bxsv(format);
        }
        if (options.bisg != null)
        {
            CellResult result = options.bisg;
            // The part from bisg is applied only when it has a non-negative index or a non-empty
            // string.
            if (result.xzv() >= 0 || !string.IsNullOrEmpty(result.xzu()))
            {
                format.bmjl(result.xzv(), result.xzu());
            }
        }
        if (options.bish != null)
        {
            options.bish.aazz(format, true);
        }
        if (options.bisi != null)
        {
            options.bisi.axys(format);
        }
    }
}
