/*
 * Groups several small, independent helpers used elsewhere in the program. They cover key and
 * modifier translation, a visitor wrapper node, a ratio helper, a stream that writes to two
 * buffers, and PDF layout names. They also include a table walker that tracks nested tables and
 * merged cells on a stack, a building-block search over glossary documents, and a value type over
 * 16-bit code points split into a group byte and an index byte. No state is shared between the
 * classes, and only TableWalker and BuildingBlockLocator depend on the order of calls.
 */
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Static translation between two key enumerations and two modifier representations; it holds no
/// state.
/// </summary>
internal sealed class CodeConverter2
{
    /// <summary>
    /// Maps one KeyUsage value to its CharCode by a direct switch. Most cases keep the same member
    /// name, so adding a key to one enum needs a matching case here.
    /// </summary>
    public static CharCode ToKeyCode(KeyUsage usage)
    {
        switch (usage)
        {
            case KeyUsage.Escape:
                return CharCode.Escape;
            case KeyUsage.F1:
                return CharCode.F1;
            case KeyUsage.F2:
                return CharCode.F2;
            case KeyUsage.F3:
                return CharCode.F3;
            case KeyUsage.F4:
                return CharCode.F4;
            case KeyUsage.F5:
                return CharCode.F5;
            case KeyUsage.F6:
                return CharCode.F6;
            case KeyUsage.F7:
                return CharCode.F7;
            case KeyUsage.F8:
                return CharCode.F8;
            case KeyUsage.F9:
                return CharCode.F9;
            case KeyUsage.F10:
                return CharCode.F10;
            case KeyUsage.F11:
                return CharCode.F11;
            case KeyUsage.F12:
                return CharCode.F12;
            case KeyUsage.F13:
                return CharCode.F13;
            case KeyUsage.F14:
                return CharCode.F14;
            case KeyUsage.F15:
                return CharCode.F15;
            case KeyUsage.F16:
                return CharCode.F16;
            case KeyUsage.F17:
                return CharCode.F17;
            case KeyUsage.F18:
                return CharCode.F18;
            case KeyUsage.F19:
                return CharCode.F19;
            case KeyUsage.F20:
                return CharCode.F20;
            case KeyUsage.F21:
                return CharCode.F21;
            case KeyUsage.F22:
                return CharCode.F22;
            case KeyUsage.F23:
                return CharCode.F23;
            case KeyUsage.F24:
                return CharCode.F24;
            case KeyUsage.D0:
                return CharCode.D0;
            case KeyUsage.D1:
                return CharCode.D1;
            case KeyUsage.D2:
                return CharCode.D2;
            case KeyUsage.D3:
                return CharCode.D3;
            case KeyUsage.D4:
                return CharCode.D4;
            case KeyUsage.D5:
                return CharCode.D5;
            case KeyUsage.D6:
                return CharCode.D6;
            case KeyUsage.D7:
                return CharCode.D7;
            case KeyUsage.D8:
                return CharCode.D8;
            case KeyUsage.D9:
                return CharCode.D9;
            case KeyUsage.A:
                return CharCode.A;
            case KeyUsage.B:
                return CharCode.B;
            case KeyUsage.C:
                return CharCode.C;
            case KeyUsage.D:
                return CharCode.D;
            case KeyUsage.E:
                return CharCode.E;
            case KeyUsage.F:
                return CharCode.F;
            case KeyUsage.G:
                return CharCode.G;
            case KeyUsage.H:
                return CharCode.H;
            case KeyUsage.I:
                return CharCode.I;
            case KeyUsage.J:
                return CharCode.J;
            case KeyUsage.K:
                return CharCode.K;
            case KeyUsage.L:
                return CharCode.L;
            case KeyUsage.M:
                return CharCode.M;
            case KeyUsage.N:
                return CharCode.N;
            case KeyUsage.O:
                return CharCode.O;
            case KeyUsage.P:
                return CharCode.P;
            case KeyUsage.Q:
                return CharCode.Q;
            case KeyUsage.R:
                return CharCode.R;
            case KeyUsage.S:
                return CharCode.S;
            case KeyUsage.T:
                return CharCode.T;
            case KeyUsage.U:
                return CharCode.U;
            case KeyUsage.V:
                return CharCode.V;
            case KeyUsage.W:
                return CharCode.W;
            case KeyUsage.X:
                return CharCode.X;
            case KeyUsage.Y:
                return CharCode.Y;
            case KeyUsage.Z:
                return CharCode.Z;
            case KeyUsage.Tab:
                return CharCode.Tab;
            case KeyUsage.CapsLock:
                return CharCode.CapsLock;
            case KeyUsage.LeftControl:
                return CharCode.LeftControl;
            case KeyUsage.LeftShift:
                return CharCode.LeftShift;
            case KeyUsage.LeftAlt:
                return CharCode.LeftAlt;
            case KeyUsage.Menu:
                return CharCode.Menu;
            // The GUI keys take the differently named Windows codes, so these two mappings cannot
            // be found by matching names.
            case KeyUsage.LeftGui:
                return CharCode.LeftWindows;
            case KeyUsage.RightGui:
                return CharCode.RightWindows;
            case KeyUsage.Space:
                return CharCode.Space;
            case KeyUsage.RightAlt:
                return CharCode.RightAlt;
            // Application and Menu both yield CharCode.Menu, so converting back cannot tell them
            // apart.
            case KeyUsage.Application:
                return CharCode.Menu;
            case KeyUsage.RightControl:
                return CharCode.RightControl;
            case KeyUsage.RightShift:
                return CharCode.RightShift;
            case KeyUsage.Enter:
                return CharCode.Enter;
            case KeyUsage.Backspace:
                return CharCode.Backspace;
            case KeyUsage.Semicolon:
                return CharCode.Semicolon;
            case KeyUsage.Slash:
                return CharCode.Slash;
            case KeyUsage.Grave:
                return CharCode.Grave;
            case KeyUsage.LeftBracket:
                return CharCode.LeftBracket;
            case KeyUsage.Backslash:
                return CharCode.Backslash;
            case KeyUsage.RightBracket:
                return CharCode.RightBracket;
            case KeyUsage.Quote:
                return CharCode.Quote;
            case KeyUsage.Equals:
                return CharCode.Equals;
            case KeyUsage.Comma:
                return CharCode.Comma;
            case KeyUsage.Minus:
                return CharCode.Minus;
            case KeyUsage.Period:
                return CharCode.Period;
            case KeyUsage.Home:
                return CharCode.Home;
            case KeyUsage.End:
                return CharCode.End;
            case KeyUsage.Delete:
                return CharCode.Delete;
            case KeyUsage.PageUp:
                return CharCode.PageUp;
            case KeyUsage.PageDown:
                return CharCode.PageDown;
            case KeyUsage.Pause:
                return CharCode.Pause;
            case KeyUsage.NumLock:
                return CharCode.NumLock;
            case KeyUsage.ScrollLock:
                return CharCode.ScrollLock;
            case KeyUsage.PrintScreen:
                return CharCode.PrintScreen;
            case KeyUsage.Clear:
                return CharCode.Clear;
            case KeyUsage.Insert:
                return CharCode.Insert;
            case KeyUsage.Help:
                return CharCode.Help;
            case KeyUsage.Keypad0:
                return CharCode.Keypad0;
            case KeyUsage.Keypad1:
                return CharCode.Keypad1;
            case KeyUsage.Keypad2:
                return CharCode.Keypad2;
            case KeyUsage.Keypad3:
                return CharCode.Keypad3;
            case KeyUsage.Keypad4:
                return CharCode.Keypad4;
            case KeyUsage.Keypad5:
                return CharCode.Keypad5;
            case KeyUsage.Keypad6:
                return CharCode.Keypad6;
            case KeyUsage.Keypad7:
                return CharCode.Keypad7;
            case KeyUsage.Keypad8:
                return CharCode.Keypad8;
            case KeyUsage.Keypad9:
                return CharCode.Keypad9;
            case KeyUsage.KeypadDecimal:
                return CharCode.KeypadDecimal;
            case KeyUsage.KeypadAdd:
                return CharCode.KeypadAdd;
            case KeyUsage.KeypadSubtract:
                return CharCode.KeypadSubtract;
            case KeyUsage.KeypadDivide:
                return CharCode.KeypadDivide;
            case KeyUsage.KeypadMultiply:
                return CharCode.KeypadMultiply;
            case KeyUsage.KeypadEnter:
                return CharCode.KeypadEnter;
            case KeyUsage.Up:
                return CharCode.Up;
            case KeyUsage.Down:
                return CharCode.Down;
            case KeyUsage.Left:
                return CharCode.Left;
            case KeyUsage.Right:
                return CharCode.Right;
            // Any usage without a case, including ones added to KeyUsage later, becomes
            // CharCode.None rather than throwing.
            default:
                {
                    return CharCode.None;
                }

        }
    }

    /// <summary>
    /// Builds the modifier flags by testing each mask on its own and OR-ing in the matching flag.
    /// </summary>
    public static ModifierKeys ToFlags(ModifierState state)
    {
        ModifierKeys flags = ModifierKeys.None;
        // A mask counts as pressed if any of its bits is set. For example, a state with bits in
        // ControlMask and ShiftMask yields Control | Shift, and a state with none of the three
        // masks yields None.
        flags |= ((((state & ModifierState.AltMask)) != 0 ? ModifierKeys.Alt : ModifierKeys.None));
        flags |= ((((state & ModifierState.ControlMask)) != 0 ? ModifierKeys.Control : ModifierKeys.None));
        flags |= ((((state & ModifierState.ShiftMask)) != 0 ? ModifierKeys.Shift : ModifierKeys.None));
        return flags;
    }
}
/// <summary>
/// Composite node that carries a FieldKind6 alongside its own children and announces itself to
/// visitors around the normal traversal.
/// </summary>
internal sealed class NodeWrapper2 : CompositeNode5
{
    private readonly FieldKind6 wrappedNode;

    public NodeWrapper2(FieldKind6 node)
    {
        wrappedNode = node;
    }

    /// <summary>
    /// The visitor gets a start call, then the base traversal, then an end call, so anything
    /// visited in between can be tied to this wrapper. Changing the order would break that pairing.
    /// </summary>
    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.VisitNodeWrapperStart(this);
        base.Accept(visitor);
        visitor.VisitNodeWrapperEnd(this);
    }

    public FieldKind6 GetWrappedNode()
    {
        return wrappedNode;
    }
}
/// <summary>
/// Scales a value by a ratio.
/// </summary>
internal sealed class ProportionCalculator : ITernaryFunction
{
    public double Apply(double value, double numerator, double denominator)
    {
        // Multiplies before dividing. For example, (10, 3, 4) gives 30 / 4 = 7.5. With double
        // arithmetic, a zero denominator gives infinity or NaN instead of an exception.
        return value * numerator / denominator;
    }
}
/// <summary>
/// Byte buffer that sends every write to two underlying buffers and returns both contents joined,
/// first then second.
/// </summary>
internal sealed class PairedStream : IByteBuffer2
{
    protected readonly IPacket context;
    protected readonly IBitSetReader key;
    protected readonly IByteBuffer2 firstStream;
    protected readonly IByteBuffer2 secondStream;

    /// <summary>
    /// Takes the bit-set key from the packet header. Only this constructor sets the packet context
    /// that Read needs for synchronization.
    /// </summary>
    internal PairedStream(IPacket packet, IByteBuffer2 first, IByteBuffer2 second)
    {
        context = packet;
        key = packet.Header();
        firstStream = first;
        secondStream = second;
    }

    /// <summary>
    /// Reads the two halves from slots 1 and 2 of the reader. The context stays null, so Read never
    /// synchronizes a stream made this way.
    /// </summary>
    public PairedStream(IBitSetReader reader)
    {
        key = reader;
        firstStream = reader.ReadSlot(1);
        secondStream = reader.ReadSlot(2);
    }

    /// <summary>
    /// Copy constructor: it shares the context and key but slices both buffers, so the copy reads
    /// and writes through its own views.
    /// </summary>
    public PairedStream(PairedStream other)
    {
        context = other.context;
        key = other.key;
        firstStream = other.firstStream.Slice();
        secondStream = other.secondStream.Slice();
    }

    /// <summary>
    /// The same bytes go to both buffers in the same order, so both halves receive identical input.
    /// </summary>
    public void Write(byte[] buffer, int offset, int count)
    {
        firstStream.Write(buffer, offset, count);
        secondStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Returns the first buffer's bytes followed by the second buffer's bytes.
    /// </summary>
    public byte[] Read()
    {
        if (context != null)
        {
            // Synchronization runs only when a packet context exists and ArrayHelper.IsPaired
            // accepts it, and always before either buffer is read.
            if (ArrayHelper.IsPaired(context))
            {
                PacketSynchronizer.Synchronize(context, firstStream, secondStream);
            }
        }

        return ByteArrayHelper.Concat(firstStream.Read(), secondStream.Read());
    }

    /// <summary>
    /// Produces an independent view through the copy constructor, which slices each half.
    /// </summary>
    public IByteBuffer2 Slice()
    {
        return new PairedStream(this);
    }

    public void Flush()
    {
        firstStream.Flush();
        secondStream.Flush();
    }
}
internal sealed class PlaceholderType
{
}
/// <summary>
/// Turns a PdfPageLayout value into the name string taken from the string table.
/// </summary>
internal sealed class PdfPageLayoutNames
{
    public static string ToPdfLayoutName(PdfPageLayout layout)
    {
        switch (layout)
        {
            case PdfPageLayout.SinglePage:
                return StringTable2.Lookup(-2076674196);
            case PdfPageLayout.OneColumn:
                return StringTable2.Lookup(-2076674157);
            case PdfPageLayout.TwoColumnLeft:
                return StringTable2.Lookup(-2076674173);
            case PdfPageLayout.TwoColumnRight:
                return StringTable2.Lookup(-2076674121);
            case PdfPageLayout.TwoPageLeft:
                return StringTable2.Lookup(-2076674086);
            case PdfPageLayout.TwoPageRight:
                return StringTable2.Lookup(-2076674104);
            // Layouts without a case throw NotImplementedException, with the layout's name
            // appended to the message, instead of falling back to a default.
            default:
                {
                    throw new NotImplementedException(StringTable2.Lookup(-2076674051) + layout.ToString());
                }

        }
    }
}
/// <summary>
/// Base for walkers that follow a document's tables in visit order. It keeps a TableLayoutBuilder
/// per open table so subclasses receive row, cell and structure callbacks for every grid position,
/// including merged cells.
/// </summary>
internal abstract class TableWalker
{
    /// <summary>
    /// One layout state per nested table. The top of the stack is the innermost table currently
    /// being walked.
    /// </summary>
    private readonly Stack<TableLayoutBuilder> tableStates;
    /// <summary>
    /// When true, entering a row or cell that belongs to a table other than the current one pushes
    /// a fresh state positioned at that row or cell. This lets a walk start in the middle of a
    /// table.
    /// </summary>
    private readonly bool resyncOnEntry;

    protected TableWalker(bool resync)
    {
        resyncOnEntry = resync;
        tableStates = new Stack<TableLayoutBuilder>();
    }

    protected abstract void OnTableStart(Table table);

    protected abstract void OnTableEnd(Table table, bool isOutermost);

    protected abstract void OnRowStart(Row row);

    protected abstract void OnRowEnd(Row row);

    protected abstract void OnCellEnd();

    protected abstract void OnStructureStart();

    /// <summary>
    /// Pushes a state for the table and resets its row index before telling the subclass, so the
    /// subclass already sees the new state as current.
    /// </summary>
    internal void EnterTable(Table table)
    {
        PushTable(table);
        CurrentTableState().ResetRowIndex();
        OnTableStart(table);
    }

    /// <summary>
    /// The outermost flag is computed before the pop. A count of one means this is the only open
    /// table.
    /// </summary>
    internal void ExitTable(Table table)
    {
        OnTableEnd(table, tableStates.Count == 1);
        tableStates.Pop();
    }

    /// <summary>
    /// Positions the walk on the row, then emits callbacks for the merged cells at its start until
    /// it reaches a real cell or the row's end.
    /// </summary>
    internal void EnterRow(Row row)
    {
        if (NeedsRowResync(row))
        {
            SyncToRow(row);
        }

        OnRowStart(row);
        CurrentTableState().ResetColumn();
        // Each merged grid position gets a cell end and a structure start, then the column
        // advances. For example, a row whose first two positions are merged gets two pairs before
        // the first real cell is entered.
        while (!(CurrentTableState().GetCurrentCell() == null))
        {
            if (!CurrentTableState().GetCurrentCell().IsMerged())
            {
                break;
            }

            OnCellEnd();
            OnStructureStart();
            CurrentTableState().AdvanceColumn();
        }
    }

    /// <summary>
    /// Closes the row by running through its trailing grid positions and then moving the state to
    /// the next row.
    /// </summary>
    internal void ExitRow(Row row)
    {
        // Any positions left at this point must be merged ones. A real cell that was never entered
        // means the calls went out of order.
        while (!(CurrentTableState().GetCurrentCell() == null))
        {
            if (!CurrentTableState().GetCurrentCell().IsMerged())
            {
                // Throws InvalidOperationException when a non-merged cell remains unvisited.
                throw new InvalidOperationException(StringTable2.Lookup(-2076251597));
            }

            OnCellEnd();
            OnStructureStart();
            CurrentTableState().AdvanceColumn();
        }

        OnRowEnd(row);
        CurrentTableState().AdvanceRow();
    }

    /// <summary>
    /// Optionally resyncs to the cell's table and position, then signals the end of the previous
    /// cell.
    /// </summary>
    internal void EnterCell(Cell cell)
    {
        if (NeedsCellResync(cell))
        {
            SyncToCell(cell);
        }

        OnCellEnd();
    }

    /// <summary>
    /// Starts a new structure and moves to the next grid column. Column tracking therefore depends
    /// on this being called once per position.
    /// </summary>
    internal void EnterParagraph()
    {
        OnStructureStart();
        CurrentTableState().AdvanceColumn();
    }

    internal bool HasOpenTables()
    {
        return tableStates.Count != 0;
    }

    /// <summary>
    /// Reads a column width from the current layout and converts it with
    /// UnitConverter.TwipsToPoints.
    /// </summary>
    protected double GetWidthAt(int index)
    {
        return UnitConverter.TwipsToPoints(CurrentTableState().GetColumnWidth(index));
    }

    /// <summary>
    /// Peeks at the innermost state. Stack.Peek throws InvalidOperationException if no table is
    /// open, so callers need a prior EnterTable or a resync.
    /// </summary>
    protected TableLayoutBuilder CurrentTableState()
    {
        return tableStates.Peek();
    }

    /// <summary>
    /// Resync is needed only when the option is on and either no table is open or the current state
    /// belongs to a different table object, compared by reference.
    /// </summary>
    private bool NeedsRowResync(Row row)
    {
        bool result;
        if (resyncOnEntry)
        {
            if (HasOpenTables())
            {
                result = !(object.ReferenceEquals(CurrentTableState().GetTable(), row.ParentTable));
            }
            else
            {
                result = true;
            }
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Pushes a new state for the row's table, without popping anything, and advances rows until it
    /// reaches the row or runs past the last one.
    /// </summary>
    private void SyncToRow(Row row)
    {
        TableLayoutBuilder state = PushTable(row.ParentTable);
        state.ResetRowIndex();
        // The loop stops at a null current row, so a row not found in its table leaves the state
        // past the end rather than looping forever.
        while (!(state.GetCurrentRow() == null || object.ReferenceEquals(state.GetCurrentRow().GetRow(), row)))
        {
            state.AdvanceRow();
        }
    }

    /// <summary>
    /// Same rule as the row check, applied to the cell's parent table.
    /// </summary>
    private bool NeedsCellResync(Cell cell)
    {
        bool result;
        if (resyncOnEntry)
        {
            if (HasOpenTables())
            {
                result = !(object.ReferenceEquals(CurrentTableState().GetTable(), cell.GetParentTable()));
            }
            else
            {
                result = true;
            }
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Syncs to the cell's row first, then advances columns until the current cell wraps this cell
    /// or the row ends.
    /// </summary>
    private void SyncToCell(Cell cell)
    {
        SyncToRow(cell.ParentRow);
        CurrentTableState().ResetColumn();
        while (!(CurrentTableState().GetCurrentCell() == null || object.ReferenceEquals(CurrentTableState().GetCurrentCell().GetCell(), cell)))
        {
            CurrentTableState().AdvanceColumn();
        }
    }

    /// <summary>
    /// Each state expands merged cells, so merged positions are visited as grid cells. The
    /// merged-cell loops in EnterRow and ExitRow depend on this.
    /// </summary>
    private TableLayoutBuilder PushTable(Table table)
    {
        TableLayoutBuilder state = new TableLayoutBuilder(table, TableBuildOptions.ExpandMergedCells);
        tableStates.Push(state);
        return state;
    }
}
/// <summary>
/// Cipher-specific exception with the usual constructor set of the CryptoException3 base.
/// </summary>
[Serializable]
internal sealed class CipherException2 : CryptoException3
{
    public CipherException2() : base()
    {
    }

    public CipherException2(string message) : base(message)
    {
    }

    public CipherException2(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor, which the Serializable attribute needs so the exception can be
    /// rebuilt from serialized data.
    /// </summary>
    protected CipherException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
/// <summary>
/// Writer that discards text frame shapes and reports no pending output.
/// </summary>
internal sealed class IgnoringHandler : DocumentWriter
{
    public override void WriteNode(TextFrameShape shape)
    {
    }

    public override bool HasPendingOutput
    {
        get
        {
            return false;
        }
    }
}
/// <summary>
/// Shape-option parser that handles three kinds of named options and ignores every other name.
/// </summary>
internal sealed class FieldUpdateHandler : ShapeOptionsParser
{
    /// <summary>
    /// Must be set through SetUpdater before an option matching the third name arrives, or the
    /// Apply call fails on null.
    /// </summary>
    private CellBorderWriter updater;

    internal void SetUpdater(CellBorderWriter writer)
    {
        updater = writer;
    }

    /// <summary>
    /// Compares the option name by ordinal string equality against strings from the string table
    /// and routes it to one handler.
    /// </summary>
    protected override void ApplyOption(string name, DocumentWriter3 writer, SectionProperties properties, bool primaryFlag, bool secondaryFlag)
    {
        if (name == StringTable2.Lookup(-2076403860) || name == StringTable2.Lookup(-2076409032))
        {
            // For the first pair of names, a header or footer is added only when both flags are
            // false. If either flag is set, the option is skipped.
            if (primaryFlag || secondaryFlag)
            {
                return;
            }

            HeaderFooterBuilder.AddHeaderFooter(writer);
            return;
        }

        if (name == StringTable2.Lookup(-2076409054) || name == StringTable2.Lookup(-2076409007))
        {
            // The writer and properties are cast to ReaderContext and PropertyMap. If their
            // runtime types differ, the casts throw InvalidCastException.
            SettingsParser.ReadDocumentProperties((ReaderContext)(object)writer, name, (PropertyMap)properties);
            return;
        }

        if (name == StringTable2.Lookup(-2076357921))
        {
            updater.Apply(writer, properties);
        }
    }
}
internal sealed class HostException : Exception
{
    public HostException()
    {
    }

    public HostException(string message) : base(message)
    {
    }
}
/// <summary>
/// Finds a named building block in the glossaries of a document and its templates, loading those
/// glossaries once on first use.
/// </summary>
internal sealed class BuildingBlockLocator
{
    private readonly Document document;
    /// <summary>
    /// Null until the first search. After that it holds the glossary list, so template path changes
    /// made later are not seen.
    /// </summary>
    private List<GlossaryDocument> glossaries;

    internal BuildingBlockLocator(Document source)
    {
        document = source;
    }

    /// <summary>
    /// Returns the first match in load order, which is the document, then the attached template,
    /// then the built-in template paths in order. Returns null when nothing matches.
    /// </summary>
    internal BuildingBlock FindBuildingBlock(string name)
    {
        LoadGlossaries();
        foreach (GlossaryDocument glossary in glossaries)
        {
            BuildingBlock block = FindInGlossary(glossary, name);
            if (block != null)
                return block;
        }
        return null;
    }

    /// <summary>
    /// A block matches only if it belongs to a gallery and its name equals the requested one,
    /// ignoring case. Blocks with NoGallery are never returned.
    /// </summary>
    private static BuildingBlock FindInGlossary(GlossaryDocument glossary, string name)
    {
        foreach (BuildingBlock block in glossary.BuildingBlocks)
        {
            if (block.Gallery != BuildingBlockGallery.NoGallery && StringHelper.EqualsIgnoreCase(block.Name, name))
                return block;
        }
        return null;
    }

    private void LoadGlossaries()
    {
        if (glossaries != null)
            return;
        // The initial capacity is the number of built-in paths plus two: one for the document
        // itself and one for the attached template.
        glossaries = new List<GlossaryDocument>(document.FieldOptions.BuiltInTemplatesPaths.Length + 2);
        AddGlossary(document);
        LoadTemplate(document.AttachedTemplate);
        foreach (string path in document.FieldOptions.BuiltInTemplatesPaths)
            LoadTemplate(path);
    }

    /// <summary>
    /// Loads a template from a path and adds its glossary. Paths that StringHelper.IsValid rejects
    /// are skipped.
    /// </summary>
    private void LoadTemplate(string path)
    {
        if (!StringHelper.IsValid(path))
            return;
        // Any failure to open or load a template is swallowed, so one bad template only drops that
        // template's glossary from the search.
        try
        {
            using (Stream stream = Document.OpenTemplateStream(path, document.ResourceLoadingCallback, false))
            {
                Document template = new Document(stream, (LoadOptions)null, false);
                AddGlossary(template);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Documents without a glossary add nothing, so the list may hold fewer entries than were
    /// loaded.
    /// </summary>
    private void AddGlossary(Document source)
    {
        if (source.GlossaryDocument != null)
            glossaries.Add(source.GlossaryDocument);
    }
}
/// <summary>
/// Immutable 16-bit code with a high byte used as a group and a low byte used as an index. Group 3
/// orders by rising index. Group 254 orders by falling index, so within it 0xFEFF comes before
/// 0xFEFD, which comes before 0xFEFC.
/// </summary>
internal sealed class EffectFormat
{
    /// <summary>
    /// Named instances: 0x300 to 0x304 are group 3 with indexes 0 to 4. The three FE codes are
    /// group 254 with indexes 255, 253 and 252.
    /// </summary>
    public static readonly EffectFormat CombiningGrave = new EffectFormat(768, StringTable2.Lookup(-2077845147));
    public static readonly EffectFormat CombiningAcute = new EffectFormat(0x301, StringTable2.Lookup(-2077845097));
    public static readonly EffectFormat CombiningCircumflex = new EffectFormat(770, StringTable2.Lookup(-2077845119));
    public static readonly EffectFormat CombiningTilde = new EffectFormat(0x303, StringTable2.Lookup(-2077845069));
    public static readonly EffectFormat CombiningMacron = new EffectFormat(0x304, StringTable2.Lookup(-2077845075));
    public static readonly EffectFormat ByteOrderMark = new EffectFormat(0xFEFF, StringTable2.Lookup(-2077845025));
    public static readonly EffectFormat ReservedMarkerFD = new EffectFormat(0xFEFD, StringTable2.Lookup(-2077845048));
    public static readonly EffectFormat ReservedMarkerFC = new EffectFormat(0xFEFC, StringTable2.Lookup(-2077844999));
    /// <summary>
    /// Aliases of the constants above. Static initializers run in textual order, so these must stay
    /// below the fields they copy, or they would be null.
    /// </summary>
    internal static readonly EffectFormat OpeningSpecialMark = ByteOrderMark;
    internal static readonly EffectFormat OpeningCombiningMark = CombiningGrave;
    internal static readonly EffectFormat ClosingSpecialMark = ReservedMarkerFD;
    internal static readonly EffectFormat ClosingCombiningMark = CombiningMacron;
    internal static readonly EffectFormat RepeatSpecialMark = ByteOrderMark;
    internal static readonly EffectFormat RepeatCombiningMark = CombiningGrave;
    internal static readonly EffectFormat EndSpecialMark = ReservedMarkerFD;
    internal static readonly EffectFormat EndCombiningMark = CombiningMacron;
    private readonly int code;
    private readonly string label;

    /// <summary>
    /// Keeps only the low 16 bits of the value. For example, 0x1FEFF is stored as 0xFEFF.
    /// </summary>
    private EffectFormat(int value, string text)
    {
        code = value & 0xFFFF;
        label = text;
    }

    /// <summary>
    /// True if any array element has the same code. A null array or null format gives false.
    /// </summary>
    public static bool ContainsAny(EffectFormat[] formats, EffectFormat format)
    {
        if (formats != null)
        {
            if (format != null)
            {
                int i = 0;
                while (!(i >= formats.Length))
                {
                    if (format.HasSameCode(formats[i]))
                    {
                        return true;
                    }

                    i += 1;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Picks the group-254 element with the highest raw index byte, using plain integer comparison
    /// rather than the reversed group order. Null or empty input gives null.
    /// </summary>
    public static EffectFormat FindLargestSpecial(EffectFormat[] formats)
    {
        EffectFormat result = null;
        if (formats != null)
        {
            int i = 0;
            while (!(i >= formats.Length))
            {
                EffectFormat candidate = formats[i];
                if (candidate != null && candidate.IsSpecialGroup())
                {
                    if (result == null || candidate.GetIndex() > result.GetIndex())
                    {
                        result = candidate;
                    }
                }

                i += 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Picks the group-3 element with the lowest index, skipping null elements.
    /// </summary>
    public static EffectFormat FindSmallestCombining(EffectFormat[] formats)
    {
        EffectFormat result = null;
        if (formats != null)
        {
            int i = 0;
            while (!(i >= formats.Length))
            {
                EffectFormat candidate = formats[i];
                if (candidate != null && candidate.IsCombiningGroup())
                {
                    if (result == null || candidate.GetIndex() < result.GetIndex())
                    {
                        result = candidate;
                    }
                }

                i += 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Picks the group-254 element with the lowest raw index byte. For example, among FF, FD and FC
    /// it returns FC.
    /// </summary>
    public static EffectFormat FindSmallestSpecial(EffectFormat[] formats)
    {
        EffectFormat result = null;
        if (formats != null)
        {
            int i = 0;
            while (!(i >= formats.Length))
            {
                EffectFormat candidate = formats[i];
                if (candidate != null && candidate.IsSpecialGroup())
                {
                    if (result == null || candidate.GetIndex() < result.GetIndex())
                    {
                        result = candidate;
                    }
                }

                i += 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Picks the group-3 element with the highest index.
    /// </summary>
    public static EffectFormat FindLargestCombining(EffectFormat[] formats)
    {
        EffectFormat result = null;
        if (formats != null)
        {
            int i = 0;
            while (!(i >= formats.Length))
            {
                EffectFormat candidate = formats[i];
                if (candidate != null && candidate.IsCombiningGroup())
                {
                    if (result == null || candidate.GetIndex() > result.GetIndex())
                    {
                        result = candidate;
                    }
                }

                i += 1;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the group-aware comparisons, so only group-254 values from FF through FD qualify. FC is
    /// outside, since it orders after FD.
    /// </summary>
    internal static bool IsWithinSpecialSpan(EffectFormat format)
    {
        return format != null && format.IsGreaterOrEqual(OpeningSpecialMark) && format.IsLessOrEqual(ClosingSpecialMark);
    }

    internal static bool IsWithinCombiningSpan(EffectFormat format)
    {
        return format != null && format.IsGreaterOrEqual(RepeatSpecialMark) && format.IsLessOrEqual(EndSpecialMark);
    }

    /// <summary>
    /// Compares raw code values, so any code from 0x300 to 0x304 inclusive qualifies.
    /// </summary>
    internal static bool IsWithinOpeningBand(EffectFormat format)
    {
        if (format == null)
        {
            return false;
        }

        int value = format.GetCodeValue();
        return value >= OpeningCombiningMark.GetCodeValue() && value <= ClosingCombiningMark.GetCodeValue();
    }

    internal static bool IsWithinRepeatBand(EffectFormat format)
    {
        if (format == null)
        {
            return false;
        }

        int value = format.GetCodeValue();
        return value >= RepeatCombiningMark.GetCodeValue() && value <= EndCombiningMark.GetCodeValue();
    }

    /// <summary>
    /// Lists this value and every predecessor down to last, inclusive. For example, Tilde to Acute
    /// gives Tilde, Circumflex, Acute. The call throws if last is null, in another group, or
    /// ordered after this value.
    /// </summary>
    public EffectFormat[] GetRangeTo(EffectFormat last)
    {
        if (!IsGreaterOrEqual(last))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077845014), StringTable2.Lookup(-2077845444));
        }

        System.Collections.Generic.List<EffectFormat> range = new System.Collections.Generic.List<EffectFormat>();
        range.Add(this);
        EffectFormat current = this;
        // Steps with GetPrevious. In group 254, the step from FD goes straight to FF because
        // FromGroupAndIndex rejects index 254.
        while (!current.HasSameCode(last))
        {
            current = current.GetPrevious();
            range.Add(current);
        }

        return range.ToArray();
    }

    public int GetCodeValue()
    {
        return code;
    }

    /// <summary>
    /// High byte of the code. For example, 0xFEFD gives 254.
    /// </summary>
    public int GetGroup()
    {
        return (code >> 8) & 0xFF;
    }

    public int GetIndex()
    {
        return code & 0xFF;
    }

    public string GetLabel()
    {
        return label;
    }

    /// <summary>
    /// Group 254 is the special group, whose comparisons run in reverse.
    /// </summary>
    public bool IsSpecialGroup()
    {
        return this.GetGroup() == 254;
    }

    public bool IsFirstCombining()
    {
        return this == CombiningGrave;
    }

    public bool IsCombiningGroup()
    {
        return this.GetGroup() == 3;
    }

    /// <summary>
    /// Group-3 values map to themselves. The three named group-254 values map to Circumflex, Tilde
    /// and Macron. Anything else returns null.
    /// </summary>
    public EffectFormat GetCanonical()
    {
        int group = this.GetGroup();
        switch (group)
        {
            case 3:
                return this;
            case 254:
                switch (this.GetIndex())
                {
                    case 255:
                        return CombiningCircumflex;
                    case 253:
                        return CombiningTilde;
                    case 252:
                        return CombiningMacron;
                    default:
                        {
                            return null;
                        }

                }

            default:
                {
                    return null;
                }

        }
    }

    /// <summary>
    /// Moves one step forward in the group's order. Group 3 counts up to index 255. Group 254
    /// counts down and jumps from 255 to FD to skip 254, returning null at index 0.
    /// </summary>
    public EffectFormat GetNext()
    {
        int group = this.GetGroup();
        int index = this.GetIndex();
        switch (group)
        {
            case 3:
                if (index == 255)
                {
                    return null;
                }

                return FromGroupAndIndex(group, index + 1);
            case 254:
                switch (index)
                {
                    case 0:
                        return null;
                    case 255:
                        return ReservedMarkerFD;
                    default:
                        {
                            return FromGroupAndIndex(group, index - 1);
                        }

                }

            default:
                {
                    return null;
                }

        }
    }

    /// <summary>
    /// Mirror of GetNext: group 3 counts down to 0, and group 254 counts up, going from FD to FF
    /// and returning null at FF.
    /// </summary>
    public EffectFormat GetPrevious()
    {
        int group = this.GetGroup();
        int index = this.GetIndex();
        switch (group)
        {
            case 3:
                if (index == 0)
                {
                    return null;
                }

                return FromGroupAndIndex(group, index - 1);
            case 254:
                switch (index)
                {
                    case 253:
                        return ByteOrderMark;
                    case 255:
                        return null;
                    default:
                        {
                            return FromGroupAndIndex(group, index + 1);
                        }

                }

            default:
                {
                    return null;
                }

        }
    }

    /// <summary>
    /// Comparisons between different groups, or with null, are false in both directions, so neither
    /// value orders before the other.
    /// </summary>
    public bool IsLessThan(EffectFormat other)
    {
        if (other == null || this.GetGroup() != other.GetGroup())
        {
            return false;
        }

        int difference = this.GetIndex() - other.GetIndex();
        if (!IsSpecialGroup())
        {
            return difference < 0;
        }
        else
        {
            return difference > 0;
        }
    }

    public bool IsLessOrEqual(EffectFormat other)
    {
        if (other == null || this.GetGroup() != other.GetGroup())
        {
            return false;
        }

        int difference = this.GetIndex() - other.GetIndex();
        if (!IsSpecialGroup())
        {
            return difference <= 0;
        }
        else
        {
            return difference >= 0;
        }
    }

    public bool IsGreaterOrEqual(EffectFormat other)
    {
        if (other == null || this.GetGroup() != other.GetGroup())
        {
            return false;
        }

        int difference = this.GetIndex() - other.GetIndex();
        if (!IsSpecialGroup())
        {
            return difference >= 0;
        }
        else
        {
            return difference <= 0;
        }
    }

    public bool IsGreaterThan(EffectFormat other)
    {
        if (other == null || this.GetGroup() != other.GetGroup())
        {
            return false;
        }

        int difference = this.GetIndex() - other.GetIndex();
        if (!IsSpecialGroup())
        {
            return difference > 0;
        }
        else
        {
            return difference < 0;
        }
    }

    /// <summary>
    /// Equality and hashing both use the stored code only, so labels do not affect equality.
    /// </summary>
    public override bool Equals(object obj)
    {
        return this == obj || (obj is EffectFormat && ((EffectFormat)obj).HasSameCode(this));
    }

    public bool HasSameCode(EffectFormat other)
    {
        return other != null && code == other.code;
    }

    public override int GetHashCode()
    {
        return code;
    }

    /// <summary>
    /// Returns the named instance for known pairs and builds a new one otherwise, so callers should
    /// compare with Equals rather than by reference.
    /// </summary>
    public static EffectFormat FromGroupAndIndex(int group, int index)
    {
        switch (group)
        {
            case 3:
                switch (index)
                {
                    case 0:
                        return CombiningGrave;
                    case 1:
                        return CombiningAcute;
                    case 2:
                        return CombiningCircumflex;
                    case 3:
                        return CombiningTilde;
                    case 4:
                        return CombiningMacron;
                    default:
                        {
                            return Create(group, index, StringTable2.Lookup(-2077845463));
                        }

                }

            case 254:
                switch (index)
                {
                    case 255:
                        return ByteOrderMark;
                    case 254:
                        // Index 254 in the special group is rejected outright, which is why the
                        // stepping methods skip it.
                        throw new ArgumentException(StringTable2.Lookup(-2077845465));
                    case 253:
                        return ReservedMarkerFD;
                    case 252:
                        return ReservedMarkerFC;
                    default:
                        {
                            return Create(group, index, StringTable2.Lookup(-2077845387));
                        }

                }

            default:
                {
                    return Create(group, index, StringTable2.Lookup(-2076496570));
                }

        }
    }

    public EffectFormat[] AsArray()
    {
        return new EffectFormat[] { this };
    }

    public override string ToString()
    {
        return label;
    }

    private static void ValidateByte(int value)
    {
        if (!ArrayHelper.IsByte(value))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077845406), StringTable2.Lookup(-2077845366));
        }
    }

    /// <summary>
    /// Checks that both parts fit in a byte, then labels the code as the prefix plus a separator
    /// plus four upper-case hex digits.
    /// </summary>
    private static EffectFormat Create(int group, int index, string prefix)
    {
        ValidateByte(group);
        ValidateByte(index);
        int value = (group << 8) | index;
        // OR-ing 0x10000 forces five hex digits, and dropping the first keeps four zero-padded
        // ones. For example, group 3 and index 5 give 0x10305, which becomes "0305".
        string hex = Convert.ToString(0x10000 | value, 16).Substring(1).ToUpperInvariant();
        return new EffectFormat(value, prefix + StringTable2.Lookup(-2077845369) + hex);
    }
}
