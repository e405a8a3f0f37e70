/*
 * Mixes unrelated internal types that share helper libraries rather than state. A curve-style
 * factory packs pairs of coordinates per node into flat `ulong` buffers. A comment store reads and
 * writes comment tables as offset and length pairs in a binary stream. A block writer brackets
 * each block's content between scope markers. Smaller value types cover a UTF-16 string codec with
 * a terminator, a reshape-then-combine tensor step, a line-spacing value with change notification,
 * a lazily created push stack and a float point with exact equality.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text;
using ZenbeMex;

/// <summary>
/// Every element this factory builds, wraps or links is a `Gf2233Element`, and `BuildBuffer` casts
/// node coordinates back to that type, so nodes holding any other element type make it throw
/// `InvalidCastException`.
/// </summary>
internal sealed class BufferFactory : ShapeBase4 {
    protected readonly lrm rootNode;
    public BufferFactory() : base(233, 74, 0, 0) {
        // Built with two null elements; `RootNode` hands out this single instance.
        rootNode = new lrm(this, null, null);
        egdg = WrapDescriptor(BigNumber.axic);
        egdh = WrapDescriptor(BigNumber.axid);
        egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077939097)));
        egdj = BigNumber.axja(4);
        egdk = 6;
    }
    private static readonly FieldElement[] baseElements = {new Gf2233Element(BigNumber.axid)};
    /// <summary>
    /// Returns a new factory, so each copy builds its own root node and constants.
    /// </summary>
    protected override ExpressionContext CreateEmpty() {
        return new BufferFactory();
    }
    /// <summary>
    /// Accepts only 6, the same value the constructor stores in `egdk`.
    /// </summary>
    public override bool IsSupported(int d) {
        if (d == 6) {
            return true;
        }
        return false;
    }
    protected override IShapeTransformer CreateTarget() {
        return new ExpressionTransform();
    }
    /// <summary>
    /// Returns 233, matching the first base constructor argument and `GetWidth`.
    /// </summary>
    public override int Code => 233;
    public override FieldElement WrapDescriptor(BigNumber d) {
        return new Gf2233Element(d);
    }
    protected internal override Expression3 CreateLink(FieldElement d, FieldElement e) {
        return new lrm(this, d, e);
    }
    protected internal override Expression3 CreateLinkWithArgs(FieldElement d, FieldElement e, FieldElement[] x) {
        return new lrm(this, d, e, x);
    }
    public override Expression3 RootNode => rootNode;
    public override bool IsEnabled => true;
    /// <summary>
    /// `GetWidth`, `GetHeight`, `GetOffset` and `GetPadding` return the same constants passed to
    /// the base constructor (233, 74, 0, 0).
    /// </summary>
    public int GetWidth() {
        return 233;
    }
    public bool HasBounds() {
        return true;
    }
    public int GetHeight() {
        return 74;
    }
    public int GetOffset() {
        return 0;
    }
    public int GetPadding() {
        return 0;
    }
    public override BatchResult BuildBuffer(Expression3[] d, int e, int x) {
        ulong[] y = new ulong[x * 4 * 2];
        int @as = 0;
        for (int by = 0; by < x; by++) {
            Expression3 @do = d[e + by];
            BigIntArithmetic.eblr(((Gf2233Element)(object)@do.bwou()).disa, 0, y, @as);
            @as += 4;
            BigIntArithmetic.eblr(((Gf2233Element)(object)@do.bwov()).disa, 0, y, @as);
            @as += 4;
        }
        return new PackedBuffer(this, y, x);
    }
    /// <summary>
    /// Keeps the owning factory, the packed word array itself and the node count together. The
    /// words are laid out as in `BuildBuffer`.
    /// </summary>
    private sealed class PackedBuffer : ItemListBase {
        private readonly BufferFactory owner;
        private readonly ulong[] words;
        private readonly int count;
        internal PackedBuffer(BufferFactory d, ulong[] e, int x) {
            owner = d;
            words = e;
            count = x;
        }
    }
}
internal sealed class DefaultOptions3 : FilteredSelector {
    internal DefaultOptions3() : base(StringTable2.Lookup(-2076428825), false, null, ArrayHelper3.ejkw) {
    }
}
internal sealed partial class NodePair : NodeBase2 {
    private readonly FourPartValue first;
    private readonly OrderedMap2 second;
    public NodePair(FourPartValue d, OrderedMap2 e) {
        first = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945810));
        second = e;
    }
    /// <summary>
    /// Null yields null and an existing `NodePair` is returned as is. Any other value is converted
    /// by `ArgumentList.amml` before being wrapped.
    /// </summary>
    public static NodePair FromObject(object d) {
        if (d == null) {
            return null;
        }
        if (d is NodePair e) {
            return e;
        }
        return new NodePair(ArgumentList.amml(d));
    }
    public static NodePair FromSource(SourceStream d, bool e) {
        return new NodePair(ArgumentList.amml(d, e));
    }
    /// <summary>
    /// Differs from `FromSource` only in calling `ammm` instead of `amml`.
    /// </summary>
    public static NodePair FromSourceChecked(SourceStream d, bool e) {
        return new NodePair(ArgumentList.ammm(d, e));
    }
    public FourPartValue First() {
        return first;
    }
    public OrderedMap2 Second() {
        return second;
    }
    /// <summary>
    /// Builds a two-item list in a fixed order. `first` goes in through the plain `eivr` overload,
    /// and `second` through the overload taking `true` and `0`.
    /// </summary>
    public override AsnObject BuildContainer() {
        ItemList5 d = new ItemList5(2);
        d.eivr(first);
        d.eivr(true, 0, second);
        return new ValueCollection2(d);
    }
}
/// <summary>
/// Each writer takes an ordinal from its context's `NextId` when constructed, so ordinals follow
/// creation order. `DisplayName` and the scope lookup are both keyed by it.
/// </summary>
internal abstract class BlockWriter {
    private readonly int ordinal;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ElementContext source;
    protected abstract void EmitContent(IBinaryWriter p0);
    protected BlockWriter(ElementContext d) {
        source = d;
        ordinal = d.NextId();
    }
    internal ElementContext GetSource() {
        return source;
    }
    internal int GetOrdinal() {
        return ordinal;
    }
    public string DisplayName => NumberFormatter3.dxgn(GetOrdinal()) + StringTable2.Lookup(-2076958659);
    /// <summary>
    /// The scope marker is set before this writer registers and emits its content, and it is reset
    /// to null only after the flush. `WriteExtra` therefore runs with no scope marker set.
    /// </summary>
    public void WriteTo(IClipboardLoader d) {
        d.WriteMarker(GetScope());
        d.Write2(this);
        EmitContent(d.GetCurrent());
        d.Flush();
        d.WriteMarker(null);
        WriteExtra(d);
    }
    protected virtual void WriteExtra(IClipboardLoader d) {
    }
    /// <summary>
    /// Returns null when the context has no frame set. Otherwise it looks the scope up by this
    /// writer's ordinal with 0 as the second argument.
    /// </summary>
    protected IDataSource GetScope() {
        if (source.GetFrameSet() == null) {
            return null;
        }
        return source.GetFrameSet().bciq(GetOrdinal(), 0);
    }
}
/// <summary>
/// Subclasses decide whether a result is available and fill `cachedResult`. `GetResult` exposes the
/// cached value only while `CanProvide` is true and `IsComplete` is false, and returns null in
/// every other state.
/// </summary>
internal abstract class ResultProvider {
    protected readonly CellItem context;
    protected LayoutEntity2 cachedResult;
    internal abstract bool IsEmpty();
    protected abstract bool CanProvide();
    protected abstract bool IsComplete();
    protected ResultProvider(CellItem d) {
        context = d;
    }
    internal LayoutEntity2 GetResult() {
        if (!CanProvide() || IsComplete()) {
            return null;
        }
        return cachedResult;
    }
    /// <summary>
    /// Chooses `DeferredValueBase` when `bnap()` is false and `ItemCursor` when it is true.
    /// </summary>
    internal static ResultProvider Create(ParagraphNode3 d) {
        if (!d.bnap()) {
            return new DeferredValueBase(d);
        }
        return new ItemCursor(d);
    }
}
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class MethodOnlyAttribute : Attribute {
    public MethodOnlyAttribute() {
    }
}
internal sealed class BoolWrapper : BitmapSourceBase {
    private readonly bool value;
    internal BoolWrapper(bool d) {
        value = d;
    }
    internal bool IsEnabled() {
        return value;
    }
}
/// <summary>
/// Works in UTF-16 little-endian, two bytes per char, with a two-byte zero terminator after the
/// text.
/// </summary>
internal static class UnicodeStringHelper {
    private static readonly Encoding encoding = Encoding.Unicode;
    /// <summary>
    /// Reads `e` bytes and decodes all but the last two, which hold the terminator. With `e` = 6
    /// the bytes 61 00 62 00 00 00 give "ab". A length of 0 returns an empty string without
    /// reading.
    /// </summary>
    internal static string ReadString(BinaryReader d, int e) {
        if (e == 0) {
            return string.Empty;
        }
        byte[] x = d.ReadBytes(e);
        return encoding.GetString(x, 0, e - 2);
    }
    /// <summary>
    /// The array is sized for `Length + 1` chars but `GetBytes` fills only `Length` of them, so the
    /// last two bytes stay zero as the terminator. "ab" writes 6 bytes and returns 6, the length
    /// `ReadString` expects.
    /// </summary>
    internal static int WriteString(string d, BinaryWriter e) {
        byte[] x = new byte[GetByteCount(d)];
        encoding.GetBytes(d, 0, d.Length, x, 0);
        e.Write(x);
        return x.Length;
    }
    private static int GetByteCount(string d) {
        return GetCharCount(d) * 2;
    }
    private static int GetCharCount(string d) {
        return d.Length + 1;
    }
}
internal sealed class TensorOperation : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float> {
    private readonly Tensor<float> weights;
    private readonly Tensor<float> bias;
    internal TensorOperation(Tensor<float> d, Tensor<float> e) {
        weights = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2076932405));
        bias = e ?? throw new ArgumentNullException(StringTable2.Lookup(-2076932416));
    }
    /// <summary>
    /// Accepts only a `Tensor&lt;float&gt;` and throws `ArgumentException` for anything else. The
    /// input is reshaped to {`ecvk()`, `ecvl()`/`ecvk()`, 1, 1}, so `ecvk()` = 2 and `ecvl()` = 12
    /// give {2, 6, 1, 1}; integer division drops any remainder. It is then combined with `weights`
    /// through `dgbk`, and that result with `bias` through `dgbg`.
    /// </summary>
    internal override Tensor<float> CalculateSingle(IDimensionSource d) {
        if (!(d is Tensor<float>)) {
            throw new ArgumentException(StringTable2.Lookup(-2076931444));
        }
        Tensor<float> e = (Tensor<float>)d;
        Tensor<float> x = new Tensor<float>(e.euzo(true), new int[] {e.ecvk(), e.ecvl() / e.ecvk(), 1, 1});
        return TensorOps.dgbg(TensorOps.dgbk(weights, x), bias);
    }
}
internal sealed class ScaleTransform : AdjusterBase {
    public ScaleTransform() {
    }
    /// <summary>
    /// Splits the color, multiplies only its `dckw` component by the factor from `cbnz()` and
    /// rebuilds it from `dckv`, the scaled value and `dckx`, keeping `d.dicf()`. A component of 0.4
    /// with factor 1.5 becomes 0.6.
    /// </summary>
    public override ColorValue2 Transform(ColorValue2 d) {
        DateTimeSplitter e = new DateTimeSplitter(d);
        double x = e.dckw() * cbnz();
        return new ColorValue2(d.dicf(), DateTimeSplitter.dckt(e.dckv(), x, e.dckx()));
    }
    public override BlendMode Kind => BlendMode.Scale;
    protected override AdjusterBase CreateInstance() {
        return new ScaleTransform();
    }
    /// <summary>
    /// Writes the current factor under a looked-up name through the shared `AdjusterBase.cbny`
    /// helper.
    /// </summary>
    public override void Save(string d, IDocumentContext2 e) {
        AdjusterBase.cbny(StringTable2.Lookup(-2076800014), d, cbnz(), e);
    }
}
internal sealed class FileStreamSource : IStreamLoader, IStreamProvider {
    private readonly FileInfo file;
    private readonly int bufferSize;
    /// <summary>
    /// Uses a 32768-byte buffer when none is given.
    /// </summary>
    public FileStreamSource(FileInfo d) : this(d, 32768) {
    }
    public FileStreamSource(FileInfo d, int e) {
        file = d;
        bufferSize = e;
    }
    /// <summary>
    /// Opens read-only while letting other readers share the file. The caller owns the returned
    /// stream and must dispose it.
    /// </summary>
    public Stream OpenStream() {
        return new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
    }
    /// <summary>
    /// Copies the file into `d` through `Guard.faxw` using the configured buffer size. It disposes
    /// its own file stream but leaves `d` open.
    /// </summary>
    public void ReadInto(Stream d) {
        using (FileStream e = file.OpenRead()) {
            Guard.faxw(e, d, bufferSize);
        }
    }
}
/// <summary>
/// `spacing` and `rule` together form the value, and each setter calls `NotifyChanging` before
/// changing its field.
/// </summary>
internal sealed class LineSpacing2 : InternableComplexAttr, IFlagged {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int spacing;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LineSpacingRule rule;
    internal LineSpacing2(int d, LineSpacingRule e) {
        spacing = d;
        rule = e;
    }
    /// <summary>
    /// Shallow-clones the default registered under 1650, so callers can change the copy without
    /// touching the shared default.
    /// </summary>
    public static LineSpacing2 CreateDefault() {
        return ((LineSpacing2)ParagraphFormatData2.GetDefaultValue(1650)).CloneShallow();
    }
    public LineSpacing2 CloneShallow() {
        return (LineSpacing2)MemberwiseClone();
    }
    public bool IsFixedSize => false;
    /// <summary>
    /// Same shallow copy as `CloneShallow`, returned as `IFlagged`.
    /// </summary>
    public IFlagged Clone() {
        return (LineSpacing2)MemberwiseClone();
    }
    public bool IsSameAs(LineSpacing2 d) {
        return spacing == d.spacing && rule == d.rule;
    }
    /// <summary>
    /// Requires the exact same runtime type, so instances of any other type are never equal. Field
    /// comparison is left to `IsSameAs`.
    /// </summary>
    public override bool Equals(object d) {
        if (d == null || GetType() != d.GetType()) {
            return false;
        }
        return IsSameAs((LineSpacing2)d);
    }
    /// <summary>
    /// Combines both fields that `Equals` compares, so equal values hash alike. Spacing 240 with
    /// rule value 0 gives 95280.
    /// </summary>
    public override int GetHashCode() {
        return spacing * 397 ^ (int)rule;
    }
    internal int GetSpacing() {
        return spacing;
    }
    internal void SetSpacing(int d) {
        NotifyChanging();
        spacing = d;
    }
    internal LineSpacingRule GetRule() {
        return rule;
    }
    internal void SetRule(LineSpacingRule d) {
        NotifyChanging();
        rule = d;
    }
}
/// <summary>
/// Supports only pushing and popping state; the three property members always throw
/// `InvalidOperationException`.
/// </summary>
internal sealed class StateStack : PropertyAccessor {
    private Stack<ohx> stack;
    public StateStack() {
    }
    /// <summary>
    /// Pops the latest `Assign`. It must be paired with an earlier `Assign`, because the stack does
    /// not exist before the first one.
    /// </summary>
    internal override void Reset() {
        stack.Pop();
    }
    /// <summary>
    /// Returns false until the first `Assign` creates the stack. After that it compares wrapped
    /// values through `ohx` equality.
    /// </summary>
    internal override bool Matches(object d) {
        return stack?.Contains(new ohx(d)) ?? false;
    }
    internal override void Assign(object d) {
        ohx e = new ohx(d);
        if (stack == null) {
            stack = new Stack<ohx>();
        }
        stack.Push(e);
    }
    public override void SetProperty(string d, object e) {
        throw new InvalidOperationException();
    }
    public override string ReadValue(object d, out bool e) {
        throw new InvalidOperationException();
    }
    public override object GetProperty(string d) {
        throw new InvalidOperationException();
    }
}
/// <summary>
/// One instance works in one direction only. The `SaveContext` constructor fills `writeIndexMap`
/// for `Save`, and the reader constructor fills `readIndexMap` for `ResolveIndex`. Each table is
/// located in the stream by a start (`djsk`) and length (`djsl`) pair held in the `CompatHelper`
/// header.
/// </summary>
internal sealed class CommentStore {
    private readonly ChangeList readIndexMap;
    private readonly ChangeList writeIndexMap;
    private readonly SaveContext saveContext;
    private readonly wig rangeStarts = new wig();
    private readonly bhk rangeEnds = new bhk();
    private readonly StringCollection authors = new StringCollection();
    private readonly swh commentRecords = new swh();
    private readonly ItemRecord2 ownerTable = new ItemRecord2(0);
    private readonly ihq parentIndices = new ihq();
    private readonly IntList commentIds = new IntList();
    internal CommentStore(SaveContext d) {
        writeIndexMap = new ChangeList();
        saveContext = d;
    }
    /// <summary>
    /// Authors are read from the start of their region until the position reaches start plus
    /// length. The other tables are then read from their own offset and length pairs. Offsets are
    /// closed and the index map is built only after every table has been read.
    /// </summary>
    internal CommentStore(CompatHelper d, BinaryReader e) {
        readIndexMap = new ChangeList();
        e.BaseStream.Position = d.ctbu.bcqy.djsk;
        int x = d.ctbu.bcqy.djsk + d.ctbu.bcqy.djsl;
        while (e.BaseStream.Position < x) {
            authors.Add(BinaryStringReader.ReadEncodedString(e, true, false));
        }
        rangeStarts.crzz(e, d.ctbu.bcps);
        rangeStarts.etgl(e, d.ctbw.etlb.djsk, d.ctbw.etlb.djsl);
        rangeEnds.crzz(e, d.ctbu.bcpt);
        commentRecords.crzz(e, d.ctbu.bcre);
        ownerTable.ReadEntries(e, d.ctbu.bcrf);
        parentIndices.djyf(e, d.ctbu.bcqz.djsk, d.ctbu.bcqz.djsl);
        CloseOffsets(commentRecords);
        CloseOffsets(ownerTable);
        BuildReadIndexMap();
    }
    /// <summary>
    /// Sets the last offset to `int.MaxValue` so the final entry stays open-ended. Empty tables are
    /// left as they are.
    /// </summary>
    private static void CloseOffsets(IndexedStack d) {
        if (d.GetOffsetCount() > 0) {
            d.SetLastOffset(int.MaxValue);
        }
    }
    /// <summary>
    /// Maps each record's stored `diuy` value to that record's position. `ResolveIndex` relies on
    /// this map.
    /// </summary>
    private void BuildReadIndexMap() {
        for (int d = 0; d < commentRecords.GetItemCount(); d++) {
            DimensionPair2 e = commentRecords.bclw(d);
            readIndexMap[e.diuy] = d;
        }
    }
    /// <summary>
    /// Writes the tables in a fixed order, recording each start before writing and each length
    /// afterwards; the author length is the position difference. `UpdateRecordIndices` must run
    /// before the records are written because it rewrites their `diuy` values.
    /// </summary>
    internal void Save(CompatHelper d, BinaryWriter e) {
        d.ctbu.bcqy.djsk = (int)e.BaseStream.Position;
        foreach (string @as in authors) {
            BinaryStringWriter.WriteStringWithLength(@as, 55, e, true, false);
        }
        d.ctbu.bcqy.djsl = (int)e.BaseStream.Position - d.ctbu.bcqy.djsk;
        d.ctbu.bcps.djsk = (int)e.BaseStream.Position;
        d.ctbu.bcps.djsl = rangeStarts.argu(e);
        d.ctbw.etlb.djsk = (int)e.BaseStream.Position;
        d.ctbw.etlb.djsl = rangeStarts.etgl(e);
        d.ctbu.bcpt.djsk = (int)e.BaseStream.Position;
        d.ctbu.bcpt.djsl = rangeEnds.argu(e);
        UpdateRecordIndices();
        d.ctbu.bcre.djsk = (int)e.BaseStream.Position;
        d.ctbu.bcre.djsl = commentRecords.argu(e);
        d.ctbu.bcrf.djsk = (int)e.BaseStream.Position;
        d.ctbu.bcrf.djsl = ownerTable.WriteEntries(e);
        d.ctbu.bcqz.djsk = (int)e.BaseStream.Position;
        d.ctbu.bcqz.djsl = parentIndices.djye(e);
    }
    /// <summary>
    /// Replaces each record's `diuy` with the owner-table index that `MapShape` recorded for the
    /// record's parent. A parent with no such mapping throws `InvalidOperationException`, so every
    /// parent passed to `AddCommentRecord` needs a `MapShape` call before `Save`.
    /// </summary>
    private void UpdateRecordIndices() {
        for (int d = 0; d < commentRecords.GetItemCount(); d++) {
            DimensionPair2 x = commentRecords.bclw(d);
            int e = writeIndexMap[GetParentIndex(d)];
            if (ChangeList.IsMissing(e)) {
                throw new InvalidOperationException();
            }
            x.diuy = e;
        }
    }
    internal string GetAuthor(int d) {
        if (d < 0 || d >= authors.Count) {
            return string.Empty;
        }
        return authors[d];
    }
    /// <summary>
    /// Reuses an existing author index or appends a new author. `DataLength` gets the id only when
    /// the save context reports the comment, otherwise -1.
    /// </summary>
    internal void AddComment(int d, Comment e) {
        DocumentRecord x = new DocumentRecord();
        x.Name = e.Initial;
        x.Timestamp = e.fcme();
        x.Kind = authors.IndexOf(e.Author);
        if (x.Kind < 0) {
            x.Kind = authors.Count;
            authors.Add(e.Author);
        }
        x.DataLength = saveContext.HasComment(e) ? e.Id : -1;
        commentIds.dkxd(e.Id);
        // A parent id of -1 means no parent. A parent that cannot be found logs a `DataLoss`
        // warning and the comment is stored unlinked.
        if (e.ParentId != -1) {
            int y = commentIds.dkxj(e.ParentId);
            if (y >= 0) {
                // Stores the parent's position relative to the comment just added: `y` = 2 with
                // `dkxj()` = 6 gives -3.
                x.Size = y - (commentIds.dkxj() - 1);
                x.Checksum = 1;
            } else {
                saveContext.SourceDocument.fcxp(WarningType.DataLoss, WarningSource.Doc, string.Format(StringTable2.Lookup(-2076343501), e.Id));
            }
        }
        rangeStarts.AddItem(d, x);
    }
    internal void AddEndMarker(int d) {
        rangeEnds.AddItem(d, null);
    }
    internal void AddCommentRecord(int d, int e) {
        commentRecords.AddItem(d, new DimensionPair2());
        parentIndices.bzgj(e);
    }
    /// <summary>
    /// Remembers the owner-table index that `ownerTable.AddItem` returns for key `e`, which
    /// `UpdateRecordIndices` looks up.
    /// </summary>
    internal void MapShape(int d, int e) {
        int x = ownerTable.AddItem(d, null);
        writeIndexMap[e] = x;
    }
    internal wig GetRangeStarts() {
        return rangeStarts;
    }
    internal bhk GetRangeEnds() {
        return rangeEnds;
    }
    internal swh GetCommentRecords() {
        return commentRecords;
    }
    internal ItemRecord2 GetOwnerTable() {
        return ownerTable;
    }
    internal int GetParentIndex(int d) {
        return parentIndices[d];
    }
    /// <summary>
    /// Turns a stored index into the record's parent index by way of `readIndexMap`, throwing
    /// `ArgumentOutOfRangeException` when no record carries it.
    /// </summary>
    internal int ResolveIndex(int d) {
        int e = readIndexMap[d];
        if (ChangeList.IsMissing(e)) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076343425));
        }
        return GetParentIndex(e);
    }
}
/// <summary>
/// Compares coordinates with exact float equality, so a point containing NaN is not equal to
/// itself. The XOR hash gives (x, y) and (y, x) the same value.
/// </summary>
internal struct FloatPoint : IEquatable<FloatPoint> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float horizontal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float vertical;
    public float Horizontal() {
        return horizontal;
    }
    internal void SetHorizontal(float d) {
        horizontal = d;
    }
    public float Vertical() {
        return vertical;
    }
    internal void SetVertical(float d) {
        vertical = d;
    }
    public static bool operator ==(FloatPoint d, FloatPoint e) {
        return d.Equals(e);
    }
    public static bool operator !=(FloatPoint d, FloatPoint e) {
        return !d.Equals(e);
    }
    public override string ToString() {
        return string.Format(StringTable2.Lookup(-2077893814), Horizontal(), Vertical());
    }
    public override int GetHashCode() {
        return Horizontal().GetHashCode() ^ Vertical().GetHashCode();
    }
    /// <summary>
    /// Returns false for null or for any value that is not a `FloatPoint`.
    /// </summary>
    public override bool Equals(object d) {
        return d is FloatPoint && Equals((FloatPoint)d);
    }
    public bool Equals(FloatPoint d) {
        return Horizontal() == d.Horizontal() && Vertical() == d.Vertical();
    }
}
