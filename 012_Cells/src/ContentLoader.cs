/*
 * Reads a package's drawing stream into the document and workbook, walking a token reader through
 * nested elements and passing each recognized element to a reader method or helper object.
 * LoadFile buffers small entries in memory and detects the encoding. It then rewinds or reopens
 * the stream for each pass. A first pass, run in full mode only, sends drawingproperty elements to
 * a Painter. A main pass dispatches drawingproperty, drawingorgroup and oleobjectshared. The
 * objectsOnly flag splits the work: some elements, such as oleembedobjects, ole2object and export
 * contexts, are read only with it, and others only without it. All reading methods share the
 * reader field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal sealed class ContentLoader
{
    /// <summary>
    /// Used only to reach the settings object that records FormulaException errors raised while
    /// loading.
    /// </summary>
    [TrackedAttribute()]
    private Workbook workbook;

    /// <summary>
    /// Receives everything read: name entries, formula parsers, fixup fields, export contexts and
    /// drawing output.
    /// </summary>
    [TrackedAttribute()]
    private Document2 document;

    /// <summary>
    /// Current token reader shared by every private reading method; LoadFile opens a new one per
    /// pass, and ParseSection and ParseSections replace it with their argument.
    /// </summary>
    private TokenReader reader;
    /// <summary>
    /// When true, only object data is loaded; most element handlers check it to choose between
    /// reading an element and skipping it whole.
    /// </summary>
    bool objectsOnly;
    /// <summary>
    /// Created on demand by ReadElement in full mode and set back to null after each completed
    /// pass, so a later pass builds its own.
    /// </summary>
    StyleParser styleParser;
    /// <summary>
    /// Created on demand in objectsOnly mode and reused for every export context; RenderExport
    /// depends on it through its caks member.
    /// </summary>
    SheetReader sheetReader;
    /// <summary>
    /// Position in document.alxr of the next export context to fill; reset to 0 by ParseSections
    /// and advanced by each oleobjectar read in objectsOnly mode, so elements pair with contexts in
    /// document order.
    /// </summary>
    int exportIndex;

    /// <summary>
    /// Only stores the inputs; no reader exists until LoadFile opens one.
    /// </summary>
    internal ContentLoader(Workbook workbook, Document2 document, bool objectsOnly)
    {
        this.workbook = workbook;
        this.document = document;
        this.objectsOnly = objectsOnly;
    }

    /// <summary>
    /// First-pass walk: when ajig is true the content is skipped with ajhx; otherwise, after ajhq,
    /// it moves to the first element and returns if there is none, then loops over the following
    /// elements. Each drawingproperty element goes to Painter.babo, and every other element is
    /// skipped.
    /// </summary>
    internal void ProcessTokens()
    {
        if (this.reader.ajig())
        {
            this.reader.ajhx();
        }
        else
        {
            this.reader.ajhq();
            if (!NodeLookup.ReadToElement(this.reader))
            {
                return;
            }
            this.reader.ajhq();
            while (NodeLookup.ReadToElement(this.reader))
            {
                // The name is lowercased before comparing, so any casing of drawingproperty
                // matches.
                if (this.reader.ajii().ToLower() == "drawingproperty")
                {
                    if (this.objectsOnly)
                    {
                        this.reader.ajhx();
                    }
                    else
                    {
                        Painter painter = new Painter(this.document, false, this.document.alxi);
                        painter.babo(this.reader);
                    }
                }
                else
                {
                    this.reader.ajhx();
                }
            }
            // Drops any style parser so the main pass creates its own on demand.
            this.styleParser = null;
        }
    }

    /// <summary>
    /// Prepares the stream for another full read. A buffered MemoryStream is rewound and returned.
    /// An unbuffered package stream is closed and replaced by a new one from package.bypn rather
    /// than rewound.
    /// </summary>
    private Stream ResetStream(Package package, PackageEntry entry, Stream stream, bool buffered)
    {
        if (buffered)
        {
            stream.Position = 0;
            return stream;
        }

        stream.Close();
        return package.bypn(entry);
    }

    internal void LoadFile(Package package)
    {
        PackageEntry entry = package.bypw("drawingstream");
        Stream source = package.bypn(entry);
        Stream stream = source;
        bool buffered = false;
        // Entries whose abul value is under 8,000,000 are copied into memory so later passes can
        // rewind instead of reopening; larger ones are read straight from the package stream.
        if (entry.abul() < 8000000L)
        {
            buffered = true;
            stream = new MemoryStream();
            try
            {
                StreamHelper.CopyStreamTo(source, stream);
            }
            catch (FormulaException error)
            {
                this.workbook.GetSettings().bspu().xfy(ErrorRecord.auvh(error));
            }
            finally
            {
                source.Close();
            }
            // Rewinds the copy so DetectEncoding starts at the first byte.
            stream.Seek(0L, SeekOrigin.Begin);
        }

        Encoding encoding = StreamFactory.DetectEncoding(stream);
        // Encoding detection reads from the stream, so the stream is reset before each pass.
        stream = this.ResetStream(package, entry, stream, buffered);
        // The first pass runs only in full mode; any exception it raises is caught and discarded
        // so the main pass still runs.
        if (!this.objectsOnly)
        {
            try
            {
                this.reader = StreamFactory.OpenReader(stream, encoding);
                this.ProcessTokens();
            }
            catch (Exception)
            {
            }
        }

        // Main pass over the same content with a new reader.
        stream = this.ResetStream(package, entry, stream, buffered);
        this.reader = StreamFactory.OpenReader(stream, encoding);
        try
        {
            if (this.reader.ajig())
            {
                this.reader.ajhx();
                return;
            }
            this.reader.ajhq();
            if (!NodeLookup.ReadToElement(this.reader))
            {
                return;
            }
            this.reader.ajhq();
            while (NodeLookup.ReadToElement(this.reader))
            {
                // Lowercased once here, so all three element names below match in any casing.
                String text = this.reader.ajii().ToLower();
                if (text == "drawingproperty")
                {
                    if (this.objectsOnly)
                    {
                        this.reader.ajhx();
                    }
                    else
                    {
                        // In the main pass, drawingproperty goes to ParseSection, while the first
                        // pass gave the same elements to Painter.babo.
                        this.ParseSection(this.reader);
                    }
                }
                else if (text == "drawingorgroup")
                {
                    if (this.objectsOnly)
                    {
                        this.reader.ajhx();
                    }
                    else
                    {
                        Painter painter = new Painter(this.document, false, this.document.alxi);
                        painter.babp(this.reader);
                    }
                }
                else if (text == "oleobjectshared")
                {
                    // Handled in both modes; ParseSections and its helpers check objectsOnly
                    // themselves.
                    this.ParseSections(this.reader);
                }
                else
                {
                    this.reader.ajhx();
                }
            }
            this.styleParser = null;
        }
        catch (FormulaException error)
        {
            this.workbook.GetSettings().bspu().xfy(ErrorRecord.auvh(error));
        }
        finally
        {
            // Closes the reader on every path, including the early returns and the catch.
            this.reader.ajhn();
        }
    }

    /// <summary>
    /// Reads a drawingproperty element. Each child named exactly sheetdrawingst (case-sensitive,
    /// unlike the parent dispatch) goes to ReadDrawingState, and others are skipped. Rebinding the
    /// reader field lets ReadDrawingState read from the same reader.
    /// </summary>
    [ToggleAttribute(true)]
    internal void ParseSection(TokenReader tokenReader)
    {
        this.reader = tokenReader;
        if (tokenReader.ajig())
        {
            tokenReader.ajhx();
            return;
        }
        tokenReader.ajhq();
        while (NodeLookup.ReadToElement(tokenReader))
        {
            String text = tokenReader.ajii();
            if (text == "sheetdrawingst")
            {
                this.ReadDrawingState();
            }
            else
            {
                tokenReader.ajhx();
            }
        }
    }

    /// <summary>
    /// Takes the bordercolor attribute as key and infoname as value, stores the pair in
    /// document.alxu, then skips the element's content.
    /// </summary>
    [ToggleAttribute(true)]
    private void ReadDrawingState()
    {
        String key = null;
        String value = null;
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                String attribute = this.reader.ajii();
                if (attribute == "bordercolor")
                {
                    key = this.reader.ajiq();
                }
                else if (attribute == "infoname")
                {
                    value = this.reader.ajiq();
                }
            }
            this.reader.ajid();
        }
        // Without a bordercolor attribute nothing is stored; a missing infoname still stores the
        // key with a null value.
        if (key != null)
        {
            if (value != null && value.Length >= 2)
            {
                // Strips one pair of matching outer quotes: 'Sheet 1' becomes Sheet 1 and a
                // two-quote value becomes empty, while mismatched quotes or a one-character value
                // stay as they are.
                if ((value[0] == '\'' && value[value.Length - 1] == '\'') || (value[0] == '"' && value[value.Length - 1] == '"'))
                {
                    value = value.Substring(1, value.Length - 2);
                }
            }
            // Adds only when the lookup gives null, so the first value for a key wins over later
            // duplicates.
            if (this.document.alxu[key] == null)
            {
                this.document.alxu.Add(key, value);
            }
        }
        this.reader.ajhx();
    }

    /// <summary>
    /// Reads an oleobjectshared element: oleobject children go to ReadObject, oleobjectar children
    /// to ReadElement, and others are skipped. exportIndex is reset first so contexts are matched
    /// from the start of alxr.
    /// </summary>
    internal void ParseSections(TokenReader tokenReader)
    {
        this.exportIndex = 0;
        this.reader = tokenReader;
        if (tokenReader.ajig())
        {
            tokenReader.ajhx();
            return;
        }
        tokenReader.ajhq();
        while (NodeLookup.ReadToElement(tokenReader))
        {
            String text = tokenReader.ajii().ToLower();
            if (text == "oleobject")
            {
                this.ReadObject();
            }
            else if (text == "oleobjectar")
            {
                this.ReadElement();
            }
            else
            {
                tokenReader.ajhx();
            }
        }
        // With no worksheets, bcws is called and export rendering is skipped.
        if (this.document.alxf.GetWorksheets().Count == 0)
        {
            this.document.alxf.GetWorksheets().bcws();
            return;
        }
        // Rendering runs only after all children are read, so each context filled by ReadElement
        // is complete before it is rendered.
        if (this.objectsOnly)
        {
            foreach (ExportContext2 context in this.document.alxr)
            {
                this.RenderExport(context);
            }
        }
    }

    /// <summary>
    /// Reads one oleobject element. Its attributes set values on the worksheets' bcxf object, and
    /// its children are dispatched by mode. In full mode, the presentation entries gathered in
    /// document.alyg are then registered as names.
    /// </summary>
    private void ReadObject()
    {
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                String attribute = this.reader.ajii();
                if (attribute == "objectlinkhidden")
                {
                    // Only ever sets aeqa to true; a false attribute leaves it unchanged.
                    if (this.reader.ajhr(false))
                    {
                        this.document.alxf.GetWorksheets().bcxf().aeqa = true;
                    }
                }
                else if (attribute == "objectlinkname")
                {
                    this.document.alxf.GetWorksheets().bcxf().aeqh().bnli = this.reader.ajim();
                }
            }
            this.reader.ajid();
        }
        if (this.reader.ajig())
        {
            // An oleobject with no content is skipped without touching alxg or registering any
            // entries.
            this.reader.ajhx();
        }
        else
        {
            this.document.alxg[this.document.alxt] = 15;
            this.reader.ajhq();
            while (NodeLookup.ReadToElement(this.reader))
            {
                String text = this.reader.ajii().ToLower();
                if (text == "oleobjectar")
                {
                    this.ReadElement();
                }
                else if (text == "ole1object")
                {
                    // In full mode presentation entries are appended to alyg with sheet index 0.
                    if (!this.objectsOnly)
                    {
                        ParseEntries(this.reader, this.document.alyg, 0);
                    }
                    else
                    {
                        this.reader.ajhx();
                    }
                }
                else if (text == "oleembedobjects")
                {
                    // oleembedobjects and ole2object are read only with objectsOnly, and oleblocks
                    // only without it; in the other mode each is skipped whole.
                    if (this.objectsOnly)
                    {
                        this.ReadEmbeddedObjects();
                    }
                    else
                    {
                        this.reader.ajhx();
                    }
                }
                else if (text == "oleblocks")
                {
                    if (this.objectsOnly)
                    {
                        this.reader.ajhx();
                    }
                    else
                    {
                        this.ReadFixupBlocks();
                    }
                }
                else if (text == "ole2object")
                {
                    if (this.objectsOnly)
                    {
                        this.ReadOle2Object();
                    }
                    else
                    {
                        this.reader.ajhx();
                    }
                }
                else
                {
                    this.reader.ajhx();
                }
            }
            // Before any entry is compiled, BeginPrefix and ResetCache are called on each formula
            // parser that exists.
            if (!this.objectsOnly)
            {
                if (this.document.alxy != null)
                {
                    this.document.alxy.BeginPrefix();
                    this.document.alxy.ResetCache();
                }
                if (this.document.alxz != null)
                {
                    this.document.alxz.BeginPrefix();
                    this.document.alxz.ResetCache();
                }
                // Every entry in alyg is registered, including ones kept from earlier oleobject
                // elements; RegisterObject skips names that already exist, so a repeated entry
                // adds one name.
                foreach (csy entry in this.document.alyg)
                {
                    this.RegisterObject(entry);
                }
            }
        }
    }

    /// <summary>
    /// Hands the reader to a bcz created for this document.
    /// </summary>
    private void ReadOle2Object()
    {
        bcz objectReader = new bcz(this.document);
        objectReader.ydf(this.reader);
    }

    /// <summary>
    /// Reads an oleobjectar element. In objectsOnly mode it fills the next export context with
    /// sheetReader, and an element whose id is already a key in document.alyf is skipped without
    /// using a context. In full mode the element goes to the shared StyleParser.
    /// </summary>
    private void ReadElement()
    {
        if (this.objectsOnly)
        {
            if (this.sheetReader == null)
            {
                this.sheetReader = new SheetReader(this.document);
            }
            String text = this.reader.ajho("id", null);
            if (!String.IsNullOrEmpty(text))
            {
                if (this.document.alyf[text] != null)
                {
                    this.reader.ajhx();
                    return;
                }
            }
            // exportIndex advances before Load runs, so the next element gets the next context
            // even if this load throws.
            ExportContext2 context = (ExportContext2)this.document.alxr[this.exportIndex++];
            this.sheetReader.Load(this.reader, context);
            return;
        }
        if (this.styleParser == null)
        {
            this.styleParser = new StyleParser(this.document);
        }
        this.styleParser.Parse(this.reader);
    }

    /// <summary>
    /// Walks the oleembedobjects children and reads each oleembedobjectar (name compared
    /// lowercased) with ReadEmbeddedObject.
    /// </summary>
    private void ReadEmbeddedObjects()
    {
        if (this.reader.ajig())
        {
            this.reader.ajhx();
            return;
        }
        this.reader.ajhq();
        while (NodeLookup.ReadToElement(this.reader))
        {
            if (this.reader.ajii().ToLower() == "oleembedobjectar")
            {
                this.ReadEmbeddedObject();
            }
            else
            {
                this.reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Reads one embedded object and parses its bounds into cell ranges, using only the first. Ids
    /// without link mark the range through bnjm. Link ids flagged by bordericondisplayed2 may build
    /// a linked table from a PropertyRecord and ListLink. Whenever no table is built, the object is
    /// registered through RegisterObject.
    /// </summary>
    private void ReadEmbeddedObject()
    {
        CellRange4 range;
        ListLink link;
        Table table = null;
        String text = null;
        String text3 = null;
        bool flag = false;
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                String text4 = this.reader.ajii();
                if (text4 == "id")
                {
                    text = this.reader.ajiq();
                }
                else if (text4 == "bounds")
                {
                    text3 = this.reader.ajil();
                }
                else if (text4 == "bordericondisplayed")
                {
                    // The result of ajhr is not kept here; only bordericondisplayed2 sets the
                    // flag.
                    this.reader.ajhr(true);
                }
                else if (text4 == "bordericondisplayed2")
                {
                    this.reader.ajhr(true);
                    flag = true;
                }
            }
            this.reader.ajid();
        }
        CellRange4[] array = FormatConverter.ReadSpreadsheetRecords(text3, this.document, null, null);
        // When the bounds yield no ranges the element is skipped and nothing is registered.
        if (array == null)
        {
            this.reader.ajhx();
            return;
        }
        range = array[0];
        Hashtable hashtable;
        // Ids lacking the substring link (case-sensitive) only mark the range. Corners are
        // inclusive: first column 2 and width 3 give last column 4.
        if (text == null || text.IndexOf("link") == -1)
        {
            range.army().oqn().bnjm(range.FirstColumn(), range.FirstRow(), range.FirstColumn() + range.Width() - 1, range.FirstRow() + range.Height() - 1, false);
        }
        else if (flag)
        {
            CellRange6 area = range.Area();
            Row row = range.arlu.aify()[area.bhlw];
            hashtable = new Hashtable();
            bool unique = true;
            // Header check on the row at bhlw. For every column from bhly to bhlz there must be a
            // cell with non-empty display text, and the texts must differ ignoring case; for
            // example, Name and NAME stop the table.
            for (int i = area.bhly; i <= area.bhlz; i++)
            {
                CellEditor cell = row.RequireCell(i);
                if (cell == null)
                {
                    unique = false;
                    break;
                }
                String caption = cell.GetDisplayText();
                if (String.IsNullOrEmpty(caption))
                {
                    unique = false;
                    break;
                }
                caption = caption.ToLowerInvariant();
                if (hashtable[caption] != null)
                {
                    unique = false;
                    break;
                }
                hashtable.Add(caption, caption);
            }
            if (unique)
            {
                ShapeCollection tables = range.army().oqe();
                // AddItem returns the new table's index, which is used to set its raw name to the
                // id and keep a reference.
                int num = tables.AddItem(range.FirstColumn(), range.FirstRow(), range.FirstColumn() + range.Width() - 1, range.FirstRow() + range.Height() - 1, true);
                tables[num].SetRawName(text);
                table = tables[num];
            }
        }
        // Without child content, or without a table, the objectpr children are not read. A missing
        // table instead registers a csy built from the id and bounds.
        if (this.reader.ajig() || table == null)
        {
            if (table == null)
            {
                csy entry = new csy(0, text, text3, null);
                this.RegisterObject(entry);
            }
            this.reader.ajhx();
            return;
        }
        bool found = false;
        this.reader.ajhq();
        while (NodeLookup.ReadToElement(this.reader))
        {
            // Each objectpr child creates a new PropertyRecord and ListLink for the table; with
            // several, the table's Target ends as the last link.
            if (this.reader.ajii() == "objectpr")
            {
                found = true;
                String format = this.reader.ajho("cf", null);
                String identifier = this.reader.ajho("identifier", null);
                // cf and identifier are taken from the attributes before the element is skipped.
                this.reader.ajhx();
                bool msg = false;
                PropertyRecord record = (PropertyRecord)this.document.alxf.GetDrawings().alsn(0, 5, this.document.alxf, null, out msg);
                record.atfz(format);
                record.atgb(identifier);
                record.atfz(ElementKind5.Linked);
                record.aiki = 3;
                record.aikw(true);
                record.aiks(true);
                link = new ListLink(table);
                array[0].army().opk().accz(link);
                link.awgj = record.aikf;
                link.awgi = record.ailg();
                link.awgh = 0;
                link.awhs(false);
                link.awhw(false);
                link.awht(false);
                link.awhx(false);
                link.awhu(false);
                link.awhz(false);
                // One more than the column count, for example 4 for a three-column table.
                link.awgo = table.GetColumns().Count + 1;
                table.btay = CellKind5.Linked;
                table.Target = link;
                // Columns are numbered from 1: each gets marker and group name i + 1 and a
                // matching ChartEntry carrying its value, added to the link.
                for (int i = 0; i < table.GetColumns().Count; i++)
                {
                    Cell column = table.GetColumns()[i];
                    column.SetMarker(i + 1);
                    column.SetGroupName((i + 1).ToString() ?? "");
                    ChartEntry chartEntry = new ChartEntry();
                    chartEntry.bpdv = i + 1;
                    chartEntry.bpdw = column.GetValue();
                    chartEntry.bpdx = i + 1;
                    link.awhn().bzqf(chartEntry);
                }
                // Looks up record.aikf in bcvx and applies the first range's area to the returned
                // entry with bjdq.
                int index = array[0].army().workbook.bcvx().btys(0, record.aikf);
                array[0].army().workbook.bcvx()[index].bjdq(array[0].army().orp(), array[0].Area());
            }
            else
            {
                this.reader.ajhx();
            }
        }
        if (!found && table == null)
        {
            csy entry = new csy(0, text, text3, null);
            this.RegisterObject(entry);
        }
    }

    /// <summary>
    /// Renders a context only when its avpi collection has items, through the sheetReader that
    /// ReadElement created.
    /// </summary>
    private void RenderExport(ExportContext2 context)
    {
        if (context.avpi.Count > 0)
        {
            this.sheetReader.caks.RenderElements(context);
        }
    }

    /// <summary>
    /// Walks oleblocks children, reading each child named exactly olefixupfield and skipping the
    /// rest.
    /// </summary>
    private void ReadFixupBlocks()
    {
        if (this.reader.ajig())
        {
            this.reader.ajhx();
            return;
        }
        this.reader.ajhq();
        while (NodeLookup.ReadToElement(this.reader))
        {
            if (this.reader.ajii() == "olefixupfield")
            {
                this.ReadFixupField();
            }
            else
            {
                this.reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Builds a gny from the olefixupfield attributes and its lsdata and lpdata children, then
    /// stores it in document.alyd under its id.
    /// </summary>
    private void ReadFixupField()
    {
        gny field = new gny();
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                String text = this.reader.ajii();
                if (text == "id")
                {
                    field.bgpr = this.reader.ajiq();
                }
                else if (text == "rowhidden")
                {
                    field.bgps = this.reader.ajiq();
                }
                else if (text == "modifiedbyuser")
                {
                    field.bgpu = this.reader.ajhr(false);
                }
                else if (text == "fieldchanged")
                {
                    field.bgpt = this.reader.ajil();
                }
                else if (text == "storedby")
                {
                    field.bgqc = this.reader.ajiq();
                }
            }
            this.reader.ajid();
        }
        if (this.reader.ajig())
        {
            this.reader.ajhx();
        }
        else
        {
            this.reader.ajhq();
            while (NodeLookup.ReadToElement(this.reader))
            {
                String text = this.reader.ajii();
                if (text == "lsdata")
                {
                    // lsdata fills the string-data members and lpdata the other members of the
                    // same field.
                    this.ReadFixupData(field, true);
                }
                else if (text == "lpdata")
                {
                    this.ReadFixupData(field, false);
                }
                else
                {
                    this.reader.ajhx();
                }
            }
        }
        // A field without an id is dropped.
        if (field.bgpr != null)
        {
            String key = field.bgpr;
            // When bgqe matches an existing field, that instance is stored under this id instead,
            // so matching fields share one object; a repeated id replaces the earlier entry.
            foreach (gny current in this.document.alyd.Values)
            {
                if (field.bgqe(current))
                {
                    field = current;
                    break;
                }
            }
            this.document.alyd[key] = field;
        }
    }

    /// <summary>
    /// Reads comptype, typespec and dynamictypesupport attributes and olefixuprecord children into
    /// the field. isStringData selects bgpv, bgpx and bgpw, or else bgpy, bgqa and bgpz. comptype
    /// goes to bgqb in both cases.
    /// </summary>
    private void ReadFixupData(gny field, bool isStringData)
    {
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                String text = this.reader.ajii();
                if (text == "comptype")
                {
                    field.bgqb = this.reader.ajiq();
                }
                else if (text == "typespec")
                {
                    if (isStringData)
                    {
                        field.bgpv = this.reader.ajiq();
                    }
                    else
                    {
                        field.bgpy = this.reader.ajiq();
                    }
                }
                else if (text == "dynamictypesupport")
                {
                    if (isStringData)
                    {
                        field.bgpx = this.reader.ajhr(false);
                    }
                    else
                    {
                        field.bgqa = this.reader.ajhr(false);
                    }
                }
            }
            this.reader.ajid();
        }
        if (this.reader.ajig())
        {
            this.reader.ajhx();
            return;
        }
        this.reader.ajhq();
        while (NodeLookup.ReadToElement(this.reader))
        {
            if (this.reader.ajii() == "olefixuprecord")
            {
                // Each record's text comes from ReadText; with several records the last one is
                // kept.
                String record = this.ReadText();
                if (isStringData)
                {
                    field.bgpw = record;
                }
                else
                {
                    field.bgpz = record;
                }
            }
            else
            {
                this.reader.ajhx();
            }
        }
    }

    /// <summary>
    /// Formatting is dropped: only the Name of each run from ParseInlines is kept, concatenated in
    /// order.
    /// </summary>
    internal String ReadText()
    {
        List<TextRun4> list = new List<TextRun4>();
        this.ParseInlines(list, 0);
        StringBuilder stringBuilder = new StringBuilder();
        foreach (TextRun4 current in list)
        {
            stringBuilder.Append(current.Name);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Reads mixed content up to the end element. Text nodes become runs with no font, and
    /// fixuptextmarkup children are read by ParseStyledInlines with no inherited font.
    /// fixuptextparagraph children add a newline or indentation run, and other elements are
    /// skipped. Adjacent runs with the same font merge through AppendRun.
    /// </summary>
    internal void ParseInlines(List<TextRun4> list, int level)
    {
        // At a nonzero level the list is made non-empty first; ReadText always passes 0.
        if (level != 0)
        {
            if (list.Count != 0)
            {
                list[list.Count - 1].Name += "";
            }
            else
            {
                TextRun4 item = new TextRun4();
                item.Name = "";
                list.Add(item);
            }
        }
        if (this.reader.ajig())
        {
            this.reader.ajhx();
            return;
        }
        this.reader.ajhq();
        while (this.reader.ajik() != NodeKind2.EndElement)
        {
            this.reader.ajic();
            if (this.reader.ajik() != NodeKind2.Element)
            {
                if (this.reader.ajik() == NodeKind2.Text)
                {
                    TextRun4 run = new TextRun4();
                    run.Name = this.reader.ajiq();
                    AppendRun(list, run);
                }
                this.reader.ajhx();
            }
            else
            {
                String text = this.reader.ajii().ToLower();
                if (text == "fixuptextmarkup")
                {
                    this.ParseStyledInlines(list, null);
                }
                else if (text == "fixuptextparagraph")
                {
                    TextRun4 paragraph = new TextRun4();
                    int num = this.reader.ajhn("indentlevel", null, -1);
                    paragraph.Name = "\n";
                    // indentlevel 3 replaces the newline with three spaces; a value outside 1 to
                    // 4095, such as -1, keeps the newline.
                    if (num > 0 && num < 4096)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        for (int i = 0; i < num; i++)
                        {
                            stringBuilder.Append(' ');
                        }
                        paragraph.Name = stringBuilder.ToString();
                    }
                    AppendRun(list, paragraph);
                    this.reader.ajhx();
                }
                else
                {
                    this.reader.ajhx();
                }
            }
        }
        this.reader.ajhy();
    }

    /// <summary>
    /// Reads a fixuptextmarkup element whose formattingindex attribute picks a FontSpec from
    /// document.alxk. Its text and paragraph runs carry that font, or the passed-in font when the
    /// lookup gives none. Nested markup recurses with this element's own looked-up font as its
    /// fallback.
    /// </summary>
    internal void ParseStyledInlines(List<TextRun4> list, FontSpec font)
    {
        TextRun4 style = new TextRun4();
        if (this.reader.ajif())
        {
            while (this.reader.ajie())
            {
                if (this.reader.ajii() == "formattingindex")
                {
                    style.Target = (FontSpec)this.document.alxk[this.reader.ajiq()];
                }
            }
            this.reader.ajid();
        }
        if (this.reader.ajig())
        {
            this.reader.ajhx();
            return;
        }
        this.reader.ajhq();
        while (this.reader.ajik() != NodeKind2.EndElement)
        {
            this.reader.ajic();
            if (this.reader.ajik() != NodeKind2.Element)
            {
                if (this.reader.ajik() == NodeKind2.Text)
                {
                    TextRun4 run = new TextRun4();
                    run.Target = ((style.Target == null) ? font : style.Target);
                    run.Name = this.reader.ajiq();
                    AppendRun(list, run);
                }
                this.reader.ajhx();
            }
            else
            {
                String text = this.reader.ajii().ToLower();
                if (text == "fixuptextmarkup")
                {
                    this.ParseStyledInlines(list, style.Target);
                }
                else if (text == "fixuptextparagraph")
                {
                    TextRun4 paragraph = new TextRun4();
                    int num = this.reader.ajhn("indentlevel", null, -1);
                    paragraph.Name = "\n";
                    if (num > 0)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        for (int i = 0; i < num; i++)
                        {
                            stringBuilder.Append(' ');
                        }
                        paragraph.Name = stringBuilder.ToString();
                    }
                    // Paragraph runs take the same font as text runs, so they merge with
                    // neighbouring text in that font.
                    paragraph.Target = ((style.Target == null) ? font : style.Target);
                    paragraph.Name = "\n";
                    AppendRun(list, paragraph);
                    this.reader.ajhx();
                }
                else
                {
                    this.reader.ajhx();
                }
            }
        }
        this.reader.ajhy();
    }

    /// <summary>
    /// Merges a run into the last one when their Target fonts compare equal, appending its Name, or
    /// taking it when the last Name is null; otherwise adds it. For example, Foo then Bar in one
    /// font become a single run FooBar.
    /// </summary>
    private static void AppendRun(List<TextRun4> list, TextRun4 run)
    {
        if (list.Count > 0)
        {
            TextRun4 last = list[list.Count - 1];
            if (last.Target == run.Target)
            {
                if (last.Name == null)
                {
                    last.Name = run.Name;
                    return;
                }
                last.Name += run.Name;
                return;
            }
        }
        list.Add(run);
    }

    /// <summary>
    /// Collects olepres000 and olepres001 children (name compared lowercased) into entries, each
    /// tagged with index; other children are skipped. It works only on the reader and list passed
    /// in.
    /// </summary>
    internal static void ParseEntries(TokenReader tokenReader, List<csy> entries, int index)
    {
        if (tokenReader.ajig())
        {
            tokenReader.ajhx();
            return;
        }
        tokenReader.ajhq();
        while (NodeLookup.ReadToElement(tokenReader))
        {
            String text = tokenReader.ajii().ToLower();
            if (text == "olepres000" || text == "olepres001")
            {
                ReadEntry(tokenReader, entries, index);
            }
            else
            {
                tokenReader.ajhx();
            }
        }
    }

    /// <summary>
    /// Reads storageidentifier, presobjinfocontainer and presobjcontainer, then skips the body. A
    /// csy is appended even when attributes are missing, leaving nulls that RegisterObject rejects.
    /// </summary>
    private static void ReadEntry(TokenReader tokenReader, List<csy> entries, int index)
    {
        String identifier = null;
        String infoContainer = null;
        String container = null;
        if (tokenReader.ajif())
        {
            while (tokenReader.ajie())
            {
                String attribute = tokenReader.ajii();
                if (attribute == "storageidentifier")
                {
                    identifier = tokenReader.ajiq();
                }
                else if (attribute == "presobjinfocontainer")
                {
                    infoContainer = tokenReader.ajil();
                }
                else if (attribute == "presobjcontainer")
                {
                    container = tokenReader.ajil();
                }
            }
            tokenReader.ajid();
        }
        tokenReader.ajhx();
        csy item = new csy(index, identifier, infoContainer, container);
        entries.Add(item);
    }

    /// <summary>
    /// Turns a collected entry into a workbook name. It rejects entries with no name, with a name
    /// starting olepres, or with no container text, and names already present for the sheet.
    /// Otherwise it adds a NameEntry and compiles the container text as its formula.
    /// </summary>
    private void RegisterObject(csy entry)
    {
        int sheetIndex = entry.ahuv;
        String name = entry.ahus;
        String infoContainer = entry.ahut;
        String container = entry.ahuu;
        if (name == null)
        {
            return;
        }
        if (name.StartsWith("olepres"))
        {
            return;
        }
        if (name.StartsWith("oleobject1:"))
        {
            name = name.Substring(6);
        }
        // The info container wins when both are non-empty; with both empty nothing is registered.
        String formula = String.Empty;
        if (!String.IsNullOrEmpty(infoContainer))
        {
            formula = infoContainer;
        }
        else if (!String.IsNullOrEmpty(container))
        {
            formula = container;
        }
        else
        {
            return;
        }
        // Existing names are left alone, so registering the same entry twice adds only one name.
        if (this.document.alxf.GetWorksheets().bcvx().btys(name, sheetIndex - 1, false) != -1)
        {
            return;
        }
        NameEntry nameEntry = new NameEntry(this.document.alxf.GetWorksheets(), name, sheetIndex);
        this.document.alxf.GetWorksheets().bcvx().btys(nameEntry, true);
        FormulaParser parser;
        // Formulas tagged olepres000- compile with alxz, and all others with alxy; each parser is
        // created through alyh and given BeginPrefix on first use.
        if (formula.StartsWith("olepres000-"))
        {
            if (this.document.alxz == null)
            {
                this.document.alyh(false);
                this.document.alxz.BeginPrefix();
            }
            formula = formula.Substring(6);
            parser = this.document.alxz;
        }
        else
        {
            if (this.document.alxy == null)
            {
                this.document.alyh(true);
                this.document.alxy.BeginPrefix();
            }
            parser = this.document.alxy;
            if (formula.StartsWith("olepres001-"))
            {
                formula = formula.Substring(5);
            }
            else if (formula.StartsWith("olepres-"))
            {
                formula = formula.Substring(3);
            }
        }
        // Set on alxy whenever it exists, even when alxz does the compiling.
        if (this.document.alxy != null)
        {
            this.document.alxy.bkyc = nameEntry.bjdg;
        }
        nameEntry.bjdg.rri = parser.CompileString(formula, false);
        CellRange4 range = nameEntry.bjdu(false);
        // A range starting at row 0 that is exactly 1024 rows high gets its area's bhlz set to
        // 16383 and is written back to the name with bjdq.
        if (range != null && range.FirstRow() == 0 && range.Height() == 1024)
        {
            CellRange6 area = range.arlt;
            area.bhlz = 16383;
            nameEntry.bjdq(range.army().orp(), area);
        }
    }
}
