/*
 * Reads an element token stream for one link part and turns each link in it into a NameDefinition
 * registered through the shared context. ReadBody checks the root element and sends each child
 * element to the external-book, OLE or DDE reader. Each reader walks its children with the same
 * loop: step into the element, move to content, skip non-elements and unknown names whole, and
 * consume the end tag. External books collect sheet names, defined names and cached cell values,
 * while OLE and DDE links collect item references. The entries table turns an attribute key into a
 * FileEntry whose unescaped full path becomes the link target.
 */
using System;
using System.Collections;

internal sealed class LinkReader
{
    /// <summary>
    /// Shared parse state. Definitions are registered through its bdhs chain, and ReadDefinedNames
    /// creates and reuses bdie to turn formula text into references.
    /// </summary>
    private ParserContext2 context;
    /// <summary>
    /// Passed to EntryCollection8.FindByKey. When it is null, no target path is resolved for any
    /// link.
    /// </summary>
    private Hashtable entries;

    internal LinkReader(ParserContext2 context, Hashtable entries)
    {
        this.context = context;
        this.entries = entries;
    }

    /// <summary>
    /// An empty root element ends reading right after the name check. Otherwise the loop runs until
    /// the root's end tag, and any element it does not handle is skipped whole, so each pass moves
    /// the reader forward.
    /// </summary>
    internal void ReadBody(TokenReader reader)
    {
        this.ReadRootElement(reader);
        if (!reader.ajig())
        {
            reader.ajhq();
            while (reader.ajik() != NodeKind2.EndElement)
            {
                reader.ajic();
                if (reader.ajik() != NodeKind2.Element)
                {
                    reader.ajhx();
                }
                else if (reader.ajii() == StringPool.Lookup(-188014844))
                {
                    this.ReadExternalBook(reader);
                }
                else if (reader.ajii() == StringPool.Lookup(-188014876))
                {
                    this.ReadOleLink(reader);
                }
                else if (reader.ajii() == StringPool.Lookup(-188014982))
                {
                    this.ReadDdeLink(reader);
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
    }

    /// <summary>
    /// The connection attribute and the entry key are read before the reader moves into the
    /// element's children.
    /// </summary>
    [Toggle(true)]
    private void ReadOleLink(TokenReader reader)
    {
        NameDefinition definition;
        string connString = reader.ajho(StringPool.Lookup(-188014870), null);
        string connStrOutput = null;
        string entryKey = reader.ajho(StringPool.Lookup(-187707662), null);
        // A target path is resolved only when the element has the key and a table was given. The
        // FindByKey result is used directly.
        if ((entryKey != null) && (this.entries != null))
        {
            FileEntry entry = EntryCollection8.FindByKey(this.entries, entryKey);
            connStrOutput = UriPathEncoder.UnescapePercent(entry.FullPath);
        }
        definition = new NameDefinition(LinkKind.OLELink);
        if (!reader.ajig())
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if ((reader.ajii() == StringPool.Lookup(-188014855)) && !reader.ajig())
                {
                    this.ReadOleItems(reader, definition);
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
        // The connection pair is stored only when both the attribute and a resolved path exist.
        // Otherwise the definition is registered with no target.
        if ((connString != null) && (connStrOutput != null))
        {
            definition.aoft(connString, connStrOutput);
        }
        // Registration returns the definition's index. The ushort cast keeps its low 16 bits, so
        // index 70000 is passed as 4464 (70000 - 65536), while the two 0xfffe values are passed
        // unchanged.
        int index = this.context.bdhs.apnn().bcwu().bgxy(definition);
        this.context.bdhs.apnn().bcwl().bzou((int) ((ushort) index), 0xfffe, 0xfffe);
    }

    /// <summary>
    /// Items go straight into the definition's own list from aofu, so the returned list is the one
    /// the definition holds. Item elements are accepted directly or two container levels down. Both
    /// paths call ReadItem with flagged set, and items without attributes come back null and are
    /// dropped.
    /// </summary>
    [Toggle(true)]
    private System.Collections.ArrayList ReadOleItems(TokenReader reader, NameDefinition definition)
    {
        System.Collections.ArrayList list = definition.aofu();
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-188014898))
            {
                CellReference3 reference = this.ReadItem(reader, definition, true);
                if (reference != null)
                {
                    list.Add(reference);
                }
            }
            else if (reader.ajii() == StringPool.Lookup(-187984662))
            {
                // Outer and inner containers are both walked with ReadToElement. Only item
                // elements at the inner level are read; everything else is skipped.
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup(-187984682))
                    {
                        reader.ajhq();
                        while (NodeLookup.ReadToElement(reader))
                        {
                            if (reader.ajii() == StringPool.Lookup(-188014898))
                            {
                                CellReference3 innerReference = this.ReadItem(reader, definition, true);
                                if (innerReference != null)
                                {
                                    list.Add(innerReference);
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
                        reader.ajhx();
                    }
                }
            }
            else
            {
                reader.ajhx();
            }
        }
        // Consumes the container's end tag so that the caller's loop resumes at the next sibling.
        reader.ajhy();
        return list;
    }

    /// <summary>
    /// Same flow as ReadOleLink with link kind DDELink. Both strings come from attributes and are
    /// stored with aofs only when both are present.
    /// </summary>
    [Toggle(true)]
    private void ReadDdeLink(TokenReader reader)
    {
        NameDefinition definition;
        string service = reader.ajho(StringPool.Lookup(-188015032), null);
        string connString = reader.ajho(StringPool.Lookup(-188015013), null);
        definition = new NameDefinition(LinkKind.DDELink);
        if (!reader.ajig())
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if ((reader.ajii() == StringPool.Lookup(-188015064)) && !reader.ajig())
                {
                    this.ReadDdeItems(reader, definition);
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
        if ((service != null) && (connString != null))
        {
            definition.aofs(service, connString);
        }
        // Registered after its items are filled in. The index is then truncated to 16 bits as in
        // ReadOleLink.
        int index = this.context.bdhs.apnn().bcwu().bgxy(definition);
        this.context.bdhs.apnn().bcwl().bzou((int) ((ushort) index), 0xfffe, 0xfffe);
    }

    /// <summary>
    /// Reads only direct item children. flagged is false, so no 0x10 bit is added to their value.
    /// </summary>
    [Toggle(true)]
    private void ReadDdeItems(TokenReader reader, NameDefinition definition)
    {
        System.Collections.ArrayList list = definition.aofu();
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-188015047))
            {
                CellReference3 reference = this.ReadItem(reader, definition, false);
                if (reference != null)
                {
                    list.Add(reference);
                }
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
    }

    /// <summary>
    /// Returns null when the element has no attributes. In both cases the element is skipped
    /// afterwards, so the reader always ends past it.
    /// </summary>
    [Toggle(true)]
    private CellReference3 ReadItem(TokenReader reader, NameDefinition definition, bool flagged)
    {
        CellReference3 reference = null;
        if (reader.ajif())
        {
            reference = new CellReference3(definition);
            // With flagged, bit 0x10 is ORed into the reference's current value: 0x0002 becomes
            // 0x0012.
            if (flagged)
            {
                reference.apdn((ushort) (reference.apdt() | 0x10));
            }
            // Each recognised attribute name sets one property, and other attributes are passed
            // over. The continue statements only avoid further name comparisons.
            while (reader.ajie())
            {
                if (reader.ajii() == StringPool.Lookup(-187747854))
                {
                    reference.apdn(reader.ajiq());
                    continue;
                }
                if (reader.ajii() == StringPool.Lookup(-188015089))
                {
                    reference.apdp(reader.ajhr(false));
                    continue;
                }
                if (reader.ajii() == StringPool.Lookup(-188015087))
                {
                    reference.apdr(reader.ajhr(false));
                    continue;
                }
                if (reader.ajii() == StringPool.Lookup(-188014884))
                {
                    reference.apdu(reader.ajhr(false));
                }
            }
            // Moves the reader from the attributes back to the element so that the skip below
            // consumes the element itself.
            reader.ajid();
        }
        reader.ajhx();
        return reference;
    }

    /// <summary>
    /// Unlike the OLE and DDE readers, this registers the definition before reading its children
    /// and never calls bzou. Sheet names, defined names and cached sheet data are read only from
    /// non-empty child elements.
    /// </summary>
    private void ReadExternalBook(TokenReader reader)
    {
        FileEntry entry;
        NameDefinition definition;
        string connString = null;
        entry = null;
        string entryKey = reader.ajho(StringPool.Lookup(-187707662), null);
        if ((entryKey != null) && (this.entries != null))
        {
            entry = EntryCollection8.FindByKey(this.entries, entryKey);
            connString = UriPathEncoder.UnescapePercent(entry.FullPath);
        }
        definition = new NameDefinition(LinkKind.External);
        // Registered first, so the definition is already in the collection while its defined names
        // and cached data are parsed.
        this.context.bdhs.apnn().bcwu().bgxy(definition);
        if (!reader.ajig())
        {
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                if ((reader.ajii() == StringPool.Lookup(-188014673)) && !reader.ajig())
                {
                    // The list is copied into a string array of the same length before being
                    // stored. A sheet-name element without the name attribute adds a null entry.
                    System.Collections.ArrayList list = this.ReadSheetNames(reader);
                    string[] sheetNames = new string[list.Count];
                    CollectionFactory2.befw(list, sheetNames);
                    definition.aofs(sheetNames);
                    continue;
                }
                if ((reader.ajii() == StringPool.Lookup(-188014706)) && !reader.ajig())
                {
                    this.ReadDefinedNames(reader, definition);
                    continue;
                }
                if ((reader.ajii() == StringPool.Lookup(-188014831)) && !reader.ajig())
                {
                    this.ReadSheetDataSet(reader, definition);
                    continue;
                }
                reader.ajhx();
            }
        }
        else
        {
            reader.ajhx();
        }
        // The target path and directory are set only when the key resolved to an entry.
        if (entry != null)
        {
            definition.aofx(connString, entry.Directory);
        }
    }

    /// <summary>
    /// Called only for non-empty elements, so it always steps into the container and consumes its
    /// end tag.
    /// </summary>
    private void ReadSheetDataSet(TokenReader reader, NameDefinition definition)
    {
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-188014622))
            {
                this.ReadSheetData(reader, definition);
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
    }

    /// <summary>
    /// Obtains the cached sheet for the index attribute through aoft and stores the boolean
    /// attribute, false when absent, in nbw. It then reads the rows. An empty element is skipped
    /// instead, which is why the end tag is consumed only in the non-empty branch.
    /// </summary>
    private void ReadSheetData(TokenReader reader, NameDefinition definition)
    {
        string sheetIndex = reader.ajho(StringPool.Lookup(-188014606), null);
        CellRangeStyles sheet = definition.aoft(ColorCodec.agrv(sheetIndex));
        sheet.nbw = reader.ajhn(StringPool.Lookup(-188014656), null, false);
        if (!reader.ajig())
        {
            reader.ajhq();
            while (reader.ajik() != NodeKind2.EndElement)
            {
                reader.ajic();
                if (reader.ajik() != NodeKind2.Element)
                {
                    reader.ajhx();
                }
                else if ((reader.ajii() == StringPool.Lookup(-187952098)) && !reader.ajig())
                {
                    this.ReadRow(reader, sheet);
                }
                else
                {
                    reader.ajhx();
                }
            }
            reader.ajhy();
        }
        else
        {
            reader.ajhx();
        }
    }

    private void ReadRow(TokenReader reader, CellRangeStyles sheet)
    {
        // Row numbers are 1-based here, while ncb takes a 0-based index: r=5 maps to 4. A missing
        // attribute defaults to 1 and maps to row 0.
        int rowNumber = reader.ajhn(StringPool.Lookup(-187705481), null, 1);
        IndexEntry row = sheet.ncb(rowNumber - 1);
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if ((reader.ajii() == StringPool.Lookup(-187812513)) && !reader.ajig())
            {
                this.ReadCell(reader, row);
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
    }

    private void ReadCell(TokenReader reader, IndexEntry row)
    {
        string text;
        object cellValue;
        string valueType;
        // The same attribute name that holds the row number holds the cell reference text here. It
        // is parsed into row and column only after the value element has been read.
        string cellName = reader.ajho(StringPool.Lookup(-187705481), null);
        valueType = reader.ajho(StringPool.Lookup(-187720377), null);
        text = null;
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-187799614))
            {
                // Space preservation is switched on only if the element asks for it and is
                // switched off straight after, so later reads are not affected.
                reader.ajjb(TokenStreamParser.IsSpacePreserved(reader));
                text = reader.ajia();
                reader.ajjb(false);
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
        // column stays -1 unless both the text and the cell name were found, and that decides
        // below whether anything is written. The row itself comes from the caller, not from
        // rowIndex.
        int column = -1;
        int rowIndex = -1;
        EncodingKind kind = EncodingKind.None;
        cellValue = null;
        if ((text != null) && (cellName != null))
        {
            DateConverter3.bbyy(cellName, out rowIndex, out column);
            // A missing type counts as numeric. A lone '-' becomes 0.0 instead of going to the
            // number parser.
            if ((valueType == StringPool.Lookup(-188017608)) || (valueType == null))
            {
                kind = EncodingKind.Number;
                if ((text.Length == 1) && (text[0] == '-'))
                {
                    cellValue = 0.0;
                }
                else
                {
                    cellValue = ColorCodec.agro(text);
                }
            }
            else if (valueType == StringPool.Lookup(-188014627))
            {
                kind = EncodingKind.String;
                cellValue = text;
            }
            else if (valueType == StringPool.Lookup(-187720321))
            {
                kind = EncodingKind.Boolean;
                cellValue = ColorCodec.aguu(text);
            }
            else if (valueType == StringPool.Lookup(-188014681))
            {
                ErrorValue error;
                error = ErrorValue.Parse(text);
                // Text that ErrorValue.Parse does not recognise falls back to a string cell. A
                // recognised error is stored as its code converted to an object.
                if (error == null)
                {
                    kind = EncodingKind.String;
                    cellValue = text;
                }
                else
                {
                    kind = EncodingKind.Error;
                    cellValue = ValueConverter.ByteToObject(error.Code());
                }
            }
            else
            {
                // An unrecognised type keeps the text as the value but leaves the kind at None.
                cellValue = text;
            }
        }
        // No write happens for a cell that lacks a value or a reference.
        if (column != -1)
        {
            row.acbp(column, kind, cellValue);
        }
    }

    /// <summary>
    /// Collects one name attribute per matching child, in document order, and consumes the
    /// container's end tag.
    /// </summary>
    [Toggle(true)]
    private System.Collections.ArrayList ReadSheetNames(TokenReader reader)
    {
        System.Collections.ArrayList list = new System.Collections.ArrayList();
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-188014658))
            {
                string name = reader.ajho(StringPool.Lookup(-187710620), null);
                reader.ajhx();
                list.Add(name);
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
        return list;
    }

    /// <summary>
    /// Every defined-name element becomes a reference added to the definition, with or without a
    /// formula.
    /// </summary>
    private void ReadDefinedNames(TokenReader reader, NameDefinition definition)
    {
        reader.ajhq();
        // An existing formula object on the context is reset with aisz before any formula is read.
        // When there is none, one is created on the first formula and reset then.
        if (this.context.bdie != null)
        {
            this.context.bdie.aisz();
        }
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-188014693))
            {
                CellReference3 reference = new CellReference3(definition);
                reference.apdn(reader.ajho(StringPool.Lookup(-187747854), null));
                string formula = reader.ajho(StringPool.Lookup(-188014987), null);
                string sheetIndex = reader.ajho(StringPool.Lookup(-188014606), null);
                reader.ajhx();
                if (sheetIndex != null)
                {
                    // The sheet index is stored one higher: an attribute of 0 becomes 1.
                    reference.apdp(ColorCodec.agrv(sheetIndex) + 1);
                }
                if (!string.IsNullOrEmpty(formula))
                {
                    if (this.context.bdie == null)
                    {
                        this.context.bdiy();
                        this.context.bdie.aisz();
                    }
                    // bkyc is set from this reference's apdj before apdn parses the formula, so
                    // each formula is read with its own reference's value rather than the previous
                    // one's.
                    this.context.bdie.bkyc = reference.apdj;
                    reference.apdn(this.context.bdie, formula);
                }
                definition.aofu().Add(reference);
                continue;
            }
            reader.ajhx();
        }
        reader.ajhy();
    }

    /// <summary>
    /// Moves to content and checks only the first element, without stepping into it. A non-element
    /// or a wrong name throws FormulaException with InvalidData.
    /// </summary>
    private void ReadRootElement(TokenReader reader)
    {
        reader.ajic();
        if (reader.ajik() != NodeKind2.Element)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187957387));
        }
        if (reader.ajii() != StringPool.Lookup(-187897614))
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187957387));
        }
    }
}
