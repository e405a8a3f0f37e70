/// <summary>
/// Groups unrelated internal helpers: a tag-and-length block reader, an encryption header holding
/// four byte segments, a theme color lookup, readers for tagged element streams, layout predicates
/// over table and row trees, DrawingML attribute parsers, a Bezier curve evaluator, list numbering
/// detection and an index-to-entry cache with aliases. Data mostly enters through a reader or
/// connection, is taken apart one tag or attribute at a time, and leaves as value objects, lists or
/// booleans. The table predicates call one another, and some recurse into nested rows and linked
/// groups. The numbering detector keeps a static last letter, so its results depend on the order in
/// which lines are checked.
/// </summary>
internal sealed class TaggedBlock {
    private readonly BlockType blockType;
    private readonly byte[] data;
    /// <summary>
    /// The tag is read first, then a 32-bit length from which 8 is subtracted to get the payload
    /// size; for example, a stored length of 12 reads a 4-byte payload, the only size GetInt32Value
    /// accepts.
    /// </summary>
    internal TaggedBlock(BlockReader reader) {
        blockType = (BlockType)reader.ReadTag();
        int length = reader.ReadInt32();
        data = reader.ReadBytes(length - 8);
    }
    internal bool IsBlockType(BlockType type) {
        return blockType == type;
    }
    /// <summary>
    /// Returns -1 as a sentinel both when the payload is not exactly 4 bytes and when the decoded
    /// number is larger than int.MaxValue.
    /// </summary>
    internal int GetInt32Value() {
        if (data.Length != 4) {
            return -1;
        }
        // The uint from BitConverter goes through ReverseByteOrder and is widened to long, so a
        // value above int.MaxValue is caught by the next check instead of turning negative in the
        // cast.
        long value = BitOps2.ReverseByteOrder(System.BitConverter.ToUInt32(data, 0));
        if (value > 2147483647L) {
            return -1;
        }
        return (int)value;
    }
    /// <summary>
    /// Decodes the whole payload with the encoding the caller chooses; no length or content check
    /// is made here.
    /// </summary>
    internal string GetText(System.Text.Encoding encoding) {
        return encoding.GetString(data);
    }
}
internal sealed class EncryptionInfo : EncryptionInfoBase {
    private readonly byte[] tail;
    private readonly byte[] head;
    private readonly byte[] middle;
    private readonly byte[] footer;
    /// <summary>
    /// Each segment goes through ArrayComparer.Copy when it is stored, and each getter passes the
    /// stored array through it again before returning it. The base constructor receives true
    /// together with the algorithm.
    /// </summary>
    public EncryptionInfo(EncryptionAlgorithm algorithm, byte[] head, byte[] middle, byte[] footer, byte[] tail) : base(true, algorithm) {
        this.head = ArrayComparer.Copy(head);
        this.middle = ArrayComparer.Copy(middle);
        this.footer = ArrayComparer.Copy(footer);
        this.tail = ArrayComparer.Copy(tail);
    }
    /// <summary>
    /// Joins head, middle and footer in that order; the tail is left out and can only be read
    /// through GetTail.
    /// </summary>
    public byte[] GetAllParts() {
        return ArrayComparer.Concat(new byte[][]{head, middle, footer});
    }
    public byte[] GetTail() {
        return ArrayComparer.Copy(tail);
    }
    public byte[] GetHead() {
        return ArrayComparer.Copy(head);
    }
    public byte[] GetMiddle() {
        return ArrayComparer.Copy(middle);
    }
    public byte[] GetFooter() {
        return ArrayComparer.Copy(footer);
    }
}
internal sealed class IndexedCollection : ColorStyleBase {
    /// <summary>
    /// Installs a preset built from the options' color scheme, with a null binding and a null
    /// format, before any lookup; GetElementAt reads the binding's theme styles through this
    /// preset.
    /// </summary>
    internal IndexedCollection(RenderOptions options) : base(options) {
        SetPreset(new ThemeColorPreset(ThemePresets.FromColorScheme(options.GetColorScheme()), (ThemeBinding)null, (ThemeFormat)null));
    }
    /// <summary>
    /// Resolves the color at the index against the theme styles reached through the current
    /// preset's binding.
    /// </summary>
    internal override ColorConverter GetElementAt(int index) {
        return ResolveColor(index, GetPreset().GetBinding().GetThemeStyles());
    }
}
internal abstract class CommandReader : ReaderBase {
    internal CommandReader() {
    }
    /// <summary>
    /// Reads an element only when the next non-empty tag marks optional data and returns null
    /// otherwise, so callers can store null for an absent unit.
    /// </summary>
    internal static DataUnit ReadOptionalEdu(Connection connection) {
        if (connection.ReadNonEmptyTag() != TagKind.OptionalData) {
            return null;
        }
        return (DataUnit)connection.ReadElement();
    }
    /// <summary>
    /// Reads channel elements, each followed by an optional data unit, until a tag other than a
    /// channel appears; if the first tag is not a channel, the result is an empty list.
    /// </summary>
    internal static System.Collections.Generic.IList<SecureMessage> ReadRlyList(Connection connection) {
        try {
            System.Collections.Generic.List<SecureMessage> messages = new System.Collections.Generic.List<SecureMessage>();
            while (connection.ReadNonEmptyTag() == TagKind.Channel) {
                Channel channel = (Channel)connection.ReadElement();
                DataUnit data = ReadOptionalEdu(connection);
                messages.Add(new SecureMessage(channel, data));
            }
            return messages;
        } catch (ExceptionBase3 ex) {
            throw new System.IO.IOException(StringTable.GetString(1246073338) + ex.Message, ex);
        }
    }
    /// <summary>
    /// Fills three parallel lists with one entry per group, so index i in each list refers to the
    /// same group; an absent optional unit is stored as null to keep the indices aligned.
    /// </summary>
    internal static void ReadGroups(Connection connection, out System.Collections.Generic.IList<MessageBase> messages, out System.Collections.Generic.IList<DataUnit> data, out System.Collections.Generic.IList<System.Collections.Generic.IList<SecureMessage>> secureMessages) {
        messages = new System.Collections.Generic.List<MessageBase>();
        data = new System.Collections.Generic.List<DataUnit>();
        secureMessages = new System.Collections.Generic.List<System.Collections.Generic.IList<SecureMessage>>();
        // A group starts with a peer or message tag, and the loop stops at the first tag of any
        // other kind.
        while (IsGroupTag(connection.ReadNonEmptyTag())) {
            Peer peer = connection.ReadElement();
            // Message parts are stored as read; any other element is cast to RawMessage and its
            // content wrapped in a MessageBundle, so an element of a third type fails the cast.
            MessagePart part = peer as MessagePart;
            if (part != null) {
                messages.Add(part);
            } else {
                RawMessage raw = (RawMessage)peer;
                messages.Add(new MessageBundle(raw.GetContent()));
            }
            data.Add(ReadOptionalEdu(connection));
            secureMessages.Add(ReadRlyList(connection));
        }
    }
    private static bool IsGroupTag(TagKind tag) {
        if (tag == TagKind.Peer || tag == TagKind.Message) {
            return true;
        }
        return false;
    }
}
internal sealed class TableLayoutChecks {
    public TableLayoutChecks() {
    }
    /// <summary>
    /// A cell qualifies when its properties are merged or its borders are shared, and
    /// HasMergeableAncestor finds no open content in it.
    /// </summary>
    internal static bool CanMergeCell(TableFormat format) {
        return (format.GetCellProperties().IsMerged() || format.GetCellBorders().IsShared()) && !HasMergeableAncestor(format);
    }
    internal static bool HasMergeableAncestor(TableFormat format) {
        // Walks cell content from the first cell node until null or an end marker, and returns
        // true at the first content holding open items.
        for (CellContent content = format.GetFirstCellNode(); content != null && !content.IsEnd(); content = content.GetNextContent()) {
            if (HasOpenContent(content)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True when the cell borders are not empty; no other property is examined.
    /// </summary>
    internal static bool HasNoLock(TableFormat format) {
        return !format.GetCellBorders().IsEmpty();
    }
    internal static bool AllEntriesValid(TableEntries entries) {
        // Walks backwards from the last format through the previous rows and fails at the first
        // row whose validity check, called with false, fails; an empty chain counts as valid.
        for (TableFormat format = entries.GetLastFormat(); format != null; format = format.GetPreviousRow()) {
            if (!format.ComputeIsValid(false)) {
                return false;
            }
        }
        return true;
    }
    internal static bool HasOpenContent(CellContent content) {
        // An item is open when it is fill data that is neither closed nor suppressed, or a nested
        // entries table with an invalid row; items of other types are ignored.
        for (ICloneable item = content.GetHead(); item != null; item = item.GetNextItem()) {
            if (item is FillData) {
                FillData fill = item as FillData;
                if (!fill.IsClosed(false) && !fill.IsSuppressed()) {
                    return true;
                }
            } else if (item is TableEntries && !AllEntriesValid(item as TableEntries)) {
                return true;
            }
        }
        return false;
    }
    internal static bool CanMergeRow(RowNode row) {
        // A row with a valid layout passes at once; otherwise it needs a previous sibling, and
        // every group before the terminal one must be complete.
        if (row.GetTableFormat().IsLayoutValid()) {
            return true;
        }
        return row.GetPreviousSibling() != null && HasOnlyMergeableRows(row);
    }
    /// <summary>
    /// A line counts as empty when its fill data is forced or when every run reports empty, so a
    /// line with no runs is empty.
    /// </summary>
    private static bool IsEmptyLine(Container line) {
        if (line.GetFillData().IsForced()) {
            return true;
        }
        for (IRunCollection runs = line.GetFirstRun(); runs != null; runs = runs.GetNext()) {
            if (!runs.IsEmpty()) {
                return false;
            }
        }
        return true;
    }
    internal static bool IsCompleteRowGroup(RowGroup group) {
        // Each child must be an empty line or a row whose groups are all complete; any child that
        // is not a Container is treated as a RowNode. This recurses through HasOnlyMergeableRows.
        for (DocumentNode2 node = group.GetFirstChild(); node != null; node = node.GetNextSibling()) {
            if (node is Container) {
                if (!IsEmptyLine(node as Container)) {
                    return false;
                }
            } else if (!HasOnlyMergeableRows(node as RowNode)) {
                return false;
            }
        }
        // Once its own children pass, the check follows the linked group recursively, so a whole
        // chain of linked groups must pass.
        if (group.GetGroupInfo().GetLinked() == null) {
            return true;
        }
        return IsCompleteRowGroup(RowGroupHelper.GetLinkedGroup(group));
    }
    internal static bool HasOnlyMergeableRows(RowNode row) {
        // Checks groups from the first one up to a terminal group or the end; the terminal group
        // is not checked, and a row with no groups passes.
        for (RowGroup group = row.GetFirstGroup(); group != null && !group.IsTerminal(); group = group.GetNextSibling() as RowGroup) {
            if (!IsCompleteRowGroup(group)) {
                return false;
            }
        }
        return true;
    }
    internal static bool ContainsBlockingRow(RowNode row) {
        // Unmerged rows block at once. In merged rows, a line blocks when its fill data is neither
        // a continuation nor closed, and nested rows are checked recursively.
        if (!row.GetTableFormat().GetCellProperties().IsMerged()) {
            return true;
        }
        for (RowGroup group = row.GetFirstGroup(); group != null && !group.IsTerminal(); group = (RowGroup)group.GetNextSibling()) {
            // Continuation and split groups are replaced by their linked group, and a null result
            // is skipped without blocking.
            RowGroup target = group.GetGroupInfo().GetGroupKind() == GroupKind.Continuation || group.GetGroupInfo().GetGroupKind() == GroupKind.Split ? RowGroupHelper.GetLinkedGroup(group) : group;
            if (target != null) {
                for (DocumentNode2 node = target.GetFirstChild(); node != null; node = node.GetNextSibling()) {
                    if (node.GetNodeKind() == NodeKind.Line) {
                        Container line = node as Container;
                        if (!line.GetFillData().IsContinuation() && !line.GetFillData().IsClosed(false)) {
                            return true;
                        }
                    } else if (node.GetNodeKind() == NodeKind.Row && ContainsBlockingRow(node as RowNode)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    internal static NodeHub FindFirstRow(FillOptions options) {
        // Scans nodes while they belong to these options and returns the first visible row or
        // non-continuation line. Hidden rows and continuation lines are skipped, and null is
        // returned when none is found.
        for (DocumentNode2 node = options.GetFirstNode(); node != null && ReferenceEquals(node.GetOwner(), options); node = node.GetNextNode()) {
            NodeKind kind = node.GetNodeKind();
            if (kind == NodeKind.Row) {
                RowNode row = (RowNode)node;
                if (row.IsHidden()) {
                    continue;
                }
                return row;
            }
            // Only rows and lines may appear under the options, and any other kind throws.
            if (kind != NodeKind.Line) {
                throw new System.InvalidOperationException(StringTable.GetString(1246952410));
            }
            Container line = (Container)node;
            if (!line.GetFillData().IsContinuation()) {
                return line;
            }
            // Jumps to the last node of the continuation, so the loop's step moves past the whole
            // continued run.
            node = line.GetFillData().GetLastNode();
        }
        return null;
    }
    /// <summary>
    /// Applies the acceptance rule of FindFirstRow to a single node: visible rows and
    /// non-continuation lines pass, hidden rows and continuation lines fail, and any other kind
    /// throws.
    /// </summary>
    internal static bool IsEditable(NodeHub node) {
        switch (node.GetNodeKind()) {
        case NodeKind.Row:
            return !((RowNode)node).IsHidden();
        case NodeKind.Line:
            return !((Container)node).GetFillData().IsContinuation();
        default:
            throw new System.InvalidOperationException(StringTable.GetString(1246952410));
        }
    }
}
/// <summary>
/// Wraps a value of T together with the item list that writes it and a cache computed once at
/// construction.
/// </summary>
internal sealed class BoundValue<T> : BoundValueBase<T> {
    private readonly ItemList<T> itemList;
    private readonly CachedValue cachedValue;
    public BoundValue(T value, ItemList<T> itemList, System.Nullable<ValueOrigin> origin) : base(value, origin) {
        this.itemList = itemList;
        cachedValue = BoundValueBase<T>.ComputeCache(value);
    }
    private protected override CachedValue GetCachedValue() {
        return cachedValue;
    }
    /// <summary>
    /// The copy shares the same item list and origin, and computes its cache again from Value.
    /// </summary>
    internal override ValueBase CreateCopy() {
        return new BoundValue<T>(Value, itemList, GetOrigin());
    }
    /// <summary>
    /// When the other value can yield a T, equality uses the default comparer for T; otherwise the
    /// base class decides.
    /// </summary>
    internal override bool IsSameValue(ValueBase other) {
        ITypedValue typed = other as ITypedValue;
        T otherValue;
        if (typed != null && typed.TryGetValue<T>(out otherValue)) {
            return System.Collections.Generic.EqualityComparer<T>.Default.Equals(Value, otherValue);
        }
        return base.IsSameValue(other);
    }
    public override void WriteTo(WriteContext context, ConvertContext convertContext = null) {
        if (context == null) {
            StackChecker.ReportNullArgument(StringTable.GetString(1246182495));
        }
        ItemList<T> list = itemList;
        // A missing convert context falls back to the shared default before the write path is
        // chosen.
        if (convertContext == null) {
            convertContext = ValueBase.DefaultContext;
        }
        // Lists that use the raw writer receive only the settings of the convert context, while
        // other lists receive the whole context.
        if (list.UsesRawWriter()) {
            list.WriteRaw(context, Value, convertContext.GetSettings());
            return;
        }
        list.Write(context, Value, convertContext);
    }
}
/// <summary>
/// Reads DrawingML attribute sets into points, sizes, rectangles and shape flags; an attribute it
/// does not know raises an unexpected-content warning and reading goes on.
/// </summary>
internal static class DrawingMlReader {
    /// <summary>
    /// A coordinate stays 0 when its attribute is absent, and an attribute that repeats overwrites
    /// the earlier value.
    /// </summary>
    internal static System.Drawing.Point ReadPoint(WordsFieldReader reader, CompatibilityFixer fixer) {
        int x = 0;
        int y = 0;
        while (reader.MoveToNextAttribute()) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247031777)) {
                x = MathUtil.ToInt(reader.ReadExactLength(fixer));
            } else if (name == StringTable.GetString(1247022065)) {
                y = MathUtil.ToInt(reader.ReadExactLength(fixer));
            } else {
                reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable.GetString(1247250186), reader.GetLocalName()));
            }
        }
        return new System.Drawing.Point(x, y);
    }
    /// <summary>
    /// Same pattern as ReadPoint: width and height stay 0 when absent, and unknown attributes only
    /// warn.
    /// </summary>
    internal static System.Drawing.Size ReadSize(WordsFieldReader reader, CompatibilityFixer fixer) {
        int width = 0;
        int height = 0;
        while (reader.MoveToNextAttribute()) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247210667)) {
                width = MathUtil.ToInt(reader.ReadExactLength(fixer));
            } else if (name == StringTable.GetString(1247210658)) {
                height = MathUtil.ToInt(reader.ReadExactLength(fixer));
            } else {
                reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable.GetString(1247250186), reader.GetLocalName()));
            }
        }
        return new System.Drawing.Size(width, height);
    }
    /// <summary>
    /// Builds the rectangle from four edges, so its width is right minus left; left 10 and right 40
    /// give width 30. An edge that is absent stays 0.
    /// </summary>
    internal static System.Drawing.Rectangle ReadRectangle(SubDocumentReader reader) {
        string name;
        int left = 0;
        int top = 0;
        int right = 0;
        int bottom = 0;
        while (reader.MoveToNextAttribute()) {
            name = reader.GetLocalName();
            if (name == StringTable.GetString(1247024209)) {
                left = WordsFieldReader.ParseIntegerLength(reader.GetValue(), reader.GetCompatibilityFixer());
            } else if (name == StringTable.GetString(1247024145)) {
                top = WordsFieldReader.ParseIntegerLength(reader.GetValue(), reader.GetCompatibilityFixer());
            } else if (name == StringTable.GetString(1247024161)) {
                right = WordsFieldReader.ParseIntegerLength(reader.GetValue(), reader.GetCompatibilityFixer());
            } else if (name == StringTable.GetString(1247037710)) {
                bottom = WordsFieldReader.ParseIntegerLength(reader.GetValue(), reader.GetCompatibilityFixer());
            } else {
                reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable.GetString(1247250186), reader.GetLocalName()));
            }
        }
        return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
    }
    /// <summary>
    /// Maps each recognized attribute to a boolean shape property id. The name checked first is
    /// skipped without a warning, and unknown names warn.
    /// </summary>
    internal static void ReadElements(WordsFieldReader reader, ShapeProperties properties) {
        string name;
        while (reader.MoveToNextAttribute()) {
            name = reader.GetLocalName();
            if (name == StringTable.GetString(1247024265)) {
                continue;
            }
            if (name == StringTable.GetString(1247603694)) {
                properties.SetProperty(126, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603664)) {
                properties.SetProperty(4140, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603647)) {
                properties.SetProperty(120, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603618)) {
                properties.SetProperty(4142, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603600)) {
                properties.SetProperty(828, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603558)) {
                properties.SetProperty(124, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603576)) {
                properties.SetProperty(123, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603563)) {
                properties.SetProperty(121, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603531)) {
                properties.SetProperty(127, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603527)) {
                properties.SetProperty(119, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603507)) {
                properties.SetProperty(4141, reader.ReadBoolFromCurrent());
            } else if (name == StringTable.GetString(1247603500)) {
                properties.SetProperty(122, reader.ReadBoolFromCurrent());
            } else {
                reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable.GetString(1247250186), reader.GetLocalName()));
            }
        }
        // Moves back from the attributes to the element, so its name can bound the loop over its
        // children.
        reader.MoveToElement();
        string elementName = reader.GetLocalName();
        // Reads children until ReadChild reports that this element has no more; every child other
        // than the one expected name is reported as a formatting loss.
        while (reader.ReadChild(elementName)) {
            if (!(reader.GetLocalName() == StringTable.GetString(1247603485))) {
                reader.ReportFormattingLoss();
            }
        }
    }
}
/// <summary>
/// Holds the control points and a side offset for a Bezier curve of any degree; each point on the
/// curve is a Bernstein-weighted sum over all control points.
/// </summary>
[System.Serializable]
internal struct BezierCurve {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<Vector2> points;
    /// <summary>
    /// Shifts evaluated points sideways from the curve by this distance; 0 gives the curve itself.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float Offset;
    /// <summary>
    /// Each constructor rejects null points and builds a new list from them; Offset is 0 unless one
    /// is given.
    /// </summary>
    public BezierCurve(System.Collections.Generic.IEnumerable<Vector2> points) {
        if (points == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247509561), StringTable.GetString(1247509558));
        }
        this.points = new System.Collections.Generic.List<Vector2>(points);
        Offset = 0f;
    }
    public BezierCurve(params Vector2[] points) {
        if (points == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247507454), StringTable.GetString(1247509558));
        }
        this.points = new System.Collections.Generic.List<Vector2>(points);
        Offset = 0f;
    }
    public BezierCurve(float offset, params Vector2[] points) {
        if (points == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247507435), StringTable.GetString(1247509558));
        }
        Offset = offset;
        this.points = new System.Collections.Generic.List<Vector2>(points);
    }
    public BezierCurve(float offset, System.Collections.Generic.IEnumerable<Vector2> points) {
        if (points == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1247507424), StringTable.GetString(1247509558));
        }
        Offset = offset;
        this.points = new System.Collections.Generic.List<Vector2>(points);
    }
    /// <summary>
    /// Returns the stored List itself, so a change made through it changes the curve.
    /// </summary>
    public System.Collections.Generic.IList<Vector2> GetPoints() {
        return points;
    }
    public Vector2 PointAt(float t) {
        return PointOnCurveWithOffset(points, t, Offset);
    }
    /// <summary>
    /// The argument is the sampling step, not an end point: the length is measured over the whole
    /// curve, t from 0 to 1.
    /// </summary>
    public float LengthTo(float step) {
        return ArcLength(points, step, Offset);
    }
    public static float ArcLength(System.Collections.Generic.IList<Vector2> points, float step) {
        return ArcLength(points, step, 0f);
    }
    public static float ArcLength(System.Collections.Generic.IList<Vector2> points, float step, float offset) {
        float length = 0f;
        Vector2 previous = PointOnCurveWithOffset(points, 0f, offset);
        // Sums chord lengths between samples and clamps the last sample to 1, so the end point is
        // always reached; step 0.3 samples 0.3, 0.6, 0.9 and then 1.2 clamped to 1. Smaller steps
        // give a closer estimate.
        for (float t = step; t < 1f + step; t += step) {
            Vector2 current = PointOnCurveWithOffset(points, System.Math.Min(t, 1f), offset);
            length += (current - previous).Length();
            previous = current;
        }
        return length;
    }
    public static Vector2 PointOnCurve(System.Collections.Generic.IList<Vector2> points, float t) {
        return PointOnCurveWithOffset(points, t, 0f);
    }
    public static Vector2 PointOnCurveWithOffset(System.Collections.Generic.IList<Vector2> points, float t, float offset) {
        int index;
        Vector2 result;
        result = default(Vector2);
        float weight;
        Vector2 tangent;
        double oneMinusT = 1d - t;
        index = 0;
        foreach (Vector2 point in points) {
            // Point i gets weight C(n-1, i)·t^i·(1-t)^(n-1-i); with three points at t = 0.5 the
            // weights are 0.25, 0.5 and 0.25.
            weight = Combinatorics.Binomial(points.Count - 1, index) * (float)(System.Math.Pow(t, index) * System.Math.Pow(oneMinusT, points.Count - 1 - index));
            result.X += weight * point.X;
            result.Y += weight * point.Y;
            index++;
        }
        if (offset == 0f) {
            return result;
        }
        // The tangent is the curve point minus the lower-degree curve over the first n-1 points.
        // At t = 0 both equal the first point and the difference vanishes, so the first control
        // leg is used instead.
        if (t != 0f) {
            tangent = result - ReducedPoint(points, t);
        } else {
            tangent = points[1] - points[0];
        }
        // Moves the point along the clockwise perpendicular of the normalized tangent, so positive
        // and negative offsets lie on opposite sides of the curve.
        return result + Vector2.NormalizedValue(tangent).PerpendicularClockwise() * offset;
    }
    /// <summary>
    /// The same Bernstein sum with degree n-2, taken over the first n-1 points; the loop stops
    /// before the last point.
    /// </summary>
    private static Vector2 ReducedPoint(System.Collections.Generic.IList<Vector2> points, float t) {
        int index;
        float weight;
        double oneMinusT;
        Vector2 result;
        result = default(Vector2);
        oneMinusT = 1d - t;
        index = 0;
        foreach (Vector2 point in points) {
            if (index > points.Count - 2) {
                break;
            }
            weight = Combinatorics.Binomial(points.Count - 2, index) * (float)(System.Math.Pow(t, index) * System.Math.Pow(oneMinusT, points.Count - 2 - index));
            result.X += weight * point.X;
            result.Y += weight * point.Y;
            index++;
        }
        return result;
    }
}
/// <summary>
/// Detects list numbering at the start of a text line by trying numbering styles in a fixed order,
/// and remembers the last accepted letter between calls.
/// </summary>
internal static class ListNumberingDetector {
    /// <summary>
    /// Holds the last number letter IsInSequence accepted; it is static and persists across all
    /// calls.
    /// </summary>
    private static char lastLetter;
    private static readonly NumberingStyleBase[] numberings;
    static ListNumberingDetector() {
        lastLetter = ' ';
        // Order matters: the first style whose match passes wins, and only the first entry
        // receives the whitespace detection setting.
        numberings = new NumberingStyleBase[]{new PlainListNumbering(), new ArabicListNumbering(), new ArabicParenListNumbering(), new LowerRomanListNumbering(), new UpperRomanListNumbering(), new LowerLetterListNumbering(), new UpperLetterListNumbering(), new BulletListNumbering(), new DashListNumbering(), new SquareBulletListNumbering(), new ArrowListNumbering(), new CheckListNumbering(), new DiamondListNumbering(), new StarListNumbering()};
    }
    internal static NumberingMatch DetectNumbering(string text, bool detectWithWhitespaces) {
        ZenbeMex.Loading.TxtLoadOptions options = new ZenbeMex.Loading.TxtLoadOptions(){DetectNumberingWithWhitespaces = detectWithWhitespaces};
        return DetectNumbering(text, options);
    }
    internal static NumberingMatch DetectNumbering(string text, ZenbeMex.Loading.TxtLoadOptions options) {
        if (!options.AutoNumberingDetection) {
            return null;
        }
        // The setting is written into the shared static instance, so it stays in effect until a
        // later call changes it.
        numberings[0].SetDetectWithWhitespaces(options.DetectNumberingWithWhitespaces);
        foreach (NumberingStyleBase numbering in numberings) {
            RegexMatchResult match = numbering.MatchNumber(text);
            // Matches longer than 8 characters are rejected, and so are matches that IsInSequence
            // refuses; the next style is then tried.
            if (match != null && match.GetMatchedText().Length <= 8 && IsInSequence(numbering, match)) {
                return new NumberingMatch(numbering, match.GetMatchedText(), match.GetNumberText());
            }
        }
        return null;
    }
    /// <summary>
    /// For Roman styles, a lowercased first letter that is a Roman digit is refused when it
    /// directly follows the last accepted letter. If the last letter was 'h' and 'i' is in
    /// RomanNumerals.Digits, an 'i' line is refused as Roman and later letter styles get a chance.
    /// Each accepted letter becomes the new last letter.
    /// </summary>
    private static bool IsInSequence(NumberingStyleBase numbering, RegexMatchResult match) {
        bool result = true;
        char letter = char.ToLower(match.GetNumberText()[0]);
        if (numbering.GetNumberStyle() == ZenbeMex.NumberStyle.LowercaseRoman || numbering.GetNumberStyle() == ZenbeMex.NumberStyle.UppercaseRoman) {
            if (System.Array.IndexOf<char>(RomanNumerals.Digits, letter) != -1) {
                result = !((char)(letter - 1) == lastLetter);
            }
        }
        if (result) {
            lastLetter = letter;
        }
        return result;
    }
}
/// <summary>
/// Maps indices to entries through a primary table keyed by entry id and a secondary table of alias
/// slots, with extra indices from mappers and a default entry as fallbacks.
/// </summary>
internal sealed class ListLevelCache {
    private ColumnBounds defaultEntry;
    private readonly IndexedList<ColumnBounds> primaryMap;
    private readonly IndexedList<ColumnBounds> secondaryMap;
    /// <summary>
    /// Each mapper adds other indices to try when an index has no direct secondary entry.
    /// </summary>
    private System.Collections.Generic.List<IListMapper> mappers = new System.Collections.Generic.List<IListMapper>();
    public ListLevelCache(int capacity) {
        secondaryMap = new IndexedList<ColumnBounds>(capacity);
        primaryMap = new IndexedList<ColumnBounds>(capacity);
    }
    /// <summary>
    /// Checks the direct secondary slot first, then each alias the mappers collect, in order, and
    /// returns the first entry that is not null; returns null when none is found.
    /// </summary>
    public ColumnBounds ResolveEntry(int index) {
        ColumnBounds entry = GetSecondaryMap()[index];
        if (entry != null) {
            return entry;
        }
        // Aliases are collected again on each call, so changes to the mappers take effect at once.
        ByteList aliases = GetAliases(index);
        for (int i = 0; i < aliases.GetCount(); i++) {
            entry = GetSecondaryMap()[aliases[i]];
            if (entry != null) {
                return entry;
            }
        }
        return null;
    }
    public ColumnBounds GetEntryOrDefault(int index) {
        ColumnBounds entry = ResolveEntry(index);
        if (entry != null) {
            return entry;
        }
        return GetDefault();
    }
    /// <summary>
    /// Needs a default entry to be set when the index does not resolve, or GetId is called on null.
    /// </summary>
    public int GetIndex(int index) {
        return GetEntryOrDefault(index).GetId();
    }
    public bool HasEntry(int index) {
        return CheckEntry(index, true);
    }
    /// <summary>
    /// With resolveAliases false, only the direct secondary slot counts.
    /// </summary>
    public bool CheckEntry(int index, bool resolveAliases) {
        return (resolveAliases ? ResolveEntry(index) : GetSecondaryMap()[index]) != null;
    }
    private ByteList GetAliases(int index) {
        ByteList aliases = new ByteList();
        foreach (IListMapper mapper in mappers) {
            mapper.CollectAliases(index, aliases);
        }
        return aliases;
    }
    public ColumnBounds GetPrimary(int index) {
        return GetPrimaryMap()[index];
    }
    /// <summary>
    /// Reads the primary map directly, without aliases, and falls back to the default entry.
    /// </summary>
    public ColumnBounds GetFallbackEntry(int index) {
        ColumnBounds entry = GetPrimary(index);
        if (entry == null) {
            return GetDefault();
        }
        return entry;
    }
    /// <summary>
    /// Stores the entry at its own id, so a later entry with the same id replaces the earlier one.
    /// </summary>
    public void StorePrimary(ColumnBounds entry) {
        GetPrimaryMap()[entry.GetId()] = entry;
    }
    /// <summary>
    /// Points a secondary slot at an existing primary entry, which must be present. The entry
    /// records only its first alias while its alias is still 0: Alias(5, 2) then Alias(7, 2) leaves
    /// entry 2 with alias 5.
    /// </summary>
    public void Alias(int index, int primaryIndex) {
        ColumnBounds entry = GetPrimaryMap()[primaryIndex];
        GetSecondaryMap()[index] = entry;
        if (entry.GetAlias() == 0) {
            entry.SetAlias(index);
        }
    }
    public ColumnBounds GetDefault() {
        return defaultEntry;
    }
    public void SetDefault(ColumnBounds entry) {
        defaultEntry = entry;
    }
    public IndexedList<ColumnBounds> GetPrimaryMap() {
        return primaryMap;
    }
    public IndexedList<ColumnBounds> GetSecondaryMap() {
        return secondaryMap;
    }
    internal System.Collections.Generic.List<IListMapper> GetMappers() {
        return mappers;
    }
    /// <summary>
    /// Replaces the list reference, so lookups then use the caller's list, including any later
    /// changes the caller makes to it.
    /// </summary>
    internal void SetMappers(System.Collections.Generic.List<IListMapper> value) {
        mappers = value;
    }
}
