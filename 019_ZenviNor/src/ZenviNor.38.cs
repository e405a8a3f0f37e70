/*
 * Holds a set of small, separate helper types. LayoutNode and LayoutState compare by value and
 * build hashes by combining their fields with 397. EventQueue removes path nodes from the front of
 * its queue while a collider accepts them against a cloned cursor. BorderStyleWriter splits the
 * parts of a border value into colour, style and width lists and writes one property per list.
 * SegmentSerializer writes an indexed block as a header, a number, its pairs and its payload.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class LayoutNode : StyleBase2
{
    private int level;

    private int index;

    private uint mask;

    private TextOutOptions style;

    private GraphicsMode owner;

    private float scale;

    private float offset;

    private GridBox tag;

    private string label;

    /// <summary>
    /// Payload is not used in SameAs or GetHashCode, so two nodes that differ only in payload are
    /// equal.
    /// </summary>
    private byte[] payload;

    public int Level()
    {
        return level;
    }

    public void SetLevel(int A_1)
    {
        level = A_1;
    }

    public int Index()
    {
        return index;
    }

    public void SetIndex(int A_1)
    {
        index = A_1;
    }

    public uint Mask()
    {
        return mask;
    }

    public void SetMask(uint A_1)
    {
        mask = A_1;
    }

    public TextOutOptions Style()
    {
        return style;
    }

    public void SetStyle(TextOutOptions A_1)
    {
        style = A_1;
    }

    public GraphicsMode Owner()
    {
        return owner;
    }

    public void SetOwner(GraphicsMode A_1)
    {
        owner = A_1;
    }

    public float Scale()
    {
        return scale;
    }

    public void SetScale(float A_1)
    {
        scale = A_1;
    }

    public float Offset()
    {
        return offset;
    }

    public void SetOffset(float A_1)
    {
        offset = A_1;
    }

    public GridBox Tag()
    {
        return tag;
    }

    public void SetTag(GridBox A_1)
    {
        tag = A_1;
    }

    public string Label()
    {
        return label;
    }

    public void SetLabel(string A_1)
    {
        label = A_1;
    }

    public byte[] Payload()
    {
        return payload;
    }

    public void SetPayload(byte[] A_1)
    {
        payload = A_1;
    }

    /// <summary>
    /// Checks the base state first, then level, then the other fields; scale and offset use
    /// float.Equals, so two NaN values count as equal.
    /// </summary>
    protected bool SameAs(LayoutNode A_1)
    {
        if (!IsSameAs(A_1))
        {
            return false;
        }

        if (level != A_1.level)
        {
            return false;
        }

        if (index == A_1.index && mask == A_1.mask && style == A_1.style && owner == A_1.owner && scale.Equals(A_1.scale) && offset.Equals(A_1.offset) && object.Equals(tag, A_1.tag))
        {
            // Null labels match each other, and the comparison is ordinal and case-sensitive.
            return string.Equals(label, A_1.label);
        }

        return false;
    }

    /// <summary>
    /// The runtime types must match exactly, so a node never equals an instance of a derived type.
    /// </summary>
    public override bool Equals(object A_1)
    {
        if (A_1 == null)
        {
            return false;
        }

        if ((object)this == A_1)
        {
            return true;
        }

        if (A_1.GetType() != GetType())
        {
            return false;
        }

        return SameAs((LayoutNode)A_1);
    }

    public override int GetHashCode()
    {
        // Each field is XORed into the running value, which is then multiplied by 397. Enums and
        // the uint mask are cast to int first, and null tag or label count as 0. The payload is
        // left out, which matches SameAs.
        int hash = base.GetHashCode() * 397;
        hash = (hash ^ level) * 397;
        int combined = ((((((hash ^ index) * 397 ^ (int)mask) * 397 ^ (int)style) * 397 ^ (int)owner) * 397 ^ scale.GetHashCode()) * 397 ^ offset.GetHashCode()) * 397;
        int tagHash = (tag != null) ? tag.GetHashCode() : 0;
        return (combined ^ tagHash) * 397 ^ ((label != null) ? label.GetHashCode() : 0);
    }
}
internal sealed class CodeHolder : ShapeRecord5
{
    private ushort code;

    internal ushort Code()
    {
        return code;
    }

    internal void SetCode(ushort A_1)
    {
        code = A_1;
    }
}
internal sealed class EventQueue
{
    protected ElementBuilder source;

    /// <summary>
    /// A non-generic queue holds PathNode items in FIFO order; Dequeue casts each one back.
    /// </summary>
    protected Queue pending = new Queue();

    public EventQueue(ElementBuilder A_1)
    {
        source = A_1;
    }

    public bool IsEmpty()
    {
        return pending.Count == 0;
    }

    public void Enqueue(PathNode A_1)
    {
        pending.Enqueue(A_1);
    }

    /// <summary>
    /// Queue.Dequeue throws InvalidOperationException when the queue is empty, so check IsEmpty
    /// first.
    /// </summary>
    public PathNode Dequeue()
    {
        return (PathNode)pending.Dequeue();
    }

    /// <summary>
    /// Works on a fresh cursor clone from the source. It removes front nodes while the collider
    /// resolves them against that sequence and stops at the first node it rejects, which stays
    /// queued. One PlaceholderItem at the front is then dropped. The method returns null when the
    /// sequence is empty.
    /// </summary>
    public CloneableSequence NextReady()
    {
        CloneableSequence sequence = source.CloneCursor();
        PathCollider collider = source.Registry();
        while (pending.Count > 0 && collider.ResolveCollision(sequence, (PathNode)pending.Peek()))
        {
            Dequeue();
        }

        if (pending.Count > 0 && pending.Peek() is PlaceholderItem)
        {
            Dequeue();
        }

        if (!(sequence.GetCount() > 0))
        {
            return null;
        }

        return sequence;
    }
}
internal sealed class BorderStyleWriter : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514566);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.BorderLeft;
    }

    public override bool IsConstant()
    {
        return false;
    }

    /// <summary>
    /// Puts each child value into one or more target lists by its short value. Any empty list gets
    /// a default value built from a resource string. The method then writes the three longhand
    /// properties through the base ApplyBorder overload.
    /// </summary>
    public override void ApplyBorder(StyleResolver A_1, IFileSink A_2, IValueAccessor A_3, bool A_4)
    {
        List<IValueAccessor> colorValues;
        List<IValueAccessor> widthValues;
        List<IValueAccessor> styleValues;
        // The lookup tables come from the top-side colour, style and width readers; the casts
        // throw if the resolver returns a different reader type.
        Registry2<CodedValue> colorLookup = ((NamedValueReader2)A_1.GetProperty(CssProperty.BorderTopColor)).GetLookupTable();
        Registry2<CodedValue> styleLookup = ((NamedValueReader2)A_1.GetProperty(CssProperty.BorderTopStyle)).GetLookupTable();
        Registry2<CodedValue> widthLookup = ((SymbolReferenceReader)A_1.GetProperty(CssProperty.BorderTopWidth)).CreateLookup();
        colorValues = new List<IValueAccessor>();
        styleValues = new List<IValueAccessor>();
        widthValues = new List<IValueAccessor>();
        IValueAccessor[] array = ChildCollector.bwvk(A_3);
        foreach (IValueAccessor value in array)
        {
            switch (value.GetShortValue())
            {
                // Short value 12 goes into all three lists.
                case 12:
                    colorValues.Add(value);
                    styleValues.Add(value);
                    widthValues.Add(value);
                    break;
                case 35:
                    {
                        // The text is lowercased so the lookups ignore case. A keyword found in
                        // several tables goes into each of their lists, and one found in none is
                        // dropped.
                        string text = value.GetDescription().ToLowerInvariant();
                        if (colorLookup.drok(text) != null)
                        {
                            colorValues.Add(value);
                        }

                        if (styleLookup.drok(text) != null)
                        {
                            styleValues.Add(value);
                        }

                        if (widthLookup.drok(text) != null)
                        {
                            widthValues.Add(value);
                        }

                        break;
                    }
                // Short value 27 feeds only the colour list, while the range 13 to 23 below feeds
                // only width; other short values are ignored.
                case 27:
                    colorValues.Add(value);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    widthValues.Add(value);
                    break;
            }
        }

        // The fallback keeps each longhand from being written with an empty list.
        if (colorValues.Count == 0)
        {
            colorValues.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        if (styleValues.Count == 0)
        {
            styleValues.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        if (widthValues.Count == 0)
        {
            widthValues.Add(ChildCollector.bwva(null, ResourceStrings2.GetString(-923354851)));
        }

        // The writes go in a fixed order: colour, then style, then width.
        ApplyBorder(A_2, ResourceStrings2.GetString(-923514146), colorValues, A_4);
        ApplyBorder(A_2, ResourceStrings2.GetString(-923514244), styleValues, A_4);
        ApplyBorder(A_2, ResourceStrings2.GetString(-923514342), widthValues, A_4);
    }
}
internal sealed class ValuePair
{
    private int first;

    private int second;

    internal ValuePair(int A_1, int A_2)
    {
        SetFirst(A_1);
        SetSecond(A_2);
    }

    internal int Second()
    {
        return second;
    }

    internal void SetSecond(int A_1)
    {
        // A value outside 0 to 1 is ignored, and the old value stays. For example, new
        // ValuePair(5, 1) leaves first at 0 and sets second to 1.
        if (A_1 < 0 || A_1 > 1)
        {
            return;
        }

        second = A_1;
    }

    internal int First()
    {
        return first;
    }

    internal void SetFirst(int A_1)
    {
        // The allowed range is 0 to 3; any other value leaves the field unchanged.
        if (A_1 < 0 || A_1 > 3)
        {
            return;
        }

        first = A_1;
    }
}
internal sealed class ByteBlock : ElementSource2
{
    internal override NodeKind6 GetElement()
    {
        return (NodeKind6)14;
    }

    internal byte FirstByte()
    {
        // This needs a payload with at least one byte; indexing an empty array throws.
        return GetPayload()[0];
    }

    internal override bool IsTerminated()
    {
        return true;
    }
}
internal sealed class Base64Padding : ExtractorBase
{
    /// <summary>
    /// IsPadding compares incoming bytes against this fixed value, 61.
    /// </summary>
    private readonly byte padding = 61;

    public Base64Padding()
    {
    }

    /// <summary>
    /// Returns false with a null chunk unless the input is a StreamTokenParser. Otherwise it passes
    /// this extractor to ReadToken and returns that call's result.
    /// </summary>
    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag A_1, out DataChunk3 A_2)
    {
        StreamTokenParser parser = A_1 as StreamTokenParser;
        if (parser == null)
        {
            A_2 = null;
            return false;
        }

        if (parser.ReadToken(this, out A_2))
        {
            return true;
        }

        return false;
    }

    internal bool IsPadding(byte A_1)
    {
        return A_1 == padding;
    }

    /// <summary>
    /// Wraps the position and bytes in a FixedKindNode.
    /// </summary>
    internal DataChunk3 CreateBlock(long A_1, byte[] A_2)
    {
        return new FixedKindNode(A_1, A_2);
    }
}
internal sealed class NodeFactory : ColladaNodeBase
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new HyperbolaGeometryBuilder();
    }
}
internal sealed class BlockRefDataFactory : IBaseObjectProvider
{
    /// <summary>
    /// Each call returns a new context data object.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbBlkRefObjectContextData();
    }
}
internal sealed class StateController : DictionaryVarObject
{
    protected override void WriteHeaderFields()
    {
        // ReadCount is called only for its side effect; its value is discarded.
        _ = ReadCount();
    }

    protected override void WriteDataHeader()
    {
        reader.__nc4400a5a91cc52a891dc203c(0L);
    }
}
internal sealed class LayoutState
{
    private RenderState3 core;

    private int index;

    private GridCell[] entries;

    private bool enabled = true;

    public LayoutState()
    {
        core = new RenderState3();
    }

    /// <summary>
    /// The core gets its own RenderState3 through the copy constructor, but the entries array is
    /// shared by reference, so element changes show in both states.
    /// </summary>
    public LayoutState(LayoutState source)
    {
        core = new RenderState3(source.core);
        enabled = source.enabled;
        index = source.index;
        entries = source.entries;
    }

    /// <summary>
    /// Index stays 0 and enabled stays true here.
    /// </summary>
    public LayoutState(TextFlags outlineCap)
    {
        core = new RenderState3(outlineCap);
    }

    /// <summary>
    /// The same scale value goes to the core and is stored as index.
    /// </summary>
    public LayoutState(TextFlags outlineCap, int scale)
    {
        core = new RenderState3(outlineCap, scale);
        index = scale;
    }

    public RenderState3 Core()
    {
        return core;
    }

    public int Index()
    {
        return index;
    }

    public BrushStyle2 Matrix()
    {
        return core.GetFrontMode();
    }

    public void SetMatrix(BrushStyle2 startCap)
    {
        core.SetFrontMode(startCap);
    }

    public int Count()
    {
        return core.GetFlags();
    }

    public CultureOption Shape()
    {
        return core.GetFormat();
    }

    public TextFlags Source()
    {
        return core.GetHandle();
    }

    public void SetSource(TextFlags outlineCap)
    {
        core.SetHandle(outlineCap);
    }

    /// <summary>
    /// The core made by the constructor is replaced with a clone of RenderState3's default;
    /// CreateDisabled does the same with the read-only default and clears enabled.
    /// </summary>
    public static LayoutState CreateEnabled()
    {
        LayoutState state = new LayoutState();
        state.core = RenderState3.GetDefault().Clone();
        state.enabled = true;
        return state;
    }

    public static LayoutState CreateDisabled()
    {
        LayoutState state = new LayoutState();
        state.core = RenderState3.GetReadOnlyDefault().Clone();
        state.enabled = false;
        return state;
    }

    public PenStyle Pen()
    {
        return core.GetStencilMode();
    }

    public void SetPen(PenStyle endCap)
    {
        core.SetStencilMode(endCap);
    }

    public BrushStyle2 Offset()
    {
        return core.GetBackMode();
    }

    public void SetOffset(BrushStyle2 dashCap)
    {
        core.SetBackMode(dashCap);
    }

    public ClipRegion Clip()
    {
        return core.GetTopology();
    }

    public void SetClip(ClipRegion lineJoin)
    {
        core.SetTopology(lineJoin);
    }

    /// <summary>
    /// Spacing, Leading and Zoom return fixed factors when enabled (1/6 ≈ 0.1667, 1/6 and 1.03) and
    /// neutral values (0, 0 and 1) when disabled.
    /// </summary>
    public float Spacing()
    {
        if (enabled)
        {
            return 1f / 6f;
        }

        return 0f;
    }

    public float Leading()
    {
        if (enabled)
        {
            return 1f / 6f;
        }

        return 0f;
    }

    public float Zoom()
    {
        if (enabled)
        {
            return 1.03f;
        }

        return 1f;
    }

    public GridCell[] Entries()
    {
        return entries;
    }

    public float[] GetSamples(out float A_1)
    {
        return core.ReadSettings(out A_1);
    }

    public void SetShape(int A_1, CultureOption A_2)
    {
        core.ReportUnsupported(A_1, A_2);
    }

    /// <summary>
    /// Updates both the core and the local array so Entries() and the core stay in step.
    /// </summary>
    public void SetEntries(GridCell[] A_1)
    {
        core.SetTextures(A_1);
        entries = A_1;
    }

    public void SetValues(float A_1, float[] A_2)
    {
        core.SetScaleAndWeights(A_1, A_2);
    }

    public override string ToString()
    {
        return core.ToString();
    }

    /// <summary>
    /// Entries are compared by array reference, so two arrays with the same cells still make the
    /// states unequal.
    /// </summary>
    protected bool IsSameAs(LayoutState A_1)
    {
        if (!object.Equals(core, A_1.core))
        {
            return false;
        }

        if (!enabled.Equals(A_1.enabled))
        {
            return false;
        }

        if (index == A_1.index)
        {
            return object.Equals(entries, A_1.entries);
        }

        return false;
    }

    public override bool Equals(object A_1)
    {
        if (A_1 == null)
        {
            return false;
        }

        if ((object)this == A_1)
        {
            return true;
        }

        if (A_1.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((LayoutState)A_1);
    }

    public override int GetHashCode()
    {
        int coreHash = (core != null) ? core.GetHashCode() : 0;
        // The array's reference-based hash matches the reference comparison in IsSameAs.
        int hash = ((coreHash * 397 ^ enabled.GetHashCode()) * 397 ^ index) * 397;
        int entriesHash = (entries != null) ? entries.GetHashCode() : 0;
        return hash ^ entriesHash;
    }
}
internal sealed class SegmentSerializer : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the shared header, then the block number, then each UintPair in order through a new
    /// Vector2Serializer3, then the payload. No item count is written here, and the method always
    /// returns true.
    /// </summary>
    internal override bool WriteBody(FileCacheKey A_1, BinaryWriter A_2)
    {
        BinaryPayloadWriter.WriteHeader(A_1, A_2);
        // Throws InvalidCastException if the key is not an IndexedBlock.
        IndexedBlock block = (IndexedBlock)(object)A_1;
        A_2.Write(block.GetNumber());
        if (block.GetItems().Length != 0)
        {
            UintPair[] array = block.GetItems();
            foreach (UintPair item in array)
            {
                new Vector2Serializer3().WriteBinary(A_2, item);
            }
        }

        A_2.Write(block.GetPayload());
        return true;
    }
}
