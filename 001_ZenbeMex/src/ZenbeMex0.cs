/// <summary>
/// Groups several small helpers. ShortCode holds a 16-bit value that ShortValidator accepts and
/// writes or reads it as big-endian bytes. ScopedDictionary layers string entries over an optional
/// parent scope, and ByteArrayKey pairs a copied byte array with a number for equality and hashing.
/// ClosedBlock decides whether an open-block node may pair with it, ExpressionFactory picks an
/// aggregating counter by operand kind and compares or parses operands, and HeaderRecord reads its
/// fields in a fixed positional order. BuildingBlockInserter copies a named glossary building block
/// into the document after a field's end, with field updates suspended during the move.
/// </summary>
internal sealed class ShortCode {
    private readonly short code;

    public ShortCode(short value) {
        // Validation runs before assignment, so an instance can only be built around a value
        // ShortValidator accepts.
        if (!ShortValidator.IsValid(value)) {
            throw new System.ArgumentException(StringTable.GetString(1246214651), StringTable.GetString(1246214621));
        }

        code = value;
    }

    public short Value() {
        return code;
    }

    public void WriteTo(System.IO.Stream stream) {
        // Writes two bytes, high byte first; Read below consumes the same two bytes in the same
        // order.
        BigEndianWriter.WriteInt16(code, stream);
    }

    public static ShortCode Read(System.IO.Stream stream) {
        short value = BigEndianWriter.ReadInt16(stream);

        // A bad value read from a stream raises ErrorCodeException with code 47 instead of the
        // constructor's ArgumentException, so stream callers see a different exception type; the
        // constructor then checks the value again.
        if (!ShortValidator.IsValid(value)) {
            throw new ErrorCodeException((short)47);
        }

        return new ShortCode(value);
    }
}

internal sealed class ScopedDictionary {
    /// <summary>
    /// Null for the outermost scope, which is where ContainsInChain stops walking.
    /// </summary>
    private readonly ScopedDictionary parent;

    private readonly SortedStringList<string> entries = new SortedStringList<string>();

    public ScopedDictionary(ScopedDictionary parentScope) {
        parent = parentScope;
    }

    /// <summary>
    /// Copies only this scope's own entries; parent entries are left out, unlike ContainsInChain,
    /// which searches them.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, string> ToDictionary() {
        System.Collections.Generic.IDictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();

        foreach (System.Collections.Generic.KeyValuePair<string, string> entry in entries) {
            result.Add(entry.Key, entry.Value);
        }

        return result;
    }

    internal bool ContainsInChain(string key) {
        // Walks outward from this scope through each parent and returns at the first scope holding
        // the key; a key defined only in the grandparent is found on the third pass.
        for (ScopedDictionary scope = this; scope != null; scope = scope.parent) {
            if (scope.entries.ContainsKey(key)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller's changes alter this scope's entries
    /// directly.
    /// </summary>
    internal SortedStringList<string> GetEntries() {
        return entries;
    }
}

internal sealed class ClosedBlock : AxisScale {
    internal ClosedBlock(MarkdownDelimiterParser parser, int line) : base(parser, line) {
    }

    /// <summary>
    /// The candidate qualifies only if it is an open block, this block is not closed, does not
    /// directly follow a blank line, has no ClosedBlock found by FindEnclosing for the pair, and
    /// the two bound a bracketed range; the first failing check returns false.
    /// </summary>
    internal override bool IsEligible(ElementNode node) {
        if (node.GetKind() != NodeKind.OpenBlock) {
            return false;
        }

        if (IsClosed()) {
            return false;
        }

        if (FollowsBlankLine()) {
            return false;
        }

        if (BlockClassifier.FindEnclosing(NodeKind.ClosedBlock, (ElementNode)this, node) != null) {
            return false;
        }

        return SiblingMatcher.IsBracketedRange(this, node);
    }

    internal override NodeKind GetKind() {
        return NodeKind.ClosedBlock;
    }

    /// <summary>
    /// Opts out of merging in the base class.
    /// </summary>
    protected override bool AllowsMerge() {
        return false;
    }

    /// <summary>
    /// True only when the previous sibling is an open BlankLine that ends on the line just before
    /// this block starts: a blank line ending at 4 with this block starting at 5 gives true, while
    /// a start at 6 gives false.
    /// </summary>
    private bool FollowsBlankLine() {
        // A missing or already closed previous node counts as not following a blank line.
        if (GetPrevious() == null || GetPrevious().IsClosed()) {
            return false;
        }

        ElementNode previous = (ElementNode)GetPrevious();

        if (previous.GetKind() != NodeKind.BlankLine) {
            return false;
        }

        return previous.GetEndLine() + 1 == GetStartLine();
    }
}

internal sealed class ByteArrayKey {
    private readonly byte[] keyBytes;

    private readonly int keyNumber;

    public ByteArrayKey(byte[] bytes, int number) {
        if (bytes == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1246149465));
        }

        // Clones the input so later changes to the caller's array cannot change this key's
        // equality or hash after it is stored in a hashed collection.
        keyBytes = (byte[])bytes.Clone();

        keyNumber = number;
    }

    public byte[] GetKeyBytes() {
        // Hands out a fresh copy, so the internal array cannot be changed through the return
        // value.
        return (byte[])keyBytes.Clone();
    }

    public int GetKeyNumber() {
        return keyNumber;
    }

    public override bool Equals(object obj) {
        // Same reference is equal without comparing the bytes.
        if (obj == (object)this) {
            return true;
        }

        ByteArrayKey other = obj as ByteArrayKey;

        if (other == null) {
            return false;
        }

        return KeyEquals(other);
    }

    protected bool KeyEquals(ByteArrayKey other) {
        // Both the number and the byte contents must match; GetHashCode combines the same two
        // parts, which keeps Equals and GetHashCode consistent.
        return keyNumber == other.keyNumber && ByteUtil.AreEqual(keyBytes, other.keyBytes);
    }

    public override int GetHashCode() {
        return keyNumber.GetHashCode() ^ ByteUtil.ComputeHash(keyBytes);
    }
}

internal sealed class ExpressionFactory {
    [ZenbeMex.XAttr.ReadOnlyField]
    private readonly DrawingContext drawingContext;

    public ExpressionFactory(DrawingContext context) {
        drawingContext = context;
    }

    /// <summary>
    /// Builds a fresh counter for each call and returns its CountEntries result; nothing is cached
    /// between calls.
    /// </summary>
    public int Evaluate(OperandKind2 kind, EvalContext2 context, TableDataSet dataSet, ChildItem item, PropertyBag properties) {
        return CreateCounter(kind, context, dataSet, item, properties).CountEntries();
    }

    /// <summary>
    /// Every aggregate kind except Expression gets the drawing context's font metrics together with
    /// the item and data set; Expression uses the evaluation context and properties instead, and an
    /// unlisted kind throws.
    /// </summary>
    private BooleanCache CreateCounter(OperandKind2 kind, EvalContext2 context, TableDataSet dataSet, ChildItem item, PropertyBag properties) {
        switch (kind) {
        case OperandKind2.Count:
            return new CountingCollection(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Sum:
            return new SumCounter(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Minimum:
            return new MinimumCounter(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Maximum:
            return new MaximumCounter(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Product:
            return new ProductCounter(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Average:
            return new AverageCounter(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Parity:
            return new BitFlagState(drawingContext.GetFontMetrics(), item, dataSet);
        case OperandKind2.Expression:
            return new ExpressionCounter(context, properties);
        default:
            throw new System.InvalidOperationException(StringTable.GetString(1247153921));
        }
    }

    /// <summary>
    /// Compares two integers with the given operator, so Greater with 3 and 5 gives false; an
    /// unknown operator throws instead of falling back to a default.
    /// </summary>
    public static bool Compare(CompareOp op, int left, int right) {
        switch (op) {
        case CompareOp.Equal:
            return left == right;
        case CompareOp.NotEqual:
            return !(left == right);
        case CompareOp.Greater:
            return left > right;
        case CompareOp.GreaterOrEqual:
            return left >= right;
        case CompareOp.Less:
            return left < right;
        case CompareOp.LessOrEqual:
            return left <= right;
        default:
            throw new System.InvalidOperationException(StringTable.GetString(1247153889));
        }
    }

    /// <summary>
    /// Tries readings in a fixed order and returns the first that matches: numeric text, then a
    /// boolean mapped through BooleanCache.FromBool, then the names in five enum tables. Text that
    /// matches none of them throws. A name present in two tables resolves through the earlier
    /// table, so "12" gives 12 before any enum lookup.
    /// </summary>
    public static int ParseOperand(string text) {
        if (FormatHelper.IsNumericString(text)) {
            return FormatHelper.ParseIntInvariant(text);
        }

        if (FormatHelper.TryParseBool(text)) {
            return BooleanCache.FromBool(FormatHelper.ParseBool(text));
        }

        if (EnumTables.HasFormatKindName(text)) {
            return (int)EnumTables.ParseFormatKind(text);
        }

        if (EnumTables.HasOrderKindName(text)) {
            return (int)EnumTables.ParseOrderKind(text);
        }

        if (EnumTables.HasTypeKindName(text)) {
            return (int)EnumTables.ParseTypeKind(text);
        }

        if (EnumTables.HasUnitKindName(text)) {
            return (int)EnumTables.ParseUnitKind(text);
        }

        if (EnumTables.HasZoneKindName(text)) {
            return (int)EnumTables.ParseZoneKind(text);
        }

        throw new System.InvalidOperationException(StringTable.GetString(1247153861));
    }
}

internal sealed class EmptyToken : KeywordToken {
    internal EmptyToken() : base(StringTable.GetString(1247620337)) {
    }
}

internal sealed class ObjectTag : FallbackResult {
    [System.Obsolete("Use 'GetInstance' from tagged object instead")]
    public ObjectTag(int tagNumber, Asn1Object obj) : base(tagNumber, obj) {
    }

    /// <summary>
    /// Used by FromObject to wrap the base object of an explicitly tagged source.
    /// </summary>
    private ObjectTag(int tagNumber, DocumentHandleBase obj) : base(tagNumber, obj) {
    }

    internal ObjectTag(FallbackResult other) : base(other) {
    }

    public ObjectTag(ConfigEnvelope envelope) : base(envelope) {
    }

    /// <summary>
    /// Returns the argument unchanged when it is already an ObjectTag. Otherwise it tries a
    /// ConfigEnvelope view, then an explicitly tagged ValueSource2, and returns null when neither
    /// applies; only a null argument throws.
    /// </summary>
    public static ObjectTag FromObject(DocumentHandleBase obj) {
        if (obj == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1246002422));
        }

        ObjectTag tag = obj as ObjectTag;

        if (tag != null) {
            return tag;
        }

        ConfigEnvelope envelope = ConfigEnvelope.FromObject(obj);

        if (envelope != null) {
            return new ObjectTag(envelope);
        }

        ValueSource2 source = ValueSource2.Create(obj);
        // Implicitly tagged sources are not converted, because IsTagged and IsExplicit must both
        // hold.
        if (source != null && source.IsTagged() && source.IsExplicit()) {
            return new ObjectTag(source.GetTagNumber(), source.GetBaseObject());
        }

        return null;
    }
}

internal sealed class HeaderRecord : AbstractBase {
    private int count;

    private int size;

    private PathData header;

    public HeaderRecord() {
    }

    /// <summary>
    /// Reads positionally, so the call order fixes the layout: header, an ignored 32-bit value,
    /// count, size, another ignored 32-bit value, then the PathData block. Dropping either ignored
    /// read would shift every later field.
    /// </summary>
    protected override void ReadFields() {
        GetReader().SkipHeader();

        GetReader().ReadInt32();

        SetCount(GetReader().ReadInt32());

        SetSize(GetReader().ReadInt32());

        GetReader().ReadInt32();

        // A new PathData is created on each read, replacing any previous one.
        SetHeader(new PathData());

        GetHeader().Read(GetReader());
    }

    public int GetCount() {
        return count;
    }

    private void SetCount(int value) {
        count = value;
    }

    public int GetSize() {
        return size;
    }

    private void SetSize(int value) {
        size = value;
    }

    public PathData GetHeader() {
        return header;
    }

    private void SetHeader(PathData value) {
        header = value;
    }
}

internal sealed partial class BuildingBlockInserter {
    private readonly ZenbeMex.Fields.Field field;

    private readonly IBuildingBlockField blockField;

    private BuildingBlockInserter(ZenbeMex.Fields.Field sourceField, IBuildingBlockField sourceBlockField) {
        field = sourceField;
        blockField = sourceBlockField;
    }

    internal static FieldResult2 Insert(ZenbeMex.Fields.Field field) {
        // Stores the same field twice, once as a Field and once cast to IBuildingBlockField; the
        // cast throws InvalidCastException for a field that does not implement the interface.
        BuildingBlockInserter inserter = new BuildingBlockInserter(field, (IBuildingBlockField)field);
        return inserter.Execute();
    }

    private FieldResult2 Execute() {
        // A blank building block name yields a BoldTextFieldUpdater with a fixed message instead
        // of an insert.
        if (!StringHelper.HasText(blockField.BuildingBlockName)) {
            return new BoldTextFieldUpdater(field, StringTable.GetString(1247240071));
        }

        ZenbeMex.BuildingBlocks.BuildingBlock block = field.GetDocument().GetGlossary().FindBuildingBlock(blockField.BuildingBlockName);

        // An unknown name returns null, and nothing has been moved at this point.
        if (block == null) {
            return null;
        }

        // Field updates stay suspended for the whole move, and the using block ends the suspension
        // even if the import throws.
        using (field.GetUpdater().Suspend()) {
            NodeRange range = FieldRules.CreateNodeRange(block.FirstSection, block.LastSection);
            // Imports from the block's own document into the field's owner document using
            // destination styles, then places the nodes after the field end.
            NodeImporterAdapter importer = new NodeImporterAdapter(range.GetDocument(), field.GetOwnerDocument(), ZenbeMex.ImportFormatMode.UseDestinationStyles);
            NodeMover.MoveAfter(range, (ZenbeMex.Node)field.End, (INodeMerger)importer, (INodeObserver)null, ImportFlags.BuildingBlock);
            this.FinishImport(range, (INodeMerger)importer);
        }

        return new FieldUpdater2(field);
    }
}
