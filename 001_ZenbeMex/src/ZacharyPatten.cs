/// <summary>
/// Holds five independent helpers. DualPartSerializable reads or builds a pair of DER bit strings
/// and writes them back as one sequence, while RowEnumerableSurrogate is a single shared adapter
/// that unwraps RowSource items. ItemOrderComparer3 orders comment fields by top offset, then by
/// story mark, then by baseline, and ListAggregator buffers items in a List held in the cursor
/// state and converts that list when collection finishes. ShapeLineParser builds a LineFormat from
/// the current reader element: it checks the element name, reads the attributes, then walks the
/// child elements until the parent closes, and all of its nested readers share one ReaderContext.
/// </summary>
internal sealed class DualPartSerializable : Asn1Object, ILabeled {
    private readonly DerBitString firstPart;
    private readonly DerBitString secondPart;
    /// <summary>
    /// Reads the two bit strings in stream order, so the first part must come before the second in
    /// the encoding, and WriteTo emits them in that same order.
    /// </summary>
    public DualPartSerializable(PeekableStream stream) {
        firstPart = new DerBitString(stream);
        secondPart = new DerBitString(stream);
    }
    public DualPartSerializable(BigNumber first, BigNumber second) {
        firstPart = new DerBitString(first);
        secondPart = new DerBitString(second);
    }
    public BigNumber GetSecondPart() {
        return secondPart.GetBits();
    }
    public BigNumber GetFirstPart() {
        return firstPart.GetBits();
    }
    public string Label {
        get {
            return StringTable2.Lookup(-2077981620);
        }
    }
    /// <summary>
    /// Any exception from the base encoding is swallowed and reported as a null result, so callers
    /// have to check for null rather than catch.
    /// </summary>
    public override byte[] ToBytes() {
        try {
            return base.ToBytes();
        } catch (System.Exception) {
            return null;
        }
    }
    public override void WriteTo(BinaryObjectWriter writer) {
        writer.WriteSequence(new Asn1Object[]{firstPart, secondPart});
    }
}
internal sealed class RowEnumerableSurrogate : RowAdapter {
    /// <summary>
    /// The private constructor and the static Instance give one shared adapter, registered for
    /// IEnumerable.
    /// </summary>
    private RowEnumerableSurrogate() : base(typeof(System.Collections.IEnumerable)) {
    }
    internal static readonly RowEnumerableSurrogate Instance = new RowEnumerableSurrogate();
    /// <summary>
    /// Matches only the exact RowSource type, because the test is type equality, so a subclass of
    /// RowSource returns false.
    /// </summary>
    public override bool CanHandle(System.Type type) {
        return type == typeof(RowSource);
    }
    protected override System.Data.DataRow GetRow(object item) {
        return ((RowSource)item).GetRow();
    }
    protected override object GetValue(object item) {
        return ((RowSource)item).GetValue();
    }
}
internal sealed class ItemOrderComparer3 : System.Collections.Generic.IComparer<CommentFieldInfo> {
    public ItemOrderComparer3() {
    }
    /// <summary>
    /// Orders in three levels: top offset ascending, then unmarked stories before marked ones, then
    /// baseline ascending. Example: two fields at offset 100 where only the second one's story is
    /// marked give -1, so the first sorts earlier whatever their baselines are.
    /// </summary>
    int System.Collections.Generic.IComparer<CommentFieldInfo>.Compare(CommentFieldInfo first, CommentFieldInfo second) {
        // Null entries are rejected with an exception instead of being sorted to one end.
        if (first == null || second == null) {
            throw new System.ArgumentNullException();
        }
        int value = first.GetTopOffset();
        int result = value.CompareTo(second.GetTopOffset());
        if (result != 0) {
            return result;
        }
        CommentStory firstStory = first.GetDocumentNode().Story;
        CommentStory secondStory = second.GetDocumentNode().Story;
        if (!firstStory.IsMarked() && secondStory.IsMarked()) {
            return -1;
        }
        if (firstStory.IsMarked() && !secondStory.IsMarked()) {
            return 1;
        }
        // Reached only when the offsets tie and both stories have the same mark state.
        value = first.GetBaseline();
        return value.CompareTo(second.GetBaseline());
    }
}
internal sealed class ListAggregator<T0, T1> : CollectorBase<T0, T1> where T0 : System.Collections.Generic.IEnumerable<T1> {
    private readonly System.Func<System.Collections.Generic.IEnumerable<T1>, T0> factory;
    /// <summary>
    /// Relies on Initialize having stored a List&lt;T1&gt; in state.current, because the cast
    /// throws for any other value.
    /// </summary>
    protected override void AddItem(in T1 item, ref CursorState state) {
        ((System.Collections.Generic.List<T1>)state.current.Value).Add(item);
    }
    internal override bool UsesEmptyState {
        get {
            return false;
        }
    }
    /// <summary>
    /// Each run starts with a fresh list, so items from an earlier cursor are not carried over.
    /// </summary>
    protected override void Initialize(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context) {
        state.current.Value = new System.Collections.Generic.List<T1>();
    }
    internal sealed override bool UsesDefaultState {
        get {
            return true;
        }
    }
    /// <summary>
    /// Replaces the buffered list with the factory's T0 result, so after Finish the state holds the
    /// final collection rather than the list.
    /// </summary>
    protected override void Finish(ref CursorState state, SerializationContext context) {
        state.current.Value = factory.Invoke((System.Collections.Generic.List<T1>)state.current.Value);
    }
}
internal sealed class ShapeLineParser : ReaderBase {
    private readonly ReaderContext context;
    private ShapeLineParser(ReaderContext context) {
        this.context = context;
    }
    /// <summary>
    /// Returns null without consuming anything when the current element is not one of four accepted
    /// names. Otherwise attributes are read before children, because ParseChildren moves the reader
    /// past the start element.
    /// </summary>
    internal static LineFormat Parse(ReaderContext context) {
        ShapeLineParser parser = new ShapeLineParser(context);
        string name = context.GetReader().GetLocalName();
        if (name != StringTable2.Lookup(-2076322056) && name != StringTable2.Lookup(-2076313935) && name != StringTable2.Lookup(-2076313945) && name != StringTable2.Lookup(-2076314610)) {
            return null;
        }
        LineFormat lineFormat = new LineFormat();
        parser.ParseAttributes(lineFormat);
        parser.ParseChildren(lineFormat);
        return lineFormat;
    }
    private void ParseChildren(LineFormat lineFormat) {
        string name;
        // Both names are captured before the loop because ReadUntilElement moves the reader. One
        // of the accepted parent names switches fill parsing to the single-node variant.
        bool singleNode = GetReader().GetLocalName() == StringTable2.Lookup(-2076313935);
        string parentName = GetReader().GetLocalName();
        while (GetReader().ReadUntilElement(parentName)) {
            name = GetReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076322136) || name == StringTable2.Lookup(-2076322185) || name == StringTable2.Lookup(-2076322208) || name == StringTable2.Lookup(-2076322115)) {
                lineFormat.SetValue(singleNode ? FieldCodeParser.ParseSingleNode(context) : FieldCodeParser.ParseNode(context));
            } else if (name == StringTable2.Lookup(-2076313891)) {
                lineFormat.Set(ReadPresetDash());
            } else if (name == StringTable2.Lookup(-2076313906)) {
                lineFormat.Set(ReadCustomDash());
            } else if (name == StringTable2.Lookup(-2076313857)) {
                // The arrow node is installed first, so GetHeadArrow returns the object that
                // ParseArrow then fills from this child's attributes.
                lineFormat.Set(new CopyableNode2());
                ParseArrow((ArrowOptions)lineFormat.GetHeadArrow());
            } else if (name == StringTable2.Lookup(-2076313879)) {
                // Same pattern as the head arrow, but for the tail arrow.
                lineFormat.Set(new CloneableNode2());
                ParseArrow((ArrowOptions)lineFormat.GetTailArrow());
            } else if (name == StringTable2.Lookup(-2076720531)) {
                lineFormat.Set(ZenbeMex.Drawing.JoinStyle.Bevel);
            } else if (name == StringTable2.Lookup(-2076720749)) {
                ParseMiter(lineFormat);
            } else if (name == StringTable2.Lookup(-2076720570)) {
                lineFormat.Set(ZenbeMex.Drawing.JoinStyle.Round);
            } else if (name == StringTable2.Lookup(-2076322431)) {
                lineFormat.SetData(ChartFormatter2.Read(context));
            } else {
                // Unrecognised children are skipped whole, so the loop stays on sibling elements
                // instead of descending into unknown content.
                ReaderBase.SkipElement(GetReader());
            }
        }
    }
    private void ParseMiter(LineFormat lineFormat) {
        lineFormat.Set(ZenbeMex.Drawing.JoinStyle.Miter);
        // A missing attribute is passed on as an empty string, and how it is read is left to
        // NumberFormatter2.Parse with the shared parse state.
        lineFormat.SetValue(NumberFormatter2.Parse(GetReader().GetAttribute(StringTable2.Lookup(-2076317413), string.Empty), GetState()));
    }
    private void ParseArrow(ArrowOptions options) {
        options.Set(ReadArrowLength(StringTable2.Lookup(-2076317423)));
        options.Set(ReadArrowType());
        options.Set(ReadArrowWidth(StringTable2.Lookup(-2076887482)));
    }
    private ZenbeMex.Drawing.ArrowLength ReadArrowLength(string attributeName) {
        return DrawingEnumMaps.ParseArrowLength(GetReader().GetAttribute(attributeName, string.Empty));
    }
    private ZenbeMex.Drawing.ArrowWidth ReadArrowWidth(string attributeName) {
        return DrawingEnumMaps.ParseArrowWidth(GetReader().GetAttribute(attributeName, string.Empty));
    }
    private ZenbeMex.Drawing.ArrowType ReadArrowType() {
        return DrawingEnumMaps.ParseArrowType(GetReader().GetAttribute(StringTable2.Lookup(-2076907344), string.Empty));
    }
    private ChoiceValue ReadPresetDash() {
        DashStrokeStyle style = new DashStrokeStyle();
        string value = GetReader().ReadAttribute(StringTable2.Lookup(-2076799836));
        style.SetDashStyle(DrawingEnumMaps.ParseDashStyleLegacy(value));
        return style;
    }
    private ChoiceValue ReadCustomDash() {
        CustomDashStyle dash = new CustomDashStyle();
        // Collects segment children until the custom-dash element closes, keeping them in document
        // order in Segments. Other children are skipped.
        while (GetReader().ReadUntilElement(StringTable2.Lookup(-2076313906))) {
            if (GetReader().GetLocalName() == StringTable2.Lookup(-2076317425)) {
                dash.Segments().Add(ReadDashSegment());
            } else {
                ReaderBase.SkipElement(GetReader());
            }
        }
        return dash;
    }
    private DashSegment ReadDashSegment() {
        DashSegment segment = new DashSegment();
        segment.SetLength(NumberFormatter2.Parse(GetReader().GetAttribute(StringTable2.Lookup(-2076887090), string.Empty), GetState()));
        segment.SetSpace(NumberFormatter2.Parse(GetReader().GetAttribute(StringTable2.Lookup(-2076766694), string.Empty), GetState()));
        return segment;
    }
    private void ParseAttributes(LineFormat lineFormat) {
        ParseWidth(lineFormat);
        ParseCompound(lineFormat);
        ParseCap(lineFormat);
        ParseFlag(lineFormat);
    }
    private void ParseFlag(LineFormat lineFormat) {
        string value = GetReader().GetAttribute(StringTable2.Lookup(-2076789021), string.Empty);
        // The flag is set only when the attribute is present and valid. It becomes true only when
        // the value equals one specific literal, and any other valid value sets it false.
        if (StringHelper.IsValid(value)) {
            lineFormat.Set(value == StringTable2.Lookup(-2076903662));
        }
    }
    private void ParseCap(LineFormat lineFormat) {
        string value = GetReader().GetAttribute(StringTable2.Lookup(-2076317434), string.Empty);
        // An absent or invalid cap attribute leaves the end cap unchanged.
        if (StringHelper.IsValid(value)) {
            lineFormat.SetEndCap(DrawingEnumMaps.ParseEndCapLegacy(value));
        }
    }
    private void ParseCompound(LineFormat lineFormat) {
        string value = GetReader().GetAttribute(StringTable2.Lookup(-2076317380), string.Empty);
        if (StringHelper.IsValid(value)) {
            lineFormat.Set(DrawingEnumMaps.ParseShapeLineStyleLegacy(value));
        }
    }
    private void ParseWidth(LineFormat lineFormat) {
        // NaN serves as the absent marker, so a missing width leaves the LineFormat's width
        // untouched.
        double value = GetReader().GetAttributeDouble(StringTable2.Lookup(-2076887482), double.NaN);
        if (!double.IsNaN(value)) {
            lineFormat.Set(value);
        }
    }
    private ReaderBase2 GetReader() {
        return context.GetReader();
    }
    private ParseState3 GetState() {
        return context.GetParseState();
    }
}
