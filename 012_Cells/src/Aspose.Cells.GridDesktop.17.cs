/*
 * Gathers several independent internal helpers. These are a layout node with a bit-flag word, a
 * builder for a fixed 24-byte page-setup record, a buffer that tracks which byte ranges are still
 * unwritten, and an ASN.1 choice between a full and a relative name. Others are a cell-evaluation
 * wrapper around a cloned result factory, and a descriptor that splits a defined name's formula
 * into book, sheet and range parts and serializes them in one of two tagged layouts. The rest are
 * a block-buffering hash transform, a tree node that can mark its ancestors, checks and removal
 * for a workbook's embedded project data, a two-byte value, and prefix/suffix date-time writers.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// CopyFrom and Equals here deal only with flags and Critical on top of what the base class does;
/// none of the Coefficient fields are read or written by this class's own methods.
/// </summary>
internal sealed class ExtensionFlagState : LayoutNode
{
    internal bool Critical;
    internal float Coefficient1;
    internal float Coefficient2;
    internal float Coefficient3;
    internal float Coefficient4;
    internal float Coefficient5;
    internal float Coefficient6;
    internal float Coefficient7;
    internal float Coefficient8;
    internal float Coefficient9;
    internal float Coefficient10;
    internal float Coefficient11;
    internal float Coefficient12;
    /// <summary>
    /// Bit word that SetFlag can only add bits to; nothing here clears a bit once it is set.
    /// </summary>
    private int flags;

    internal ExtensionFlagState(Workbook workbook, LayoutNode parent, ConfigSource config) : base(workbook, parent, config)
    {
        Critical = false;
    }

    /// <summary>
    /// True when any bit of the mask is set, not all of them: flags 0b0101 with mask 0b0110 gives
    /// true.
    /// </summary>
    internal bool HasFlag4(int flag)
    {
        return (flags & flag) != 0;
    }

    internal void SetFlag(int flag)
    {
        flags |= flag;
    }

    internal override void CopyFrom(LayoutNode source, CopyContext context)
    {
        // The direct cast throws InvalidCastException when source is another LayoutNode type.
        ExtensionFlagState other = (ExtensionFlagState)source;
        flags = other.flags;
        Critical = other.Critical;
        base.CopyFrom(source, context);
    }

    public override bool Equals(object obj)
    {
        ExtensionFlagState other = obj as ExtensionFlagState;
        if (other == null)
        {
            return false;
        }

        // Both the base comparison and the two local fields must agree; a null or different-type
        // argument already returned false above.
        if (base.Equals(obj) && flags == other.flags && Critical == other.Critical)
        {
            return true;
        }

        return false;
    }
}
/// <summary>
/// Builds a 24-byte payload: four 4-byte margins at 0–15, a 2-byte scale at 16, a 2-byte option
/// word at 18 and four 0xFF bytes at 20.
/// </summary>
internal sealed class HeaderBlock2 : RecordBase3
{
    internal HeaderBlock2(PageSetup setup)
    {
        recordType = 652;
        data = new byte[24];
        ushort options = 0;
        // Margins are written only for custom margins, and bit 1 is added only when the margin
        // mode is 0; otherwise bytes 0–15 stay zero.
        if (setup.HasCustomMargins())
        {
            if (setup.GetMarginMode() == 0)
            {
                options |= 1;
            }

            System.Array.Copy(System.BitConverter.GetBytes(setup.GetLeftMargin()), 0, data, 0, 4);
            System.Array.Copy(System.BitConverter.GetBytes(setup.GetTopMargin()), 0, data, 4, 4);
            System.Array.Copy(System.BitConverter.GetBytes(setup.GetRightMargin()), 0, data, 8, 4);
            System.Array.Copy(System.BitConverter.GetBytes(setup.GetBottomMargin()), 0, data, 12, 4);
        }
        else {
            // Bit 2 marks the no-custom-margin case, so bits 1 and 2 are never both set.
            options |= 2;
        }

        // Scale goes into bytes 16–17 as a ushort, and bit 16 flags that it is present; a default
        // scale leaves those bytes zero. Example: custom margins in mode 0, default scale and
        // horizontal centering give options 1|4 = 5.
        if (!setup.IsDefaultScale())
        {
            System.Array.Copy(System.BitConverter.GetBytes((ushort)setup.GetScale()), 0, data, 16, 2);
            options |= 16;
        }

        if (setup.IsCenterHorizontally())
        {
            options |= 4;
        }

        if (setup.IsCenterVertically())
        {
            options |= 32;
        }

        // BitConverter follows the machine's byte order, which is little-endian on the usual .NET
        // platforms.
        System.Array.Copy(System.BitConverter.GetBytes(options), 0, data, 18, 2);
        System.Array.Copy(new byte[]{255, 255, 255, 255}, 0, data, 20, 4);
    }
}
internal sealed partial class ByteRangeBuffer
{
    /// <summary>
    /// Fill byte the buffer was created for; FillRange ignores calls made with any other value.
    /// </summary>
    private readonly byte fill;
    private readonly byte[] data;
    /// <summary>
    /// Half-open [start, end) ranges that have not been written yet, kept in ascending,
    /// non-overlapping order; at first a single range covers the whole buffer.
    /// </summary>
    private readonly System.Collections.IList ranges = StreamUtil.CreateArrayList();

    internal ByteRangeBuffer(byte fill, int size)
    {
        this.fill = fill;
        data = new byte[size];
        ranges.Add(new ByteRangeBuffer.ByteRange(0, size));
    }

    internal byte GetFill()
    {
        return fill;
    }

    /// <summary>
    /// The bytes are handed out only after every range has been filled; while anything is still
    /// unwritten the result is null.
    /// </summary>
    internal byte[] GetData()
    {
        if (ranges.Count == 0)
        {
            return data;
        }

        return null;
    }

    /// <summary>
    /// Copies the part of source that maps to [start, start+count) into the still-unwritten ranges
    /// and shrinks, splits or removes those ranges. Bytes that were already written are left as
    /// they are.
    /// </summary>
    internal void FillRange(byte fill, int size, byte[] source, int sourceOffset, int start, int count)
    {
        ByteRangeBuffer.ByteRange range;
        int i, from, to;
        int end = start + count;
        // The call is silently ignored when the fill byte or the declared size differ from this
        // buffer's, or when the span runs past the end.
        if (this.fill != fill || (data.Length != size || end > size))
        {
            return;
        }

        // A zero-length write only drops a leading empty [0,0) range, the one a zero-size buffer
        // starts with, so that GetData can then succeed.
        if (count == 0)
        {
            if (start == 0 && ranges.Count > 0 && ((ByteRangeBuffer.ByteRange)ranges[0]).GetEnd() == 0)
            {
                ranges.RemoveAt(0);
            }

            return;
        }

        // Ranges are sorted, so the scan can stop at the first range that begins at or after end;
        // ranges that end at or before start are skipped by the overlap test.
        for (i = 0; i < ranges.Count; i++)
        {
            range = (ByteRangeBuffer.ByteRange)ranges[i];
            if (range.GetStart() >= end)
            {
                break;
            }

            if (range.GetEnd() > start)
            {
                from = System.Math.Max(range.GetStart(), start);
                to = System.Math.Min(range.GetEnd(), end);
                int length = to - from;
                // Source index sourceOffset + (from - start) lines source up with the overlapping
                // window, so a write that starts inside a range still copies the matching bytes.
                System.Array.Copy(source, sourceOffset + from - start, data, from, length);
                // If the write covers the range's head, the range is removed or its start is moved
                // to to. i-- keeps the index on the element that shifts into the removed slot.
                if (from == range.GetStart())
                {
                    if (to == range.GetEnd())
                    {
                        ranges.RemoveAt(i--);
                    }
                    else {
                        range.SetStart(to);
                    }
                }
                else
                {
                    // Example: range [0,10) with start 3 and count 4 gives from 3 and to 7. The
                    // tail [7,10) is inserted after it and the range becomes [0,3). i is moved
                    // onto the inserted tail, so the next pass starts beyond it.
                    if (to != range.GetEnd())
                    {
                        ranges.Insert(i = i + 1, new ByteRangeBuffer.ByteRange(to, range.GetEnd()));
                    }

                    range.SetEnd(from);
                }
            }
        }
    }

    /// <summary>
    /// Marks the whole buffer as unwritten again; the bytes already in data are not cleared.
    /// </summary>
    internal void Reset()
    {
        ranges.Clear();
        ranges.Add(new ByteRangeBuffer.ByteRange(0, data.Length));
    }

    private sealed partial class ByteRange
    {
        /// <summary>
        /// Inclusive start and exclusive end, as the constructor's (0, size) range shows.
        /// </summary>
        private int start;
        private int end;

        internal ByteRange(int start, int end)
        {
            this.start = start;
            this.end = end;
        }
    }
}
/// <summary>
/// Holds a name and an ordered list of name/value attributes.
/// </summary>
internal sealed class NamedValueSet
{
    private System.Collections.Generic.List<StyleAttribute> items;
    private string name;

    public NamedValueSet(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// The list is created on first access, and the same live list is returned every time, so
    /// callers' changes go straight into this set.
    /// </summary>
    internal System.Collections.Generic.List<StyleAttribute> GetHeaderList()
    {
        if (items == null)
        {
            items = new System.Collections.Generic.List<StyleAttribute>();
        }

        return items;
    }

    /// <summary>
    /// Appends in call order; a repeated name is added again, not replaced.
    /// </summary>
    public void Add2(string name, string value)
    {
        StyleAttribute item = new StyleAttribute(name, value);
        GetHeaderList().Add(item);
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    public System.Collections.Generic.List<StyleAttribute> GetHeaderItems()
    {
        return GetHeaderList();
    }
}
internal sealed class AltNameChoice : SerializableBase, IEncodable
{
    private GeneralNames fullName;
    private ElementSet relativeName;

    public AltNameChoice(GeneralNames fullName)
    {
        this.fullName = fullName;
    }

    private AltNameChoice(Source source)
    {
        // A count of 0 selects the full-name choice and 1 the relative-name choice; any other
        // count is rejected.
        if (source.GetCount() == 0)
        {
            fullName = GeneralNames.GetInstance(source, false);
            return;
        }

        if (source.GetCount() == 1)
        {
            relativeName = ElementSet.FromAsn1Object(source, false);
            return;
        }

        throw new System.ArgumentException(StringPool.Lookup(-188232586), StringPool.Lookup(-188232620));
    }

    /// <summary>
    /// An existing instance is returned as is, and a Source is decoded through the private
    /// constructor. Any other value, including null, ends in an exception.
    /// </summary>
    public static AltNameChoice GetInstance(object obj)
    {
        if (obj is AltNameChoice)
        {
            return (AltNameChoice)obj;
        }

        if (obj is Source)
        {
            return new AltNameChoice(Source.Cast(obj));
        }

        throw new System.ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188232615));
    }

    /// <summary>
    /// Unwraps the tagged object and resolves its inner value through the object overload.
    /// </summary>
    public static AltNameChoice GetInstance(Source source, bool isExplicit)
    {
        return GetInstance((object)source.GetInner());
    }

    public GeneralNames GetFullName()
    {
        return fullName;
    }

    public override Asn1Object GetIdentity()
    {
        // fullName is checked first, so the relative-name branch is reached only when fullName is
        // null.
        if (fullName != null)
        {
            return new AsnContextTag(false, 0, fullName);
        }

        // Context tag 0 holds the full name and tag 1 the relative name; exactly one of the two
        // fields is set.
        return new AsnContextTag(false, 1, relativeName);
    }
}
/// <summary>
/// Feeds cell values into a private clone of a result factory, whose state is resolved lazily
/// against the current Target.
/// </summary>
internal sealed class ResumableChannel : CellReferenceBase, CellCursor2, ElementBase
{
    /// <summary>
    /// Clone owned by this channel; the non-suspended Wrap overloads change it in place and return
    /// it.
    /// </summary>
    private readonly ResultFactory result;
    /// <summary>
    /// Factory state captured at construction and restored by CopyFrom.
    /// </summary>
    private readonly Cell2 savedState;
    /// <summary>
    /// True when the state in result must be resolved against Target before its next use.
    /// </summary>
    private bool stale;

    /// <summary>
    /// The factory itself is not changed: its state is saved, then the clone starts from the Empty2
    /// sentinel input and the given state.
    /// </summary>
    public ResumableChannel(EvalContext context, ResultFactory factory, int row, int column, Cell2 state) : base(context, row, column)
    {
        savedState = factory.GetState();
        result = factory.Clone();
        result.SetInput((Cell2)ArgumentSentinels.Empty2);
        result.SetState(state);
        stale = true;
    }

    /// <summary>
    /// The new channel reuses this channel's result as its factory, so it clones that object and
    /// saves its current state.
    /// </summary>
    public override ElementBase Wrap(EvalContext context)
    {
        EvalContext target = context ?? Target;
        return new ResumableChannel(target, result, RowIndex, ColumnIndex, result.GetState());
    }

    /// <summary>
    /// After the base copy the saved state is restored and marked stale, so the next Wrap resolves
    /// it against the new Target. Nothing is reset when no state was saved.
    /// </summary>
    public override void CopyFrom(EvalContext context)
    {
        base.CopyFrom(context);
        if (savedState != null)
        {
            result.SetState(savedState);
            stale = true;
        }
    }

    /// <summary>
    /// While suspended a separate clone is returned and the shared result is left alone. Otherwise
    /// the shared object is updated and returned, so a later call changes what an earlier caller
    /// holds.
    /// </summary>
    public Cell2 Wrap(Cell2 value)
    {
        if (Suspended)
        {
            ResultFactory copy = result.Clone();
            copy.SetInput(value);
            copy.SetState(result.GetState());
            return copy;
        }

        // The state is resolved at most once per stale marking; later calls reuse the resolved
        // state until CopyFrom marks it stale again.
        if (stale)
        {
            stale = false;
            result.SetState(result.GetState().Resolve(Target));
        }

        result.SetInput(value);
        result.Refresh();
        return result;
    }

    /// <summary>
    /// With checkPending set, a pending value yields null before any evaluation. Without it, a
    /// suspended channel returns an unevaluated clone for a pending value.
    /// </summary>
    public Cell2 Wrap(Cell2 value, bool checkPending)
    {
        if (checkPending)
        {
            if (value.IsPending(Target, true))
                return null;
        }
        else if (Suspended && value.IsPending(Target, true))
        {
            ResultFactory copy = result.Clone();
            copy.SetInput(value);
            copy.SetState(result.GetState());
            return copy;
        }

        if (stale)
        {
            stale = false;
            result.SetState(result.GetState().Resolve(Target));
        }

        result.SetInput(value);
        result.Refresh();
        // Evaluation runs against Target after the same lazy state resolution as the one-argument
        // overload.
        Cell2 evaluated = result.Evaluate(Target);
        // Any number that IsZero reports is swapped for the shared NumberValue.Zero instance.
        if (evaluated.IsNumber())
        {
            if (((NumberValue)evaluated).IsZero())
                return NumberValue.Zero;
        }

        return evaluated;
    }
}
/// <summary>
/// Describes where a defined name points and serializes that as one of two tagged records: 81 for a
/// simple row/column range, 82 for address text.
/// </summary>
internal sealed class MarshalDescriptor
{
    internal string Assembly;
    internal string Suffix;
    /// <summary>
    /// Stays true unless Initialize finds a formula shape that cannot be held as a plain range.
    /// </summary>
    internal bool IsSimple = true;
    internal bool IsMarshaled;
    internal string Address;
    internal CellRange6 Range;
    internal string ModuleName;
    internal string Source;
    internal NameFormula Owner;

    internal MarshalDescriptor(NameFormula owner)
    {
        Owner = owner;
        Initialize();
    }

    /// <summary>
    /// Counts 4 header bytes, then 6 range bytes or 3 plus the address length (doubled for text
    /// that is not single-byte), then 2, then the sheet name. Example: a simple entry with
    /// single-byte Assembly "Sheet1" gives 4+6+2+(1+6+1) = 20.
    /// </summary>
    internal int ComputeLength()
    {
        int length = 4;
        if (IsSimple)
        {
            length += 6;
        }
        else
        {
            length += Address == null ? 0 : 3 + Address.Length;
            if (Address != null && !StringCodec.IsSingleByte(Address))
            {
                length += Address.Length;
            }
        }

        length += 2;
        if (Assembly != null)
        {
            length += 1 + Assembly.Length + 1;
            if (!StringCodec.IsSingleByte(Assembly))
            {
                length += Assembly.Length + 1;
            }
        }

        return length;
    }

    /// <summary>
    /// Returns the number of bytes written, taken from the offset movement of the chosen encoder.
    /// </summary>
    internal int Encode(byte[] buffer, int offset)
    {
        int start = offset;
        if (!IsSimple)
        {
            offset += EncodeComplex(buffer, offset);
        }
        else
        {
            offset += EncodeSimple(buffer, offset);
        }

        return offset - start;
    }

    internal int EncodeSimple(byte[] buffer, int offset)
    {
        int start = offset;
        // Bytes 0–1 hold the record tag, and bytes 2–3 are filled at the end with the body length.
        buffer[offset] = 81;
        buffer[offset + 1] = 0;
        offset += 4;
        // Rows are written as ushort values. The byte cast keeps only the low 8 bits of each
        // column, so columns above 255 wrap.
        System.Array.Copy(System.BitConverter.GetBytes((ushort)Range.FirstRow), 0, buffer, offset, 2);
        System.Array.Copy(System.BitConverter.GetBytes((ushort)Range.LastRow), 0, buffer, offset + 2, 2);
        buffer[offset + 4] = (byte)Range.FirstColumn;
        buffer[offset + 5] = (byte)Range.LastColumn;
        offset += 6;
        if (Assembly != null)
        {
            int nameStart = offset;
            StringCodec.Write(buffer, ref offset, Assembly);
            // The byte two past the name start, which StringCodec.Write put there, decides whether
            // one or two trailing bytes are skipped after the name.
            if (buffer[nameStart + 2] == 0)
            {
                offset++;
            }
            else {
                offset += 2;
            }
        }
        else {
            // Without a sheet name, two bytes are skipped without being written.
            offset += 2;
        }

        // The length excludes the 4-byte header. For example, a 20-byte record stores 16.
        System.Array.Copy(System.BitConverter.GetBytes((short)(offset - start - 4)), 0, buffer, start + 2, 2);
        return offset - start;
    }

    /// <summary>
    /// Same frame as EncodeSimple, but the address is written as text and no range bytes are added.
    /// </summary>
    internal int EncodeComplex(byte[] buffer, int offset)
    {
        int start = offset;
        buffer[offset] = 82;
        buffer[offset + 1] = 0;
        offset += 4;
        if (Address != null)
        {
            StringCodec.Write(buffer, ref offset, Address);
        }

        if (Assembly != null)
        {
            int nameStart = offset;
            StringCodec.Write(buffer, ref offset, Assembly);
            if (buffer[nameStart + 2] == 0)
            {
                offset++;
            }
            else {
                offset += 2;
            }
        }
        else {
            offset += 2;
        }

        System.Array.Copy(System.BitConverter.GetBytes((short)(offset - start - 4)), 0, buffer, start + 2, 2);
        return offset - start;
    }

    /// <summary>
    /// Puts square brackets around the file-name segment just before the first marker match. The
    /// segment starts after the last '/' or '\' before the marker, or at position 0 when there is
    /// none. Example: "dir/Book"+marker+rest becomes "dir/[Book]"+marker+rest.
    /// </summary>
    private string BracketBookName(string text)
    {
        if (text.IndexOf(StringPool.Lookup(-187720210)) == -1)
        {
            return text;
        }

        int index = text.IndexOf(StringPool.Lookup(-187720210));
        char[] chars = text.Substring(0, index).ToCharArray();
        int nameStart = chars.Length - 1;
        for (; nameStart >= 0; nameStart--)
        {
            char c = chars[nameStart];
            if (c == '\\' || c == '/')
            {
                break;
            }
        }

        nameStart++;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(text, 0, nameStart);
        builder.Append('[');
        builder.Append(text, nameStart, index - nameStart);
        builder.Append(']');
        TextUtil.AppendFrom(builder, text, index);
        return builder.ToString();
    }

    /// <summary>
    /// Fills Range, Address, Assembly, ModuleName and Source from the owning name. It parses the
    /// stored text when there is no compiled formula; otherwise it reads the formula's leading
    /// tokens and renders the formula to text.
    /// </summary>
    private void Initialize()
    {
        byte token;
        int bang;
        string text;
        Workbook3 book = Owner.owner.Parent.Workbook;
        // legacy is the negation of IsLegacyCompatibility. It selects the shorter formula header,
        // clamping to 65535 rows and 255 columns, and the sheet-name formatting below.
        bool legacy = !book.GetWorkbook().IsLegacyCompatibility();
        Range = default(CellRange6);
        int offset;
        string formula;
        byte[] data = Owner.GetFormula();
        int[] cell;
        string[] parts;
        CellRef externSheet;
        int open, lastBang;
        // Without formula bytes the text is used; empty text leaves every field at its default.
        if (data == null)
        {
            text = Owner.formulaText;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (legacy)
            {
                // The sheet part is everything before the last '!'. With no '!', lastBang + 1 is
                // 0, so Address is the whole text.
                lastBang = text.LastIndexOf('!');
                if (lastBang > -1)
                {
                    Assembly = ReferenceFormatter.ParseReference(text.Substring(0, lastBang));
                    Assembly = NameDefinition.FormatSheetName(Assembly, Flags.None);
                }

                Address = text.Substring(lastBang + 1);
            }
            else
            {
                if (Owner.sheetPrefix == StringPool.Lookup(-187905613) && text.IndexOf('[') == -1)
                {
                    text = BracketBookName(text);
                }

                // ParseReference yields module, sheet and address in that order; a null result
                // marks the name as not simple.
                parts = ReferenceFormatter.ParseReference(text, false);
                if (parts == null)
                {
                    IsSimple = false;
                    return;
                }

                ModuleName = parts[0];
                Assembly = parts[1];
                Address = parts[2];
                Source = Owner.sheetPrefix;
            }

            // Text with no ':' is read as a single cell. The parser returns -1 for a missing row
            // or column, and null makes the name not simple.
            if (Address.IndexOf(':') == -1)
            {
                cell = DateConverter3.ParseCell(Address.ToCharArray(), 0, Address.Length - 1, true, 1048575, 16383);
                if (cell != null)
                {
                    if (cell[0] != -1)
                    {
                        Range.FirstRow = cell[0];
                        Range.LastRow = Range.FirstRow;
                    }

                    if (cell[1] != -1)
                    {
                        Range.FirstColumn = cell[1];
                        Range.LastColumn = Range.FirstColumn;
                        return;
                    }
                }
                else {
                    IsSimple = false;
                    return;
                }
            }
            else {
                Range = CellRange6.Parse(Address);
                // Ranges are clamped to 65535 rows and 255 columns here, the largest values that
                // fit the ushort rows and byte columns EncodeSimple writes.
                if (legacy)
                {
                    if (Range.FirstRow > 65535)
                    {
                        Range.FirstRow = 65535;
                    }

                    if (Range.LastRow > 65535)
                    {
                        Range.LastRow = 65535;
                    }

                    if (Range.FirstColumn > 255)
                    {
                        Range.FirstColumn = 255;
                    }

                    if (Range.LastColumn > 255)
                    {
                        Range.LastColumn = 255;
                    }
                }
            }

            return;
        }

        // The formula's first token sits after a 4-byte header, or after a 2-byte header in the
        // legacy case.
        offset = 4;
        if (legacy)
        {
            offset = 2;
        }

        // Token 25 followed by 1, 64 or 65 is skipped as a 4-byte prefix so that the next switch
        // sees the real first token.
        if (data[offset] == 25)
        {
            token = data[offset + 1];
            if (token == 1 || token == 64 || token == 65)
            {
                offset += 4;
            }
        }

        int externIndex = -1;
        token = data[offset];
        // The listed token codes mark the name as not simple. The three in the second group also
        // carry a 16-bit extern-sheet index right after the token byte.
        switch (token)
        {
            case 24:
            case 35:
            case 67:
            case 99:
                IsSimple = false;
                break;
            case 57:
            case 89:
            case 121:
                IsSimple = false;
                externIndex = System.BitConverter.ToInt16(data, offset + 1);
                break;
        }

        bool isBookReference = false;
        NameEntry nameEntry;
        bool isSelfBook = false;
        if (externIndex != -1)
        {
            externSheet = book.GetExternSheets()[externIndex];
            // An extern-sheet entry whose first and last sheet are both 65534 counts as a
            // book-level reference. It is the workbook's own book when its book index equals the
            // self index.
            isBookReference = externSheet.FirstSheet == externSheet.LastSheet && externSheet.FirstSheet == 65534;
            if (isBookReference)
            {
                isSelfBook = externSheet.BookIndex == book.GetSelfBookIndex();
            }
        }

        formula = Owner.ToText(new FormatOptions2(book.GetWorkbook(), ParseMode2.Default));
        if (formula != null)
        {
            bang = formula.LastIndexOf('!');
            // Rendered text without '!' is taken whole as the address, with no sheet.
            if (bang == -1)
            {
                Address = formula;
                return;
            }

            // A trailing '!' gives a fixed pooled sheet value, or the first worksheet's name when
            // not legacy, and a fixed pooled address.
            if (bang == formula.Length - 1)
            {
                Assembly = StringPool.Lookup(-187722323);
                if (!legacy)
                {
                    Assembly = Owner.owner.Parent.Workbook[0].GetName();
                }

                Address = StringPool.Lookup(-187815492);
                return;
            }

            Assembly = formula.Substring(0, bang);
            // A quoted sheet part loses its first and last characters, which removes the
            // surrounding quotes.
            if (!string.IsNullOrEmpty(Assembly) && Assembly[0] == '\'')
            {
                Assembly = Assembly.Substring(1, Assembly.Length - 2);
            }

            Address = formula.Substring(bang + 1).Replace(StringPool.Lookup(-187745926), string.Empty);
            bang = Assembly.IndexOf(']');
            int close = bang;
            if (!legacy)
            {
                // A bracketed book prefix goes to ModuleName, joined with any text before '['.
                // Assembly keeps only the text after ']'.
                if (bang != -1)
                {
                    open = Assembly.IndexOf('[');
                    if (open == 0)
                    {
                        ModuleName = Assembly.Substring(1, bang - 1);
                    }
                    else {
                        ModuleName = string.Concat(Assembly.Substring(0, open), Assembly.Substring(open + 1, bang - open - 1));
                    }

                    ModuleName = ModuleName.Replace(StringPool.Lookup(-187721590), StringPool.Lookup(-187750150));
                    Assembly = Assembly.Substring(bang + 1);
                }
                else if (isBookReference)
                {
                    // Without brackets, a book-level reference puts either the workbook's source
                    // path or the rendered sheet text into ModuleName and clears Assembly.
                    if (isSelfBook)
                    {
                        ModuleName = book.GetWorkbook().GetSourcePath();
                        Assembly = null;
                    }
                    else {
                        ModuleName = Assembly;
                        Assembly = null;
                    }
                }
            }

            // For a non-simple name with no book and no sheet, a defined name matching Address
            // supplies the sheet. A non-zero sheet index is one-based, so 1 means book[0].
            if (!IsSimple && ModuleName == null)
            {
                if (Assembly == null || Assembly == string.Empty)
                {
                    nameEntry = book.GetNames().Find(Address);
                    if (nameEntry != null && nameEntry.GetSheetIndex() != 0)
                    {
                        Assembly = book[nameEntry.GetSheetIndex() - 1].GetName();
                    }
                }
            }

            // When legacy, a bracket-derived sheet name is formatted, and any other sheet name
            // gets a pooled prefix.
            if (legacy)
            {
                if (close != -1)
                {
                    Assembly = NameDefinition.FormatSheetName(Assembly, Flags.None);
                }
                else {
                    Assembly = string.Concat(StringPool.Lookup(-188082902), Assembly);
                }
            }

            if (!legacy && Assembly == StringPool.Lookup(-187722323))
            {
                Assembly = Owner.owner.Parent.Workbook[0].GetName();
            }

            // Only simple names parse Address into Range; other names leave Range at its default.
            if (IsSimple)
            {
                Range = CellRange6.Parse(Address);
            }
        }
    }
}
/// <summary>
/// Collects bytes into a buffer whose size is a whole multiple of the transform's hash size, and
/// passes full buffers to ComputeHash.
/// </summary>
internal sealed class BlockTransformBuffer
{
    internal byte[] Buffer;
    internal int Offset;
    internal IHashSource Transform;

    public BlockTransformBuffer(IHashSource transform, int size)
    {
        Transform = transform;
        if (size % transform.GetHashSize() != 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188456283));
        }

        Buffer = new byte[size];
    }

    /// <summary>
    /// Returns the bytes the transform wrote, which is 0 until this byte completes the buffer; the
    /// buffer is then hashed and reused from offset 0.
    /// </summary>
    public int TransformByte(byte value, byte[] output, int outputOffset)
    {
        int written = 0;
        Buffer[Offset++] = value;
        if (Offset == Buffer.Length)
        {
            written = Transform.ComputeHash(Buffer, 0, Buffer.Length, output, outputOffset);
            Offset = 0;
        }

        return written;
    }

    /// <summary>
    /// Fills and hashes the pending buffer, hashes the largest whole-buffer multiple straight from
    /// input, and keeps the rest. Example: buffer 16, Offset 10 and count 30 give gap 6 (buffer
    /// hashed), blocks 16 hashed directly, and 8 bytes buffered with Offset 8.
    /// </summary>
    public int TransformBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        if (count < 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188389398));
        }

        int written = 0;
        int gap = Buffer.Length - Offset;
        // Input that cannot fill the gap skips hashing entirely and is only appended below.
        if (count >= gap)
        {
            System.Array.Copy(input, inputOffset, Buffer, Offset, gap);
            written += Transform.ComputeHash(Buffer, 0, Buffer.Length, output, outputOffset);
            Offset = 0;
            count -= gap;
            inputOffset += gap;
            outputOffset += written;
            // blocks rounds the remaining count down to a multiple of Buffer.Length, so only whole
            // buffers' worth of input is hashed directly.
            int blocks = count - count % Buffer.Length;
            written += Transform.ComputeHash(input, inputOffset, blocks, output, outputOffset);
            count -= blocks;
            inputOffset += blocks;
        }

        if (count != 0)
        {
            System.Array.Copy(input, inputOffset, Buffer, Offset, count);
            Offset += count;
        }

        return written;
    }
}
/// <summary>
/// Tree node with a name, position, depth and a mark flag; children are listed on the parent in
/// creation order.
/// </summary>
internal sealed class ElementNode4
{
  internal string Name;
  internal int Position;
  internal ElementNode4 Parent;
  internal List<ElementNode4> Children;
  internal bool IsMarked;
  internal int Depth;

  internal ElementNode4(ElementNode4 parent, string name, int position, int depth, NodeFactory3 factory)
  {
    this.Parent = parent;
    // The name is JSON-escaped and then passed through factory.Intern before it is stored.
    this.Name = factory.Intern(JsonWriter.EscapeString(name));
    this.Position = position;
    this.Depth = depth;
    // A root has no parent to register with. Other nodes add themselves to the parent's child
    // list, which is created on the first child.
    if (parent == null)
      return;
    if (parent.Children == null)
      parent.Children = new List<ElementNode4>();
    parent.Children.Add(this);
  }

  /// <summary>
  /// Marks this node and every ancestor up to the root, walking the whole chain even when some
  /// nodes are already marked.
  /// </summary>
  internal void MarkAncestors()
  {
    this.IsMarked = true;
    for (ElementNode4 node = this.Parent; node != null; node = node.Parent)
      node.IsMarked = true;
  }
}
/// <summary>
/// Checks for and removes a workbook's embedded project data.
/// </summary>
internal sealed class ResourceStateHelper
{
    [TrackedAttribute]
    internal Workbook Context;
    internal ResourceStateHelper(Workbook context)
    {
      Context = context;
    }

    internal static long MagicNumber = 655705527L;

    internal bool HasEmbeddedData()
    {
      Workbook3 book = Context.GetWorksheets();
      SectionCollection sections = book.Sections;
      // Linked sections replace the sheet sections whenever external link data is present.
      if (Context.ExternalLinks != null)
      {
        if (Context.ExternalLinks.Data != null)
          sections = book.GetLinkedSections();
      }

      Archive archive;
      // With any sections, the answer depends only on whether some hub has at least one listener;
      // the archive is not consulted.
      if (sections != null && sections.Count > 0)
      {
        foreach (ListenerHub hub in sections)
        {
          if (hub.listeners != null && hub.listeners.Count > 0)
            return true;
        }
        return false;
      }
      else {
        // Without sections, a non-empty stream under the pooled entry name in the archive decides
        // the result.
        archive = book.GetArchive();
        if (archive != null)
          return StreamInspector.HasContent((System.IO.Stream)archive.GetEntries().GetStream(StringPool.Lookup(-188064677)));
        return Context.GetSettings().HasMacros() && (book.GetArchive() != null) &&
          StreamInspector.HasContent((System.IO.Stream)archive.GetEntries().GetStream(StringPool.Lookup(-188064677)));
      }
    }

    internal bool HasStreamData()
    {
      Archive archive = Context.GetWorksheets().GetArchive();
      return false;
    }

    /// <summary>
    /// Drops the macro flag, external link data and sections in every case. The archive entries,
    /// project, loaded and signed flags, and per-sheet metadata are cleared only when an archive
    /// exists.
    /// </summary>
    internal void ClearStreamData()
    {
      Context.GetSettings().SetHasMacros(false);
      if (Context.ExternalLinks != null)
        Context.ExternalLinks.Data = null;

      Workbook3 book = Context.GetWorksheets();
      Archive archive = book.GetArchive();
      book.Sections = null;
      if (archive != null)
      {
        archive.GetEntries().Remove(StringPool.Lookup(-188064677));
        archive.GetEntries().Remove(StringPool.Lookup(-188064716));
        book.SetProject((ProjectData)null);
        book.SetProjectLoaded(false);
        Context.GetSettings().IsSigned = false;
        // Every item in the book must be a Worksheet3, or the cast throws.
        foreach (object sheet in book)
          ((Worksheet3)sheet).metadata = null;
      }
    }
}
internal sealed class TwoByteValue : ByteEncodingBase
{
    /// <summary>
    /// Keeps only the low 8 bits of each argument: ToBytes(300, 5) gives {44, 5}.
    /// </summary>
    private static byte[] ToBytes(int first, int second)
    {
      byte[] result = new byte[2];
      result[0] = (byte) first;
      result[1] = (byte) second;
      return result;
    }

    /// <summary>
    /// Masking with 0xFF yields 0–255 from the stored byte.
    /// </summary>
    public int GetFirstByte() => this.bytes[0] & byte.MaxValue;

    public int GetSecondByte() => this.bytes[1] & byte.MaxValue;
}
/// <summary>
/// Writes a date-time value wrapped in an optional prefix and suffix; subclasses supply the value
/// text through AppendValue.
/// </summary>
internal abstract class DateTimeStringValue : DateTimeTokenWriter
{
    private string prefix;
    private string suffix;

    protected abstract void AppendValue(RenderContext3 context, DateTime value, double serial, StringBuilder builder);

    protected DateTimeStringValue(DateTimeTokenWriter innerFormat, string prefix, string suffix) : base(innerFormat)
    {
      this.prefix = prefix;
      this.suffix = suffix;
    }

    protected DateTimeStringValue(DateTimeTokenWriter innerFormat, FormatContext snapshot, string prefix, string suffix)
      : base(innerFormat, snapshot)
    {
      this.prefix = prefix;
      this.suffix = suffix;
    }

    internal DateTimeStringValue(FormatContext snapshot, string prefix, string suffix)
      : base(snapshot)
    {
      this.prefix = prefix;
      this.suffix = suffix;
    }

    internal override MarkedText WriteDateTimeWithOffset(RenderContext3 context, DateTime value, double serial, bool flag)
    {
      // The base writer is consulted first; any result whose kind is not None is returned
      // unchanged.
      MarkedText text = base.WriteDateTimeWithOffset(context, value, serial, false);
      if (text.GetKind() != FormatKind.None)
        return text;
      StringBuilder stringBuilder = new StringBuilder();
      AppendFormatted(context, value, serial, stringBuilder);
      // Only when the base produced nothing is the text built here and tagged as DateTime.
      text.SetText(FormatKind.DateTime, stringBuilder.ToString());
      return text;
    }

    internal string GetPrefix() => this.prefix;

    internal void SetPrefix(string value) => this.prefix = value;

    internal string GetSuffix() => this.suffix;

    internal void SetSuffix(string value) => this.suffix = value;

    /// <summary>
    /// A null prefix or suffix is skipped, so an instance with neither writes only AppendValue's
    /// text.
    /// </summary>
    public void AppendFormatted(RenderContext3 context, DateTime value, double serial, StringBuilder builder)
    {
      if (this.prefix != null)
        builder.Append(this.prefix);
      this.AppendValue(context, value, serial, builder);
      if (this.suffix == null)
        return;
      builder.Append(this.suffix);
    }

    /// <summary>
    /// Accepts every condition.
    /// </summary>
    public override bool Supports(Condition condition) => true;
}
