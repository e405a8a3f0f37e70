/// <summary>
/// Lays out several independent document-model helpers. A selector turns a Left or Right value into
/// table alignment or square shape wrapping, and a group of style keys is built from one root key.
/// A builder command inserts a stored node, an action maps 0, 1 and 2 to paragraph alignment, and a
/// packer writes bits most-significant first into a byte buffer with a special rule after 0xFF
/// bytes. RtfReader2 walks nested part, group and list elements into a composite node, recursing
/// through ReadBlockElements. Its calls share the list level, numbered flag, in-section flag and
/// list style held in DocumentContext9, so each call restores what it changed before returning.
/// </summary>
internal sealed class FloatingObjectWrapper : FilteredSelector {
    /// <summary>
    /// Only Left, Right and None are passed as the allowed value set; the other base arguments are
    /// interpreted by FilteredSelector.
    /// </summary>
    internal FloatingObjectWrapper() : base(StringTable2.Lookup(-2076734728), false, ValueKind3.None, ArrayHelper3.CreateSet(new ValueKind3[]{ValueKind3.Left, ValueKind3.Right, ValueKind3.None})) {
    }
    /// <summary>
    /// Right is tested first, so it wins if both match; with None or any other value the table
    /// keeps its alignment, but TextWrapping is set to Around in every case.
    /// </summary>
    internal override void ApplyTableAlignment(EvalResult result, ZenbeMex.Tables.Table table) {
        ValueKind3 value = result.GetValue();
        if (value.Matches(ValueKind3.Right)) {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Right;
        } else if (value.Matches(ValueKind3.Left)) {
            table.Alignment = ZenbeMex.Tables.TableAlignment.Left;
        }
        table.TextWrapping = ZenbeMex.Tables.TextWrapping.Around;
    }
    internal override void ApplyShapeWrap(EvalResult result, ZenbeMex.Drawing.Shape shape) {
        // Horizontal rules are returned from unchanged, whatever the value.
        if (shape.IsHorizontalRule) {
            return;
        }
        // Left and Right apply the same four settings and differ only in the horizontal alignment
        // stored under attribute 911; any other value leaves the shape untouched.
        if (result.HasValue(ValueKind3.Left)) {
            shape.WrapType = ZenbeMex.Drawing.WrapType.Square;
            shape.SetShapeAttribute(911, ZenbeMex.Drawing.HorizontalAlignment.Left);
            shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Line;
            shape.AllowOverlap = false;
            return;
        }
        if (result.HasValue(ValueKind3.Right)) {
            shape.WrapType = ZenbeMex.Drawing.WrapType.Square;
            shape.SetShapeAttribute(911, ZenbeMex.Drawing.HorizontalAlignment.Right);
            shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Line;
            shape.AllowOverlap = false;
        }
    }
}
internal abstract class StyleIdentifiers {
    protected StyleIdentifiers() {
    }
    /// <summary>
    /// Static field initializers run in textual order, so RootStyle must stay declared before every
    /// key built from it; declared later, CreateChild would be called on a null root.
    /// </summary>
    public static readonly ResourceKey2 RootStyle = new ResourceKey2(StringTable2.Lookup(-2077927485));
    public static readonly ResourceKey2 DerivedStyle01 = RootStyle.CreateChild(StringTable2.Lookup(-2076985984));
    public static readonly ResourceKey2 DerivedStyle02 = RootStyle.CreateChild(StringTable2.Lookup(-2076986070));
    public static readonly ResourceKey2 DerivedStyle03 = RootStyle.CreateChild(StringTable2.Lookup(-2077927439));
    public static readonly ResourceKey2 DerivedStyle04 = RootStyle.CreateChild(StringTable2.Lookup(-2077927442));
    public static readonly ResourceKey2 DerivedStyle05 = RootStyle.CreateChild(StringTable2.Lookup(-2077908454));
    /// <summary>
    /// Refers to the same key instance as DerivedStyle05 rather than creating a new child, so both
    /// names hold the same reference.
    /// </summary>
    public static readonly ResourceKey2 DerivedStyle05Alias = DerivedStyle05;
    public static readonly ResourceKey2 DerivedStyle06 = RootStyle.CreateChild(StringTable2.Lookup(-2077927909));
    public static readonly ResourceKey2 DerivedStyle07 = RootStyle.CreateChild(StringTable2.Lookup(-2077927920));
    public static readonly ResourceKey2 DerivedStyle08 = RootStyle.CreateChild(StringTable2.Lookup(-2077927923));
    public static readonly ResourceKey2 DerivedStyle09 = RootStyle.CreateChild(StringTable2.Lookup(-2077927878));
    public static readonly ResourceKey2 DerivedStyle10 = RootStyle.CreateChild(StringTable2.Lookup(-2077927881));
    public static readonly ResourceKey2 DerivedStyle11 = RootStyle.CreateChild(StringTable2.Lookup(-2076986079));
    public static readonly ResourceKey2 DerivedStyle12 = RootStyle.CreateChild(StringTable2.Lookup(-2076985959));
    public static readonly ResourceKey2 DerivedStyle13 = RootStyle.CreateChild(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 DerivedStyle14 = RootStyle.CreateChild(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 DerivedStyle15 = RootStyle.CreateChild(StringTable2.Lookup(-2077927892));
    public static readonly ResourceKey2 DerivedStyle16 = RootStyle.CreateChild(StringTable2.Lookup(-2077927847));
    public static readonly ResourceKey2 DerivedStyle17 = RootStyle.CreateChild(StringTable2.Lookup(-2077927850));
    public static readonly ResourceKey2 DerivedStyle18 = RootStyle.CreateChild(StringTable2.Lookup(-2077927869));
    public static readonly ResourceKey2 DerivedStyle19 = RootStyle.CreateChild(StringTable2.Lookup(-2077927816));
    public static readonly ResourceKey2 DerivedStyle20 = RootStyle.CreateChild(StringTable2.Lookup(-2077927819));
    public static readonly ResourceKey2 DerivedStyle21 = RootStyle.CreateChild(StringTable2.Lookup(-2077927838));
    public static readonly ResourceKey2 DerivedStyle22 = RootStyle.CreateChild(StringTable2.Lookup(-2077927777));
    public static readonly ResourceKey2 DerivedStyle23 = RootStyle.CreateChild(StringTable2.Lookup(-2077927788));
    public static readonly ResourceKey2 DerivedStyle24 = RootStyle.CreateChild(StringTable2.Lookup(-2077927807));
    public static readonly ResourceKey2 DerivedStyle25 = RootStyle.CreateChild(StringTable2.Lookup(-2077927746));
    public static readonly ResourceKey2 DerivedStyle26 = RootStyle.CreateChild(StringTable2.Lookup(-2077927765));
    public static readonly ResourceKey2 DerivedStyle27 = RootStyle.CreateChild(StringTable2.Lookup(-2077927776));
    public static readonly ResourceKey2 DerivedStyle28 = RootStyle.CreateChild(StringTable2.Lookup(-2077927765));
    public static readonly ResourceKey2 DerivedStyle29 = RootStyle.CreateChild(StringTable2.Lookup(-2077927776));
    public static readonly ResourceKey2 DerivedStyle30 = RootStyle.CreateChild(StringTable2.Lookup(-2077927715));
    public static readonly ResourceKey2 DerivedStyle31 = RootStyle.CreateChild(StringTable2.Lookup(-2077927724));
}
internal sealed class NodeInsertCommand : IBuilderConfigurer {
    private readonly ZenbeMex.Node node;
    internal NodeInsertCommand(ZenbeMex.Node node) {
        this.node = node;
    }
    /// <summary>
    /// Insertion is deferred until Configure runs, and every call passes the same stored node to
    /// InsertNode.
    /// </summary>
    void IBuilderConfigurer.Configure(ZenbeMex.DocumentBuilder builder) {
        builder.InsertNode(node);
    }
}
internal sealed class AlignmentSetter : ParameterizedAction {
    public AlignmentSetter(BlockSource source) : base(LayoutKind.Alignment, source) {
    }
    /// <summary>
    /// Values are compared exactly: 0 gives Left, 1 Center and 2 Right, while anything else, such
    /// as 1.5 or 3, throws ArgumentException before SetAlignment is reached.
    /// </summary>
    internal override void ApplyValue(float value) {
        ParagraphAttributes attributes = GetBlockSource().GetAttributes();
        TextAlignKind alignment;
        if (value == 0f) {
            alignment = TextAlignKind.Left;
        } else if (value == 1f) {
            alignment = TextAlignKind.Center;
        } else if (value == 2f) {
            alignment = TextAlignKind.Right;
        } else {
            throw new System.ArgumentException(string.Format(StringTable2.Lookup(-2077002395), value));
        }
        attributes.SetAlignment(alignment);
    }
}
/// <summary>
/// A completed byte of 0xFF is not written at once; it is held in pendingMarker, and the following
/// byte gets only seven bits with its top bit zero, so a 0xFF is never followed by a byte above
/// 127.
/// </summary>
internal sealed class BitPacker2 {
    /// <summary>
    /// Read only by FlushPartialByte when a held 0xFF has no bits after it; Reset does not clear
    /// it.
    /// </summary>
    private bool pendingFlag;
    internal bool pendingMarker;
    internal ByteBuffer2 output;
    /// <summary>
    /// currentByte collects bits; bitPosition is the next bit index, 7 for an empty byte and 6 for
    /// an empty byte after a held 0xFF; byteCount counts appended bytes.
    /// </summary>
    internal int currentByte;
    internal int byteCount;
    internal int bitPosition = 7;
    internal BitPacker2(ByteBuffer2 output) {
        this.output = output;
    }
    internal void SetPendingFlag(bool value) {
        pendingFlag = value;
    }
    /// <summary>
    /// Same packing as WriteBit applied to bits[0] through bits[count-1], with the state kept in
    /// locals and stored back at the end; only the low bit of each int is used. Example: from an
    /// empty byte, writing 1, 0, 1 leaves currentByte 0xA0 and bitPosition 4.
    /// </summary>
    internal void WriteBits(int[] bits, int count) {
        int current = currentByte;
        int position = bitPosition;
        for (int i = 0; i < count; i++) {
            current |= (bits[i] & 1) << position--;
            if (position < 0) {
                // A completed byte other than 0xFF first releases any held 0xFF, so the pair
                // reaches output in order.
                if (current != 255) {
                    if (pendingMarker) {
                        output.Append(255);
                        byteCount++;
                        pendingMarker = false;
                    }
                    output.Append(current);
                    byteCount++;
                    position = 7;
                } else {
                    pendingMarker = true;
                    position = 6;
                }
                current = 0;
            }
        }
        currentByte = current;
        bitPosition = position;
    }
    internal void WriteBit(int bit) {
        currentByte |= (bit & 1) << bitPosition--;
        if (bitPosition < 0) {
            if (currentByte != 255) {
                if (pendingMarker) {
                    output.Append(255);
                    byteCount++;
                    pendingMarker = false;
                }
                output.Append(currentByte);
                byteCount++;
                bitPosition = 7;
            } else {
                pendingMarker = true;
                bitPosition = 6;
            }
            currentByte = 0;
        }
    }
    /// <summary>
    /// With a held 0xFF and bits after it, both bytes are written and the free low bits are filled
    /// from ErrorReporter2.ShiftRight(42, 6 - bitPosition). With a held 0xFF and no bits after it,
    /// 0xFF and 42 are written only when pendingFlag is set, otherwise nothing changes. Without a
    /// held 0xFF, a partial byte is padded the same way and an empty byte writes nothing.
    /// </summary>
    internal void FlushPartialByte() {
        if (pendingMarker) {
            if (bitPosition != 6) {
                output.Append(255);
                byteCount++;
                pendingMarker = false;
                currentByte |= ErrorReporter2.ShiftRight(42, 6 - bitPosition);
                output.Append(currentByte);
                byteCount++;
                bitPosition = 7;
                currentByte = 0;
                return;
            }
            if (pendingFlag) {
                output.Append(255);
                byteCount++;
                output.Append(42);
                byteCount++;
                bitPosition = 7;
                currentByte = 0;
                pendingMarker = false;
                return;
            }
        } else if (bitPosition != 7) {
            currentByte |= ErrorReporter2.ShiftRight(42, 6 - bitPosition);
            output.Append(currentByte);
            byteCount++;
            bitPosition = 7;
            currentByte = 0;
        }
    }
    public int TakeByteCount() {
        // Flush, read and reset must run in this order, or the padding byte would be left out of
        // the count, or the count would be zeroed before it is read.
        FlushPartialByte();
        int count = byteCount;
        Reset();
        return count;
    }
    /// <summary>
    /// A held 0xFF that was never appended is dropped here; pendingFlag keeps its value.
    /// </summary>
    internal void Reset() {
        pendingMarker = false;
        bitPosition = 7;
        currentByte = 0;
        byteCount = 0;
    }
    /// <summary>
    /// Counts without writing anything: a held 0xFF counts as two bytes, itself and the byte that
    /// must follow it, and otherwise a partial byte adds one. Example: byteCount 5 with bitPosition
    /// 3 gives 6.
    /// </summary>
    internal int GetByteCountWithPending() {
        if (pendingMarker) {
            return byteCount + 2;
        }
        return byteCount + (!(bitPosition == 7) ? 1 : 0);
    }
}
internal static class RtfReader2 {
    /// <summary>
    /// List level -1 marks the outermost part. Only there does the numbered attribute decide (1
    /// true, 0 false, -1 left as is), and numbered is cleared again afterwards; nested parts are
    /// always numbered.
    /// </summary>
    internal static void ReadDocumentPart(DocumentContext9 context, ZenbeMex.CompositeNode parent, ListContext2 listContext) {
        int numbered = ReadPartAttributes(context);
        if (context.GetListLevel() == -1) {
            if (numbered == 1) {
                context.SetNumbered(true);
            }
            if (numbered == 0) {
                context.SetNumbered(false);
            }
        } else {
            context.SetNumbered(true);
        }
        // A new list context is resolved when none was passed, or when this part names a list
        // style that differs from the passed context's; the as-cast yields null if the resolver
        // returns another type, and ReadListAttributes then skips start values.
        if (listContext == null || context.GetListStyle() != null && context.GetListStyle() != listContext.GetStyleName()) {
            listContext = (object)context.GetListResolver().Resolve(context.GetListStyle(), (string)null, context.GetListFormat()) as ListContext2;
        }
        ReadGroupContent(context, parent, listContext);
        if (context.GetListLevel() == -1) {
            context.SetNumbered(false);
        }
    }
    internal static void ReadGroupContent(DocumentContext9 context, ZenbeMex.CompositeNode parent, ListContext2 listContext) {
        PathDataStream reader = context.GetReader();
        // Each group raises the list level on entry and lowers it on exit, so the outermost part
        // reads its content at level 0 and each nested part one level deeper.
        context.SetListLevel(context.GetListLevel() + 1);
        while (reader.ReadChild(StringTable2.Lookup(-2076872756))) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076302665)) {
                context.SetInSection(true);
                ReadGroupAttributes(context);
                ReadBlockElements(context, parent, StringTable2.Lookup(-2076302665), listContext);
                context.SetInSection(false);
            } else if (name == StringTable2.Lookup(-2076433928)) {
                bool wasInSection = context.IsInSection();
                context.SetInSection(true);
                ReadListGroup(context, parent, listContext);
                // Non-short-circuit & of two bools: in-section is set back to true only when the
                // parent is a footnote and the flag was true before, otherwise it ends false.
                context.SetInSection(parent.NodeType == ZenbeMex.NodeType.Footnote & wasInSection);
            } else {
                reader.SkipToEnd();
            }
            // Set after every child, skipped ones included, so later siblings are numbered even if
            // the part's attribute said otherwise.
            context.SetNumbered(true);
        }
        context.SetListLevel(context.GetListLevel() - 1);
    }
    private static int ReadPartAttributes(DocumentContext9 context) {
        // The list style is cleared first so a style from an earlier part is not carried over; the
        // result is 1 or 0 from the two numbering attributes, the later one winning, or -1 if
        // neither appears.
        context.SetListStyle((string)null);
        PathDataStream reader = context.GetReader();
        int numbered = -1;
        while (reader.MoveToNextAttribute()) {
            // Common attributes are consumed by the context first; unknown remaining names are
            // reported through WarnUnknown, not rejected.
            if (!context.TryReadCommonAttribute(reader)) {
                string name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076302683)) {
                    numbered = reader.GetValue() == StringTable2.Lookup(-2076897078) ? 1 : 0;
                } else if (name == StringTable2.Lookup(-2076302644)) {
                    numbered = 1;
                } else if (name == StringTable2.Lookup(-2076903949)) {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076302608));
                } else {
                    context.WarnUnknown(StringTable2.Lookup(-2076872756), reader.GetLocalName());
                }
            }
        }
        return numbered;
    }
    private static void ReadGroupAttributes(DocumentContext9 context) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextAttribute()) {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076903949)) {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076302624));
            }
        }
    }
    private static void ReadListGroup(DocumentContext9 context, ZenbeMex.CompositeNode parent, ListContext2 listContext) {
        ReadListAttributes(context, listContext);
        ReadBlockElements(context, parent, StringTable2.Lookup(-2076433928), listContext);
    }
    private static void ReadListAttributes(DocumentContext9 context, ListContext2 listContext) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextAttribute()) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076302071)) {
                if (listContext == null) {
                    continue;
                }
                // Before a start value is applied, the current list is replaced by AddCopy's
                // result on the document's lists, then the level at the current list level is read
                // from it.
                listContext.SetCurrentList(context.GetDocument().Lists.AddCopy(listContext.GetCurrentList()));
                int startAt = reader.ValueInt();
                ZenbeMex.Lists.ListLevel level = listContext.GetCurrentList().ListLevels[context.GetListLevel()];
                // In-range values go straight to the level; an out-of-range value becomes a
                // LevelOverride, unless the list already has an override for that level, in which
                // case the value is ignored.
                if (ZenbeMex.Lists.ListLevel.IsStartAtInRange(startAt)) {
                    level.StartAt = startAt;
                    continue;
                }
                if (listContext.GetCurrentList().HasOverride(level.GetLevelNumber())) {
                    continue;
                }
                LevelOverride levelOverride = new LevelOverride(context.GetDocument(), level.GetLevelNumber());
                levelOverride.StartAt = startAt;
                levelOverride.HasStartAt = true;
                listContext.GetCurrentList().GetOverrides().Add(levelOverride);
            } else if (name == StringTable2.Lookup(-2076302017) || name == StringTable2.Lookup(-2076903949)) {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076302046));
            } else {
                context.WarnUnknown(StringTable2.Lookup(-2076433928), reader.GetLocalName());
            }
        }
    }
    private static void ReadBlockElements(DocumentContext9 context, ZenbeMex.CompositeNode parent, string elementName, ListContext2 listContext) {
        PathDataStream reader = context.GetReader();
        // isFirst is true only for the first paragraph element in this container; nested parts and
        // other elements before it do not clear it.
        bool isFirst = true;
        while (reader.ReadChild(elementName)) {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076887490) || name == StringTable2.Lookup(-2076887050)) {
                ParagraphImporter.ImportParagraphWithList(context, reader.GetLocalName(), elementName, parent, listContext, isFirst);
                isFirst = false;
            } else if (name == StringTable2.Lookup(-2076872756)) {
                // A nested part re-enters ReadDocumentPart with the same parent and list context,
                // which raises the list level again.
                ReadDocumentPart(context, parent, listContext);
            } else if (name == StringTable2.Lookup(-2076301995) || name == StringTable2.Lookup(-2076985917)) {
                // These two names are not imported; they raise a DataLoss warning that names the
                // container.
                context.Warn(ZenbeMex.WarningType.DataLoss, true, elementName);
            } else {
                reader.SkipToEnd();
            }
        }
    }
}
internal sealed class TextLineLayout : GridLayoutBase {
    internal TextLineLayout(int columns, int rows) : base(columns, rows) {
        SetName(StringTable2.Lookup(-2076933695));
    }
    protected override void ApplyTextLine(IBufferFactory factory) {
        // Replaces the buffer with a grid of the configured column and row counts taken from the
        // factory.
        SetBuffer(factory.CreateGrid(GetColumns(), GetRows()));
    }
}
/// <summary>
/// Adds to CipherBase4 a key fixed at construction and an abstract byte form supplied by
/// subclasses.
/// </summary>
internal abstract class KeyedBlob : CipherBase4 {
    private readonly PixelFormat3 key;
    public abstract byte[] GetBytes();
    internal KeyedBlob(bool isPrivate, PixelFormat3 key) : base(isPrivate) {
        this.key = key;
    }
    public PixelFormat3 GetKey() {
        return key;
    }
}
