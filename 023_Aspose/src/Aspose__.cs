/*
 * Binary writers and readers for header, brush, payload and titled records, an ellipse drawer, and
 * orientation and coordinate helpers. Each writer casts the record it gets to the concrete type it
 * expects and writes fields in a fixed order, often by handing parts to a dedicated writer.
 * StateReader goes the other way: it reads a flag word and then an item array whose layout that
 * flag word selects, and replaces the caller's entry with the result. ValueHelpers is stateless
 * and offers axis selection by orientation parity, edge lookup, comparison functions and a bounded
 * search over a linked list.
 */
using System.IO;

internal sealed class HeaderSerializer : BinarySerializer {
    public HeaderSerializer() {
    }
    internal override bool WriteHeader(ParentState state, System.IO.Stream stream) {
        // The cast throws InvalidCastException if state is not a HeaderInfo.
        HeaderInfo header = (HeaderInfo)(object)state;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        // Each value is cut to its low 16 bits, so 70000 is written as 4464, and the header always
        // takes 8 bytes, little-endian.
        writer.Write((ushort)header.GetFirstValue());
        writer.Write((ushort)header.GetSecondValue());
        writer.Write((ushort)header.GetThirdValue());
        writer.Write((ushort)header.GetFourthValue());
        return true;
    }
}
internal sealed class BrushDataWriter : RecordWriterBase {
    private readonly BrushDataFlags flags;
    internal BrushDataWriter(BrushDataFlags flags) {
        this.flags = flags;
    }
    /// <summary>
    /// Sections go out in a fixed order: transform, then blend data, then focus scales, each only
    /// when its flag is set; a reader must follow the same order.
    /// </summary>
    internal override void WriteBrushData(Record3 record, System.IO.BinaryWriter writer) {
        BrushData2 brushData = (BrushData2)(object)record;
        if ((this.flags & BrushDataFlags.BrushDataTransform) == BrushDataFlags.BrushDataTransform) {
            new TransformWriter().WriteComponents(brushData.GetTransform(), writer);
        }
        // If both preset colors and horizontal blend factors are flagged, only the preset colors
        // are written, because that branch is checked first.
        if ((this.flags & BrushDataFlags.BrushDataPresetColors) != 0 || (this.flags & BrushDataFlags.BrushDataBlendFactorsH) != 0) {
            if ((this.flags & BrushDataFlags.BrushDataPresetColors) == BrushDataFlags.BrushDataPresetColors) {
                new PresetColorsWriter().WriteBrushData(brushData.GetBlendData(), writer);
            } else if ((this.flags & BrushDataFlags.BrushDataBlendFactorsH) == BrushDataFlags.BrushDataBlendFactorsH) {
                new BlendFactorWriter().WriteBrushData(brushData.GetBlendData(), writer);
            }
        }
        if ((this.flags & BrushDataFlags.BrushDataFocusScales) == BrushDataFlags.BrushDataFocusScales) {
            new RecordWriter7().WriteRecord(brushData.GetFocusScales(), writer);
        }
    }
}
internal sealed class StateReader : BlockReader3 {
    public StateReader() {
    }
    /// <summary>
    /// Reads a 32-bit flag word and then the item array, and hands the new PayloadItem back through
    /// the ref parameter in place of the entry passed in.
    /// </summary>
    internal override bool ReadState(ref DirectoryEntry entry, System.IO.Stream stream) {
        PayloadItem item = new PayloadItem(entry);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        item.SetFlags(reader.ReadUInt32());
        ReadItem[] items;
        // The flags were stored just above, before this check picks between unit records and grid
        // records for the array read.
        if (item.HasUnitRecords()) {
            items = ArrayReaders.ReadUnitRecords(item.GetCount(), reader);
            item.SetItems(items);
        } else {
            items = ArrayReaders.ReadGridRecords(item.GetCount(), reader);
            item.SetItems(items);
        }
        entry = item;
        return true;
    }
}
internal sealed class RecordWriter5 : RecordWriter4 {
    public RecordWriter5() {
    }
    /// <summary>
    /// The base fields go first through RecordSerializer2, then the raw data bytes with no length
    /// prefix, so the reader must get the length from elsewhere.
    /// </summary>
    internal override void Write(System.IO.BinaryWriter writer, Record2 record) {
        TitledEntry entry = (TitledEntry)(object)record;
        new RecordSerializer2().Write(writer, entry);
        writer.Write(entry.GetData());
    }
}
internal sealed class EllipseDrawer : EllipseDrawerBase {
    private readonly MetafileRenderer2 renderer;
    /// <summary>
    /// The renderer is built once with this drawer and shared through Painter.
    /// </summary>
    public EllipseDrawer() {
        this.renderer = new ScaledGraphicsRenderer(this);
    }
    public override MetafileRenderer2 Painter {
        get {
            return this.renderer;
        }
    }
    protected override void DrawShape(ReadSession session, RenderState2 state) {
        // Draws only the outline, using the state's pen and the current item's rectangle on the
        // host Graphics.
        state.GetHostObject<System.Drawing.Graphics>().DrawEllipse(state.GetPen(), session.GetItem().GetRectangle());
    }
}
internal sealed class BufferedPayload : ParentState {
    private byte[] data;
    public BufferedPayload(ParentState parent) : base(parent) {
    }
    /// <summary>
    /// Returns the stored array itself, not a copy; it is null until SetData is called.
    /// </summary>
    internal byte[] GetData() {
        return data;
    }
    internal void SetData(byte[] value) {
        data = value;
    }
}
internal sealed class ValueHelpers {
    public ValueHelpers() {
    }

    /// <summary>
    /// For positive code, depth is the position of the highest set bit, and the result is
    /// (2*offset+1)/2^(depth+1), where offset is the low depth bits of (code&gt;&gt;1)-1. For code
    /// 5: lowBit=1, index=2, depth=2, fraction=0.125, offset=1&amp;3=1, result 0.375. Codes 0 and 1
    /// give 0.5, and 4 and 5 both give 0.375 because the low bit is dropped.
    /// </summary>
    public static double DecodeFraction(int code, ref int lowBit) {
        double fraction = 0.5;
        lowBit = code & 1;
        int index = code >> 1;
        int depth = 0;

        while ((code = code >> 1) != 0) {
            fraction /= 2.0;
            depth++;
        }

        if (depth != 0) {
            int offset = index - 1 & (1 << depth) - 1;
            fraction += fraction * 2.0 * offset;
        }

        return fraction;
    }

    public static int GetParity(Orientation2 orientation) {
        return (int)orientation & 1;
    }

    /// <summary>
    /// Odd orientations pick Y and even ones pick X; SelectWidthAlt does the opposite.
    /// </summary>
    public static float SelectWidth(PointValue point, Orientation2 orientation) {
        return ValueHelpers.GetParity(orientation) != 0 ? point.Y : point.X;
    }

    public static float SelectWidthAlt(PointValue point, Orientation2 orientation) {
        return ValueHelpers.GetParity(orientation) == 0 ? point.Y : point.X;
    }

    public static double SelectValue(Offset2D offset, Orientation2 orientation) {
        return ValueHelpers.GetParity(orientation) != 0 ? offset.GetY() : offset.GetX();
    }

    public static double SelectValueAlt(Offset2D offset, Orientation2 orientation) {
        return ValueHelpers.GetParity(orientation) == 0 ? offset.GetY() : offset.GetX();
    }

    public static float GetComponent(BoundingBox box, Orientation2 orientation) {
        float result;

        switch (orientation) {
        case Orientation2.Left:
            result = box.Left;
            break;

        case Orientation2.Top:
            result = box.Top;
            break;

        case Orientation2.Right:
            result = box.Right;
            break;

        case Orientation2.Bottom:
            result = box.Bottom;
            break;

        // Values other than the four edges give 0.
        default:
            result = 0.0f;
            break;
        }

        return result;
    }

    public static bool IsWithinRange(BoundingBox box, PointValue point, Orientation2 orientation) {
        // Even orientations test Y against Top..Bottom, and odd ones test X against Left..Right,
        // with the tolerance of IsNearlyBetweenSingle.
        return ValueHelpers.GetParity(orientation) == 0 ? FloatComparisons.IsNearlyBetweenSingle((double)box.Top, (double)point.Y, (double)box.Bottom) : FloatComparisons.IsNearlyBetweenSingle((double)box.Left, (double)point.X, (double)box.Right);
    }

    public static bool IsBitTwoClear(Orientation2 orientation) {
        return (orientation & Orientation2.Right) == 0;
    }

    /// <summary>
    /// Fits Comparison&lt;Coordinate&gt;; the descending versions swap the operands. If either X is
    /// NaN, the result is 0.
    /// </summary>
    public static int CompareHorizontal(Coordinate first, Coordinate second) {
        if (first.Position.X > second.Position.X) {
            return 1;
        }
        if (first.Position.X < second.Position.X) {
            return -1;
        }
        return 0;
    }

    public static int CompareHorizontalDescending(Coordinate first, Coordinate second) {
        if (second.Position.X > first.Position.X) {
            return 1;
        }
        if (second.Position.X < first.Position.X) {
            return -1;
        }
        return 0;
    }

    public static int CompareVertical(Coordinate first, Coordinate second) {
        if (first.Position.Y > second.Position.Y) {
            return 1;
        }
        if (first.Position.Y < second.Position.Y) {
            return -1;
        }
        return 0;
    }

    public static int CompareVerticalDescending(Coordinate first, Coordinate second) {
        if (second.Position.Y > first.Position.Y) {
            return 1;
        }
        if (second.Position.Y < first.Position.Y) {
            return -1;
        }
        return 0;
    }

    public static bool MatchesParity(Offset2D offset, Orientation2 orientation) {
        bool positive = ValueHelpers.SelectValueAlt(offset, orientation) > 0.0;
        // The flag is true only when the enum value is 1 or 2 (for example, 0+1=1 has bit 1 clear,
        // while 1+1=2 has it set).
        bool flag = ((int)orientation + 1 & 2) != 0;
        return positive == flag;
    }

    /// <summary>
    /// Walks from start through GetNext, skipping excluded nodes, and returns the first non-null
    /// FindMatch result. A full pass with no match starts again from start, up to ten passes, then
    /// returns null.
    /// </summary>
    public static Match FindFirstMatch(LinkedNode start) {
        for (int attempt = 0; attempt < 10; attempt++) {
            LinkedNode node = start;
            LinkedNode next;

            do {
                if (!node.IsExcluded()) {
                    Match match = node.FindMatch(start);

                    if (match != null) {
                        return match;
                    }
                }

                next = node.GetNext();
                node = next;
            }
            while (next != null);
        }

        return null;
    }
}
internal sealed class ItemWriter : EntryWriterBase {
    public ItemWriter() {
    }
    /// <summary>
    /// Defers to the shared static WriteEntry and always reports success.
    /// </summary>
    internal override bool WriteItem(ReadContext context, BinaryWriter writer) {
        EntryWriterBase.WriteEntry(context, writer);
        return true;
    }
}
