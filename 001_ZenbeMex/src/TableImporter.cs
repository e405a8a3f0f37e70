/// <summary>
/// Converts table markup from a token stream into a document table: attributes are read first, then
/// child tokens fill a TableContext, and finally rows, cells and a column grid are built and
/// appended to the container between optional page or column breaks. The container also receives an
/// empty paragraph when it already ends in a table, and its section gets headers and footers when
/// it has none. The other types support reading and writing: a short array that writes a leading
/// zero, named text encoders, import flags, a keyed content writer, and a reader that must be
/// called in a fixed order. Also included are text form field properties with length limits,
/// chained character cursors, and a layout holder, format state, expression node and payload
/// holder.
/// </summary>
internal static class TableImporter
{
    /// <summary>
    ///     Reads table markup and appends the resulting nodes to the container.
    /// </summary>
    internal static void ImportContent(DocumentContext3 context, ZenbeMex.CompositeNode node)
    {
        // The context starts from the document's style collection, so a style named in the
        // attributes can be resolved against it.
        TableContext tableContext = new TableContext(context.GetStyles());
        // Attributes are read before ImportTokens moves the reader into child tokens, while the
        // reader still sits on the table token.
        ReadAttributes(context, tableContext);

        // Apply defaults.
        if (tableContext.GetOptions() == null)
            tableContext.SetOptions(new TableLayoutOptions());

        // All rows and columns must be collected before CreateTable runs, because CreateTable only
        // enumerates what this step stored in the context.
        ImportTokens(context, tableContext);
        // The break goes in before the table; AppendParagraph adds nothing when the container is
        // still empty, so a break before the first content is dropped.
        InsertBreak(node, tableContext.GetOptions().BreakBefore);

        // If this is a table we need to add an empty paragraph.
        if (node.GetLastChildNode() is ZenbeMex.Tables.Table)
        {
            ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(context.GetDocument());
            paragraph.GetParagraphProperties().SetStyle(BoolValue.Default);
            node.AppendChild(paragraph);
        }

        // Building the table comes after the break and the separator paragraph, so it is appended
        // behind them.
        ZenbeMex.Tables.Table table = CreateTable(context, tableContext);

        node.AppendChild(table);

        // The container now holds at least the table, so a recognized break-after value always
        // produces a paragraph.
        InsertBreak(node, tableContext.GetOptions().BreakAfter);
        // This runs last and only has an effect when the container is a Body whose section has no
        // headers or footers yet.
        CopyHeadersFooters(context, node, tableContext.GetOptions());
    }

    /// <summary>
    ///     Reads the child tokens of the table and updates the table context.
    /// </summary>
    internal static void ImportTokens(DocumentContext3 context, TableContext tableContext)
    {
        // The reader is shared with the called handlers, which advance it; each loop pass leaves
        // it ready for the next sibling.
        TokenReader4 reader = context.GetCurrentToken();
        // MoveToChild is given the table element's name, so the loop ends when the reader leaves
        // that element's children.
        while (reader.MoveToChild(StringTable.Get(1247037764)))
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247610059))
            {
                ParagraphHandler.Read(context, tableContext.Columns());
            }
            else if (name == StringTable.Get(1247338309))
            {
                ReadColumnGroup(context, tableContext.Columns());
            }
            else if (name == StringTable.Get(1247610108))
            {
                RunHandler.Read(context, tableContext);
            }
            else if (name == StringTable.Get(1247338281) || name == StringTable.Get(1247338255))
            {
                ReadRows(context, tableContext);
            }
            else if (name == StringTable.Get(1247338320) ||
                name == StringTable.Get(1247338264) ||
                name == StringTable.Get(1247755298) ||
                name == StringTable.Get(1246931189) ||
                name == StringTable.Get(1247037779) ||
                name == StringTable.Get(1247610180) ||
                name == StringTable.Get(1247344955) ||
                name == StringTable.Get(1247600209) ||
                name == StringTable.Get(1247338231) ||
                name == StringTable.Get(1247802464) ||
                name == StringTable.Get(1247610092) ||
                name == StringTable.Get(1247338208))
            {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable.Get(1247338189));
            }
            else
            {
                // Any name not listed above is passed over with Skip, so unknown markup does not
                // stop the import.
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Reads the children of a column group and hands each column token to the same handler that
    /// ImportTokens uses, so grouped and ungrouped columns end up in one list; any other child is
    /// skipped.
    /// </summary>
    static void ReadColumnGroup(DocumentContext3 context, MarkerNode columns)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.MoveToChild(StringTable.Get(1247338309)))
        {
            if (reader.LocalName() == StringTable.Get(1247610059))
                ParagraphHandler.Read(context, columns);
            else
                reader.Skip();
        }
    }

    /// <summary>
    ///     Reads a group of rows.
    /// </summary>
    static void ReadRows(DocumentContext3 context, TableContext tableContext)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // The group's name and prefix are captured before the loop, because moving into children
        // changes what LocalName and Prefix return.
        string groupName = reader.LocalName();
        string prefix = reader.Prefix();
        while (reader.MoveToChild(groupName))
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247610108))
            {
                // The extra flag is true only for one of the two row-group names, so rows in that
                // group are read differently from rows in the other.
                RunHandler.Read(context, tableContext, groupName == StringTable.Get(1247338255));
            }
            else if (name == StringTable.Get(1247344955))
            {
                // The warning text is built from the group's prefix and local name, so the message
                // names the group that held the dropped child.
                context.Warn(ZenbeMex.WarningType.DataLoss, true, string.Format(StringTable.Get(1247188995), prefix, groupName));
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    ///     Reads the attributes of the table.
    /// </summary>
    static void ReadAttributes(DocumentContext3 context, TableContext tableContext)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // Attributes are visited one by one; if the style attribute appears more than once, the
        // last value read replaces the options.
        while (reader.MoveToNextAttribute())
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247753090))
            {
                string styleName = reader.ReadValue();
                // The style is looked up by name together with a type key, and the result is cast
                // to TableLayoutOptions; a null result leaves options null, and ImportContent then
                // applies defaults.
                tableContext.SetOptions((TableLayoutOptions)context.GetStyles()[styleName, StringTable.Get(1247037764), context.GetLoadOptions(), true]);
            }
            else if (name == StringTable.Get(1247338163) ||
                name == StringTable.Get(1247338144) ||
                name == StringTable.Get(1247338100) ||
                name == StringTable.Get(1247338070) ||
                name == StringTable.Get(1247144043) ||
                name == StringTable.Get(1247103409) ||
                name == StringTable.Get(1247338855) ||
                name == StringTable.Get(1247338839) ||
                name == StringTable.Get(1247338810) ||
                name == StringTable.Get(1247744984) ||
                name == StringTable.Get(1247338133) ||
                name == StringTable.Get(1247338032) ||
                name == StringTable.Get(1247338013) ||
                name == StringTable.Get(1247337976) ||
                name == StringTable.Get(1247139446))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.Get(1247338189));
            }
            else
            {
                context.WarnUnexpected(StringTable.Get(1247338189), reader.LocalName());
            }
        }
    }

    /// <summary>
    ///     Reads and creates a table instance.
    /// </summary>
    static ZenbeMex.Tables.Table CreateTable(DocumentContext3 context, TableContext tableContext)
    {
        // The cursor is installed before the rows are enumerated below, so it is in place while
        // AppendRow runs.
        tableContext.SetCursor(ContextFactory.Create(context.GetNumbering(), context.GetLists()));

        ZenbeMex.Tables.Table table = new ZenbeMex.Tables.Table(context.GetDocument());
        TableLayoutOptions settings = tableContext.GetOptions();

        // Fill rows.
        foreach (RowData row in tableContext)
            AppendRow(tableContext, row, table);

        // A table without rows is returned as is, with no direction, alignment, width, autofit or
        // grid applied.
        if (table.Rows.Count == 0)
            return table;

        // Direction is set only for the two style names tested here; any other style name leaves
        // Bidi at the table's initial value.
        if (settings.GetStyleName() == StringTable.Get(1247738540))
        {
            table.Bidi = true;
        }
        else if (settings.GetStyleName() == StringTable.Get(1247608959))
        {
            table.Bidi = false;
        }

        table.Alignment = settings.GetAlignment();
        table.PreferredWidth = settings.GetWidthPreference();

        bool autofit = tableContext.AllowAutoFit();
        // AllowAutoFit is assigned only when it differs, so an equal value never passes through
        // the setter.
        if (table.AllowAutoFit != autofit)
            table.AllowAutoFit = autofit;

        // The column grid is stored as a raw table property under a fixed key, built from the
        // collected column widths.
        table.GetTableProperties().SetAttr(5107, CreateGrid(tableContext));
        return table;
    }

    /// <summary>
    ///     Creates a table grid.
    /// </summary>
    static CellFormat3 CreateGrid(TableContext tableContext)
    {
        // Capacity is taken from the column count, and exactly one width is added per column, in
        // column order.
        IndexList widths = new IndexList(tableContext.Columns().Count());

        foreach (ColumnData column in tableContext.Columns())
        {
            // int.MinValue marks a column with no width of its own. Example: widths 1440,
            // MinValue, 2000 with a default of 720 give a grid of 1440, 720, 2000.
            int width = column.Width() == int.MinValue ? tableContext.DefaultColumnWidth() : column.Width();
            widths.Add(width);
        }

        return new CellFormat3(widths);
    }

    #region Container - Auxiliary methods

    /// <summary>
    ///     Inserts a break of the given kind into the container.
    /// </summary>
    static void InsertBreak(ZenbeMex.CompositeNode node, string breakKind)
    {
        // Only two break kinds are recognized; any other value, including null, inserts nothing.
        if (breakKind == StringTable.Get(1247259847))
        {
            AppendParagraph(node, ZenbeMex.ControlChar.PageBreak);
        }
        else if (breakKind == StringTable.Get(1247259767))
        {
            AppendParagraph(node, ZenbeMex.ControlChar.ColumnBreak);
        }
    }

    /// <summary>
    ///     Inserts a paragraph that contains specific text.
    /// </summary>
    static void AppendParagraph(ZenbeMex.CompositeNode node, string text)
    {
        // An empty container gets no paragraph, so a break can only follow existing content.
        if (!node.HasChildNodes)
            return;

        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(node.Document);
        // The paragraph takes the same style setting as the separator paragraph in ImportContent.
        paragraph.GetParagraphProperties().SetStyle(BoolValue.Default);

        ZenbeMex.Run run = new ZenbeMex.Run(node.Document, text);
        paragraph.AppendChild(run);

        node.AppendChild(paragraph);
    }

    static void CopyHeadersFooters(DocumentContext3 context, ZenbeMex.CompositeNode node, TableLayoutOptions settings)
    {
        // Any container other than a Body becomes null here, and HasNoHeadersFooters then returns
        // false, so nothing is copied.
        ZenbeMex.Body body = node as ZenbeMex.Body;

        if (HasNoHeadersFooters(body) == false)
            return;

        // The headers and footers come from a section created from the numbering and the options'
        // header/footer source; each is deep-cloned before being added.
        foreach (ZenbeMex.HeaderFooter headersFooters in ContextFactory.Create(context.GetNumbering(), settings.GetHeaderFooterSource()).GetSection().HeadersFooters)
        {
            body.ParentSection.HeadersFooters.Add(headersFooters.Clone(true));
        }
    }

    /// <summary>
    ///     Checks if a body has no headers\footers.
    /// </summary>
    static bool HasNoHeadersFooters(ZenbeMex.Body body)
    {
        // True only for a non-null body with a parent section that holds zero headers and footers;
        // an existing header or footer blocks the copy.
        return body != null && body.ParentSection != null && body.ParentSection.HeadersFooters.Count == 0;
    }

    #endregion

    #region Table - Auxiliary methods

    /// <summary>
    ///     Creates a table row and attaches it to a table.
    /// </summary>
    static void AppendRow(TableContext tableContext, RowData row, ZenbeMex.Tables.Table table)
    {
        // On the first row this fresh cell is the template for cells that have no content of their
        // own.
        var current = new ZenbeMex.Tables.Cell(table.Document);
        ZenbeMex.Tables.Row previous = null;
        // After that, the previous row and its first cell are captured before the new row is
        // appended, so LastRow still means the prior row here.
        if (table.FirstRow != null)
        {
            previous = table.LastRow;
            current = previous.FirstCell;
        }

        ZenbeMex.Tables.Row tableRow = new ZenbeMex.Tables.Row(table.Document, row.Format());
        // The new row is appended before its cells are built, because AppendCell adds each cell to
        // table.LastRow.
        table.AppendChild(tableRow);

        for (int col = 0; col < row.CellCount(); col++)
            current = AppendCell(tableContext, table, row, col, current, previous);

        // A row whose first cell continues a vertical merge takes the heading format of the row
        // above it.
        if (row[0].VerticalMerge() == ZenbeMex.Tables.CellMerge.Previous && previous != null)
            table.LastRow.GetRowProperties().SetHeadingFormat(previous.GetRowProperties().HeadingFormat());

        // A row covering several rows is expanded by deep-cloning the finished last row. Example:
        // RowCount 3 adds two clones, so three identical rows are appended.
        for (int width = 1; width < row.RowCount(); width++)
            table.AppendChild(table.LastRow.Clone(true));
    }

    static ZenbeMex.Tables.Cell AppendCell(TableContext tableContext, ZenbeMex.Tables.Table table, RowData row, int col,
        ZenbeMex.Tables.Cell current, ZenbeMex.Tables.Row previous)
    {
        CellData cell = row[col];

        // Cells with no content are filled from a template: the cell above when it continues a
        // vertical merge, otherwise the current template cell. Both are shallow clones.
        if (cell.GetCell() == null)
        {
            if (IsCopiedFromPrevious(cell, previous, col))
            {
                cell.SetCell((ZenbeMex.Tables.Cell)previous.Cells[col].Clone(false));
                // The clone copies the width value of the cell above as its preferred width, so
                // the merged cells line up.
                cell.GetCell().GetCellProperties().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.FromValue(previous.Cells[col].GetCellProperties().GetWidthValue()));
            }
            else
            {
                cell.SetCell((ZenbeMex.Tables.Cell)current.Clone(false));
            }

            // A cell that continues a horizontal merge gets a preferred width of zero.
            if (cell.HorizontalMerge() == ZenbeMex.Tables.CellMerge.Previous)
                cell.GetCell().GetCellProperties().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.FromValue(0));
        }
        else if (cell.HorizontalMerge() != ZenbeMex.Tables.CellMerge.Previous)
        {
            // Cells with content get their width from the context, resolved from the cell's own
            // width and its column index; cells continuing a horizontal merge keep whatever width
            // they already have.
            int width = tableContext.GetColumnWidth(cell.GetWidth(), col);
            cell.GetCell().GetCellProperties().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.FromValue(width));
        }

        // Merge flags are applied on both paths, after the cell object has been chosen.
        cell.GetCell().GetCellProperties().SetHorizontalMerge(cell.HorizontalMerge());
        cell.GetCell().GetCellProperties().SetVerticalMerge(cell.VerticalMerge());
        table.LastRow.Cells.Add(cell.GetCell());

        return (current = cell.GetCell());
    }

    /// <summary>
    ///     Checks if a cell should be copied from the previous row.
    /// </summary>
    static bool IsCopiedFromPrevious(CellData cell, ZenbeMex.Tables.Row previous, int col)
    {
        // True only when the cell continues a vertical merge, a previous row exists, and that row
        // has a cell at the same column index.
        return cell.VerticalMerge() == ZenbeMex.Tables.CellMerge.Previous && previous != null && previous.Cells[col] != null;
    }

    #endregion
}

/// <summary>
///     Readonly array container that provides reusable access interface to internal array.
/// </summary>
internal sealed class ShortArrayValue : SectionIndex
{
    /// <summary>
    /// Number of values read; the written form holds one more value than this.
    /// </summary>
    private readonly int length;
    private readonly ChangeCounter values;

    private ShortArrayValue(int length, ChangeCounter array)
    {
        this.length = length;
        this.values = array;
    }

    public override int Count
    {
        // Counts the leading zero that WriteValues emits. Example: length 3 gives Count 4,
        // matching the four shorts written.
        get { return this.length + 1; }
    }

    /// <summary>
    /// Reads exactly length Int16 values in order; the leading zero is not read here.
    /// </summary>
    public static ShortArrayValue Read(BinaryReader2 reader, int length)
    {
        ChangeCounter array = new ChangeCounter(length);

        for (int idx = 0; idx < length; idx++)
            array[idx] = reader.ReadInt16();

        return new ShortArrayValue(length, array);
    }

    public override void WriteValues(BinaryWriter3 writer)
    {
        // A zero is always written first, ahead of the stored values.
        writer.WriteInt16((short)0);

        for (int idx = 0; idx < this.length; idx++)
            writer.WriteInt16((short)this.values[idx]);
    }

    public override int GetValue(int index)
    {
        return this.values[index];
    }
}

internal sealed class TextEncoder : IStringEncoder
{
    /// <summary>
    /// The name is exposed through Name; encoding is done entirely by the converter delegate.
    /// </summary>
    private readonly string name;
    private readonly TextEncoder.ByteConverter converter;

    private TextEncoder(string name, TextEncoder.ByteConverter converter)
    {
        this.name = name;
        this.converter = converter;
    }

    /// <summary>
    /// The constructor is private, so instances are created only inside this class; the three shown
    /// pair a name with a conversion routine from BlockCipherBase.
    /// </summary>
    public static readonly IStringEncoder Primary = new TextEncoder(StringTable.Get(1246145745), new TextEncoder.ByteConverter(BlockCipherBase.ConvertPrimary));
    public static readonly IStringEncoder Secondary = new TextEncoder(StringTable.Get(1246145741), new TextEncoder.ByteConverter(BlockCipherBase.ConvertSecondary));
    public static readonly IStringEncoder Tertiary = new TextEncoder(StringTable.Get(1246145722), new TextEncoder.ByteConverter(BlockCipherBase.ConvertTertiary));

    public byte[] Encode(char[] chars)
    {
        // Encoding forwards the whole character array to the delegate and returns its bytes
        // unchanged.
        return this.converter(chars);
    }

    public string Name
    {
        get { return this.name; }
    }

    delegate byte[] ByteConverter(char[] chars);
}

/// <summary>
/// Holds six import settings fixed at construction; each accessor returns the value given to the
/// constructor.
/// </summary>
internal sealed class ImportOptions
{
    private readonly bool includeHeaders;
    private readonly string label;
    private readonly bool allowNested;
    private readonly bool allowEmpty;
    private readonly bool preserveStyle;
    private readonly bool trimText;

    public ImportOptions(bool includeHeaders, string label, bool allowNested,
        bool allowEmpty, bool preserveStyle, bool trimText)
    {
        this.includeHeaders = includeHeaders;
        this.label = label;
        this.allowNested = allowNested;
        this.allowEmpty = allowEmpty;
        this.preserveStyle = preserveStyle;
        this.trimText = trimText;
    }

    public bool IncludeHeaders()
    {
        return this.includeHeaders;
    }

    public string Label()
    {
        return this.label;
    }

    public bool AllowNested()
    {
        return this.allowNested;
    }

    public bool AllowEmpty()
    {
        return this.allowEmpty;
    }

    public bool PreserveStyle()
    {
        return this.preserveStyle;
    }

    public bool TrimText()
    {
        return this.trimText;
    }
}

/// <summary>
/// Sends tables, rows, cell formats, documents and shapes to a sink, tagging each with the key from
/// the base class.
/// </summary>
internal sealed class ContentWriter6 : PropertyValue
{
    private readonly MergeResult context;
    private readonly ContentSink sink;

    internal ContentWriter6(ContentSink sink, MergeResult source, bool flag, MergeResult context) : base(source, flag)
    {
        this.sink = sink;
        this.context = context;
    }

    internal void WriteTable(ZenbeMex.Tables.Table table)
    {
        // Every write uses the same key from GetKey, so all items written by one instance share
        // it.
        this.sink.Write(this.GetKey(), table);
    }

    internal void WriteRow(ZenbeMex.Tables.Row row)
    {
        this.sink.Write(this.GetKey(), row);
    }

    internal void WriteCellFormat(ZenbeMex.Tables.CellFormat cell)
    {
        this.sink.Write(this.GetKey(), cell);
    }

    internal void WriteDocument(ZenbeMex.Document document)
    {
        this.sink.Write(this.GetKey(), document);
    }

    internal void WriteShape(ZenbeMex.Drawing.Shape shape)
    {
        this.sink.Write(this.GetKey(), shape);
    }

    internal void WriteShapeImage(ZenbeMex.Drawing.Shape shape)
    {
        // Shape images go through the sink's separate image method rather than the general Write.
        this.sink.WriteImage(this.GetKey(), shape);
    }

    internal MergeResult GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// The name is read from the sink on each access, not stored here.
    /// </summary>
    internal override string Name
    {
        get { return this.sink.GetName(); }
    }
}

/// <summary>
/// Reads a record sequence in a fixed order: a descriptor on construction, then ReadFirst, then
/// ReadSecond, then PeekCurrent. The current field carries an element not yet consumed from one
/// step to the next.
/// </summary>
internal sealed class ValueReader2
{
    private readonly IRecordIterator iterator;
    private readonly IntegerValue descriptor;
    private object current;
    private bool firstRead;
    private bool secondRead;

    /// <summary>
    ///     Initializes an instance of the type.
    /// </summary>
    public ValueReader2(IRecordIterator iterator)
    {
        this.iterator = iterator;
        // The constructor consumes the first element as the descriptor; a different element type
        // makes the cast throw.
        this.descriptor = (IntegerValue)iterator.Next();
    }

    /// <summary>
    ///     Factory method, initializes a new instance of the type from provided <paramref name="data" />.
    /// </summary>
    /// <exception cref="System.IO.IOException" />
    public static ValueReader2 Create(System.Object data)
    {
        // Accepts either an iterator or a ValueList2; any other object, null included, leads to
        // the IOException below.
        IRecordIterator iterator = data as IRecordIterator;

        if (iterator != null)
            return new ValueReader2(iterator);

        ValueList2 list = data as ValueList2;
        if (list != null)
            return new ValueReader2(list.GetIterator());

        throw new System.IO.IOException(StringTable.Get(1245997350) + StringUtil.GetTypeName(data));
    }

    public IntegerValue Descriptor()
    {
        return this.descriptor;
    }

    public IRecordReader2 GetSdp()
    {
        // Each call advances the shared iterator, so calls to this method and to ReadLlf take
        // elements in sequence with the ordered reads.
        return (IRecordReader2)this.iterator.Next();
    }

    public LlfResult ReadLlf()
    {
        return new LlfResult((IRecordIterator)this.iterator.Next());
    }

    /// <summary>
    ///     Updates internal state of the reader, must be called first.
    /// </summary>
    public IRecordReader2 ReadFirst()
    {
        this.firstRead = true;
        // The element is always consumed from the iterator, even when it is not a range containing
        // 0.
        this.current = this.iterator.Next();

        ICounterRange range = this.current as ICounterRange;
        if (range != null && range.Contains(0))
        {
            // When the element is a range containing 0, its record is returned and current is
            // cleared so ReadSecond fetches a new element; otherwise the element stays in current
            // for ReadSecond.
            IRecordReader2 record = (IRecordReader2)range.Get(false, 17);
            this.current = null;
            return record;
        }

        return null;
    }

    /// <summary>
    ///     Updates internal state of the reader, must be called second.
    /// </summary>
    public IRecordReader2 ReadSecond()
    {
        // Calling this before ReadFirst throws instead of reading out of order.
        if (this.firstRead == false)
            throw new System.IO.IOException(StringTable.Get(1245997307));

        this.secondRead = true;

        // Reuses the element ReadFirst left behind; only fetches a new one when ReadFirst consumed
        // its element.
        if (this.current == null)
            this.current = this.iterator.Next();

        ICounterRange range = this.current as ICounterRange;
        if (range != null && range.Contains(1))
        {
            IRecordReader2 record = (IRecordReader2)range.Get(false, 17);
            this.current = null;
            return record;
        }

        return null;
    }

    public IRecordReader2 PeekCurrent()
    {
        // Both earlier reads must have run, whether or not they returned a record.
        if (this.firstRead == false || this.secondRead == false)
            throw new System.IO.IOException(StringTable.Get(1245997277));

        if (this.current == null)
            this.current = this.iterator.Next();

        // current is not cleared here, so repeated calls return the same element.
        return (IRecordReader2)this.current;
    }
}

internal sealed class TextFormFieldData : BorderStyleTarget
{
    public TextFormFieldData()
    {
    }

    /// <summary>
    /// One shared defaults instance built once; GetDefaults returns it for every instance of this
    /// type.
    /// </summary>
    private static readonly TextFormFieldData defaults = CreateDefaults();
    protected override BorderStyleTarget GetDefaults() => defaults;

    internal string BookmarkName()
    {
        return (string)this.GetAttr(21120);
    }

    internal void SetBookmarkName(string value)
    {
        // Null is rejected before storing, and overlong text is cut to 20 characters. Example: a
        // 25-character name keeps its first 20.
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        this.SetAttr(21120, Truncate(value, 20));
    }

    internal bool Enabled()
    {
        return (bool)this.GetAttr(21080);
    }

    internal void SetEnabled(bool value)
    {
        this.SetAttr(21080, value);
    }

    internal bool CalcOnExit()
    {
        return (bool)this.GetAttr(21000);
    }

    internal void SetCalcOnExit(bool value)
    {
        this.SetAttr(21000, value);
    }

    internal string DefaultText()
    {
        return (string)this.GetAttr(21090);
    }

    internal void SetDefaultText(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Default text is capped at 32 characters; longer values are silently shortened.
        this.SetAttr(21090, Truncate(value, 32));
    }

    internal string EntryMacro()
    {
        return (string)this.GetAttr(21100);
    }

    internal void SetEntryMacro(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Entry macro names share the 32-character cap used for default text.
        this.SetAttr(21100, Truncate(value, 32));
    }

    internal bool EntryMacroEnabled()
    {
        return (bool)this.GetAttr(21112);
    }

    internal void SetEntryMacroEnabled(bool value)
    {
        this.SetAttr(21112, value);
    }

    internal string ExitMacro()
    {
        return (string)this.GetAttr(21110);
    }

    internal void SetExitMacro(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Exit macro names allow up to 255 characters, unlike the 32 for entry macros.
        this.SetAttr(21110, Truncate(value, 255));
    }

    internal bool ExitMacroEnabled()
    {
        return (bool)this.GetAttr(21132);
    }

    internal void SetExitMacroEnabled(bool value)
    {
        this.SetAttr(21132, value);
    }

    internal string HelpText()
    {
        return (string)this.GetAttr(21130);
    }

    internal void SetHelpText(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Help text is capped at 138 characters.
        this.SetAttr(21130, Truncate(value, 138));
    }

    internal int MaxLength()
    {
        return (int)this.GetAttr(21160);
    }

    internal void SetMaxLength(int value)
    {
        this.SetAttr(21160, value);
    }

    internal ZenbeMex.Fields.TextFormFieldType Type()
    {
        return (ZenbeMex.Fields.TextFormFieldType)this.GetAttr(21170);
    }

    internal void SetType(ZenbeMex.Fields.TextFormFieldType value)
    {
        this.SetAttr(21170, value);
    }

    internal string StatusText()
    {
        return (string)this.GetAttr(21140);
    }

    internal void SetStatusText(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Status text is capped at 255 characters.
        this.SetAttr(21140, Truncate(value, 255));
    }

    internal string FormatString()
    {
        return (string)this.GetAttr(21150);
    }

    internal void SetFormatString(string value)
    {
        ArgumentGuard.NotNull(value, StringTable.Get(1247080929));

        // Format strings are capped at 64 characters.
        this.SetAttr(21150, Truncate(value, 64));
    }

    internal bool FillInEnabled()
    {
        return (bool)this.GetAttr(21040);
    }

    internal void SetFillInEnabled(bool value)
    {
        this.SetAttr(21040, value);
    }

    internal int MaxWidth()
    {
        return (int)this.GetAttr(21030);
    }

    internal void SetMaxWidth(int value)
    {
        this.SetAttr(21030, value);
    }

    internal bool Readonly()
    {
        return (bool)this.GetAttr(21020);
    }

    internal void SetReadonly(bool value)
    {
        this.SetAttr(21020, value);
    }

    internal bool Locked()
    {
        return (bool)this.GetAttr(21010);
    }

    internal void SetLocked(bool value)
    {
        this.SetAttr(21010, value);
    }

    internal bool IsLockedSet()
    {
        // Asks HasAttr for the key Locked reads, unlike Locked, which returns a value even when
        // the defaults supply it.
        return this.HasAttr(21010);
    }

    internal int Width()
    {
        return (int)this.GetAttr(21050);
    }

    internal void SetWidth(int value)
    {
        this.SetAttr(21050, value);
    }

    internal int Spacing()
    {
        return (int)this.GetAttr(21070);
    }

    internal void SetSpacing(int value)
    {
        this.SetAttr(21070, value);
    }

    internal bool IsSpacingSet()
    {
        // Asks HasAttr for the spacing key, in the same way IsLockedSet does for the lock key.
        return this.HasAttr(21070);
    }

    internal ZenbeMex.Fields.DropDownItemCollection DropDownItems()
    {
        // The default for this key is null, so the collection is created on first access and
        // stored; later calls return that same collection.
        ZenbeMex.Fields.DropDownItemCollection list = (ZenbeMex.Fields.DropDownItemCollection)this.GetAttr(21060);
        if (list == null)
        {
            list = new ZenbeMex.Fields.DropDownItemCollection();
            this.SetAttr(21060, list);
        }

        return list;
    }

    #region Utility

    private static string Truncate(string source, int maxCount)
    {
        // Callers have already rejected null; strings at or under the limit are returned as they
        // are.
        if (source.Length > maxCount)
            return source.Substring(0, maxCount);
        else
            return source;
    }

    private static TextFormFieldData CreateDefaults()
    {
        TextFormFieldData ps = new TextFormFieldData();

        // Each key read by the accessors gets a default here, so getters can cast without a null
        // check except for the drop-down list.
        ps.SetDefaultAttr(21000, false);
        ps.SetDefaultAttr(21010, false);
        ps.SetDefaultAttr(21020, false);
        ps.SetDefaultAttr(21030, 20);
        ps.SetDefaultAttr(21040, true);
        ps.SetDefaultAttr(21050, 0);
        ps.SetDefaultAttr(21060, null);
        ps.SetDefaultAttr(21070, 0);
        ps.SetDefaultAttr(21080, true);
        ps.SetDefaultAttr(21090, string.Empty);
        ps.SetDefaultAttr(21100, string.Empty);
        ps.SetDefaultAttr(21110, string.Empty);
        ps.SetDefaultAttr(21112, false);
        ps.SetDefaultAttr(21120, string.Empty);
        ps.SetDefaultAttr(21130, string.Empty);
        ps.SetDefaultAttr(21132, false);
        ps.SetDefaultAttr(21140, string.Empty);
        ps.SetDefaultAttr(21150, string.Empty);
        ps.SetDefaultAttr(21160, 0);
        ps.SetDefaultAttr(21170, ZenbeMex.Fields.TextFormFieldType.Regular);

        return ps;
    }
    #endregion
}

/// <summary>
/// Abstract contract: a pairwise calculation on two words with explicit lengths, plus total,
/// average and summary values, all left to subclasses.
/// </summary>
internal abstract class Measurement : IMeasureProvider
{
    public abstract double Calculate(string wordA, int wordALength, string wordB, int wordBLength);
    public abstract double GetTotal();
    public abstract double GetAverage();
    public abstract string GetSummary();
}

/// <summary>
///     Chained character buffer; each appended part starts where the previous one ends.
/// </summary>
internal sealed class CharCursor : CharSequenceBase<char>
{
    /// <summary>
    /// A cursor built directly starts at position 0; appended cursors start where their predecessor
    /// ends.
    /// </summary>
    public CharCursor(in ArraySpan<char> buffer)
    {
        this.SetBuffer(buffer);
        this.SetStart(0L);
    }

    public CharCursor Append(in ArraySpan<char> buffer)
    {
        // Example: a cursor starting at 0 with 5 chars ends at 5, so the appended cursor starts at
        // 5; appending 3 more chars from it gives a next start of 8.
        CharCursor cursor = new CharCursor(buffer);
        cursor.SetStart(this.GetEnd());

        // The new cursor is linked as this one's next and returned, so further appends should be
        // made on the returned tail.
        this.SetNext(cursor);
        return cursor;
    }

    public CharCursor AppendText(string text)
    {
        ArraySpan<char> buffer = ArrayUtils.FromString(text);
        return this.Append(buffer);
    }

    private long GetEnd()
    {
        // Computed as long so positions summed across many buffers stay in a 64-bit range.
        return (this.GetStart() + this.GetBuffer().Length());
    }
}

internal sealed class LayoutContainer : LayoutBase3
{
    public Layout2 Layout;

    public LayoutContainer()
    {
        this.Layout = new Layout2();
    }

    public LayoutContainer(int srcPos, int destPos)
    {
        // The positions are passed to Layout2 as destPos then srcPos, the reverse of this
        // constructor's parameter order.
        this.Layout = new Layout2(destPos, srcPos);
    }

    public override string ToString()
    {
        // With a null Layout, the null-conditional yields null and the concatenation adds nothing
        // after the separator.
        return base.ToString() + StringTable.Get(1247422361) + this.Layout?.ToString();
    }
}

internal class FormatState3 : ElementBase
{
    private int level;
    private bool hidden;
    private int position;
    private bool italic;
    private bool underline;
    private bool strike;
    private bool caps;
    private bool shadow;
    private readonly BorderFormat borders;
    private readonly ImageSlots shading;
    private readonly PaddingSet spacing;
    private int depth;
    private string title;

    internal FormatState3()
    {
        this.shading = new ImageSlots();
        this.borders = new BorderFormat();
        this.spacing = new PaddingSet();

        // Position starts at -1 and level at 1; the other flags start false.
        this.SetPosition(-1);
        this.SetLevel(1);
        this.SetHidden(false);
        this.SetShadow(false);
    }

    /// <summary>
    /// Only shading, borders and spacing are copied; level, position, text flags, depth and title
    /// keep this instance's values.
    /// </summary>
    internal void CopyFrom(FormatState3 container)
    {
        this.CopyFrom(container.Shading());
        this.CopyFrom(container.Borders());
        this.CopyFrom(container.Spacing());
    }

    private void CopyFrom(ImageSlots container)
    {
        // The target objects are readonly, so values are copied into them one component at a time
        // rather than by replacing the objects.
        this.Shading().First(container.First());
        this.Shading().Second(container.Second());
        this.Shading().Third(container.Third());
        this.Shading().Fourth(container.Fourth());
    }

    private void CopyFrom(BorderFormat container)
    {
        // Borders copy four sides: left and right from the horizontal pair, top and bottom from
        // the vertical pair.
        this.Borders().Horizontal().Left(container.Horizontal().Left());
        this.Borders().Horizontal().Right(container.Horizontal().Right());
        this.Borders().Vertical().Top(container.Vertical().Top());
        this.Borders().Vertical().Bottom(container.Vertical().Bottom());
    }

    private void CopyFrom(PaddingSet container)
    {
        this.Spacing().Left(container.Left());
        this.Spacing().Top(container.Top());
        this.Spacing().Right(container.Right());
        this.Spacing().Bottom(container.Bottom());
    }

    internal int Level()
    {
        return this.level;
    }

    internal void SetLevel(int format)
    {
        this.level = format;
    }

    internal bool IsHidden()
    {
        return this.hidden;
    }

    internal void SetHidden(bool tables)
    {
        this.hidden = tables;
    }

    internal int Position()
    {
        return this.position;
    }

    internal void SetPosition(int value)
    {
        this.position = value;
    }

    internal bool Italic()
    {
        return this.italic;
    }

    internal void SetItalic(bool font)
    {
        this.italic = font;
    }

    internal bool Underline()
    {
        return this.underline;
    }

    internal void SetUnderline(bool color)
    {
        this.underline = color;
    }

    internal bool Strike()
    {
        return this.strike;
    }

    internal void SetStrike(bool fonts)
    {
        this.strike = fonts;
    }

    internal bool Caps()
    {
        return this.caps;
    }

    internal void SetCaps(bool cssImages)
    {
        this.caps = cssImages;
    }

    internal bool Shadow()
    {
        return this.shadow;
    }

    internal void SetShadow(bool notes)
    {
        this.shadow = notes;
    }

    internal BorderFormat Borders()
    {
        return this.borders;
    }

    internal ImageSlots Shading()
    {
        return this.shading;
    }

    internal PaddingSet Spacing()
    {
        return this.spacing;
    }

    internal int Depth()
    {
        return this.depth;
    }

    internal void SetDepth(int buildVersion)
    {
        this.depth = buildVersion;
    }

    internal string Title()
    {
        return this.title;
    }

    internal void SetTitle(string operations)
    {
        this.title = operations;
    }
}

internal sealed class ExpressionNode2<T0> : INodeTree where T0 : struct
{
    private string title;
    private System.Collections.Generic.List<INodeTree> children;
    private readonly IGenericResolver<T0> evaluator;

    /// <summary>
    ///     Initializes an instance of the type.
    /// </summary>
    internal ExpressionNode2(string title, IGenericResolver<T0> evaluator, System.Collections.Generic.List<INodeTree> children)
    {
        this.SetTitle(title);
        this.evaluator = evaluator;
        // A null list is replaced with an empty list, so GetChildren returns non-null unless
        // SetChildren is later given null.
        this.SetChildren(children ?? new System.Collections.Generic.List<INodeTree>());
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public System.Collections.Generic.List<INodeTree> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(System.Collections.Generic.List<INodeTree> value)
    {
        this.children = value;
    }

    internal IGenericResolver<T0> GetEvaluator()
    {
        return this.evaluator;
    }

    public DataReference Resolve(DataReference reference, ComputeOptions options)
    {
        // Both resolve methods hand the work to the evaluator unchanged.
        return this.GetEvaluator().ResolveValue(reference, options);
    }

    public DataReference ResolveAll(System.Collections.Generic.List<DataReference> references, ComputeOptions options)
    {
        return this.GetEvaluator().ResolveValues(references, options);
    }

    public bool HasChildren()
    {
        // The result depends only on the evaluator's type, not on how many entries the children
        // list holds.
        return (this.GetEvaluator() is StructBinding<T0>);
    }
}

internal sealed class BinaryPayload7 : LayoutOptionsBase
{
    private byte[] data;

    public BinaryPayload7(PayloadTarget target, byte[] data) : base(false, target)
    {
        // The incoming array is passed through ByteUtil.Clone before being stored.
        this.data = ByteUtil.Clone(data);
    }

    /// <summary>
    ///     Returns a copy of the data.
    /// </summary>
    public byte[] GetData()
    {
        // The stored array is passed through ByteUtil.Clone again before it is returned.
        return ByteUtil.Clone(this.data);
    }

    /// <summary>
    ///     Returns a copy of the data.
    /// </summary>
    public byte[] GetDataClone()
    {
        // Delegates to GetData, so both methods give the same result.
        return this.GetData();
    }
}
