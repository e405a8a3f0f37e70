internal abstract class ColumnSetBase: FilteredSelector {
	protected ColumnSetBase(string name): base(name, false, null, ArrayHelper3.ejlc(new []{ValueKind3.cjcw, ValueKind3.cjcv, ValueKind3.cjcu, ValueKind3.cjhv, ValueKind3.cjhl, ValueKind3.cjhq, ValueKind3.cjhw, ValueKind3.cjhx, ValueKind3.cjhy, ValueKind3.cjhz, ValueKind3.cjia, ValueKind3.cjib, ValueKind3.cjic, ValueKind3.cjid, ValueKind3.cjie, ValueKind3.cjif, ValueKind3.cjig, ValueKind3.cjih, ValueKind3.cjii, ValueKind3.cjij, ValueKind3.cjik, ValueKind3.cjil, ValueKind3.cjim, ValueKind3.cjin, ValueKind3.cjio, ValueKind3.cjip, ValueKind3.cjiq, ValueKind3.cjhu, ValueKind3.cjht})) {
	}
}
internal sealed class SourceAdapter: IRunWalker, IArchiveHolder {
	private readonly RawSource source;
	internal SourceAdapter(RawSource source) {
		this.source = source;
	}
	public IArchiveHolder GetNext() {
		return source.bfqc();
	}
	public AsnObject Archive() {
		return SourceAdapter.ConvertSource(source);
	}
	internal static FugSequence ConvertSource(RawSource source) {
		return FugSequence.FromSource(source.bfqf());
	}
}
internal sealed class MeshTriangleReader: ConnectorBase {
	private int[] firstIndices;
	private int[] secondIndices;
	private int[] thirdIndices;
	public MeshTriangleReader() {
	}
	
	public override void ReadIndices(BinaryInput input,int count) {
		if (count < 0) {
			throw new System.ArgumentOutOfRangeException("count");
		}
		System.Collections.Generic.List<int> first = new System.Collections.Generic.List<int>();
		System.Collections.Generic.List<int> second = new System.Collections.Generic.List<int>();
		System.Collections.Generic.List<int> third = new System.Collections.Generic.List<int>();
		  for (int i = 0; i < count; i ++) {
			first.Add(input.ReadInt32());
			second.Add(input.ReadInt32());
			third.Add(input.ReadInt32());
		}
		this.firstIndices = first.ToArray();
		this.secondIndices = second.ToArray();
		this.thirdIndices = third.ToArray();
	}
	
	private static bool IsIndexInRange(int index, System.Drawing.PointF[] points, ColorValue2[] colors) {
		return index >= 0 && index < points.Length && index < colors.Length;
	}
	
	public override ShapeGroup BuildShapes(System.Drawing.PointF[] points,ColorValue2[] colors) {
		ShapeGroup group = new ShapeGroup(null);
		LineCollection lines = new LineCollection(this.firstIndices.Length);
		for (int i = 0; i < this.firstIndices.Length; i ++) {
			int first = this.firstIndices[i];
			int second = this.secondIndices[i];
			int third = this.thirdIndices[i];
			if (!IsIndexInRange(first, points, colors) || !IsIndexInRange(second, points, colors) || !IsIndexInRange(third, points, colors)) {
				continue;
			}
			GlyphPoint pointA = new GlyphPoint(points[first], colors[first]);
			GlyphPoint pointB = new GlyphPoint(points[second], colors[second]);
			GlyphPoint pointC = new GlyphPoint(points[third], colors[third]);
			GlyphRun2 triangle = new GlyphRun2(pointA, pointB, pointC);
			if (!triangle.cdlp().IsEmpty) {
				lines.dnts().Add(triangle);
			}
		}
		if (lines.dnts().Count > 0) {
			group.ahsr(lines);
		}
		return group;
	}
}
internal sealed class SignOperation: BinaryOperatorBase2 {
	public SignOperation() {
	}
	protected override FieldResult CreateResult(ArgumentList2 arguments) {
		MeasureContext result = MeasureContext.fbzh(arguments[0], System.Math.Sign(arguments[0].avpy()));
		result.fbzj(false);
		return result;
	}
	protected override int InputCount {
		get {
			return 1;
		}
	}
	protected override int OutputCount {
		get {
			return 1;
		}
	}
	protected override bool IsTwoMode(ModeFlag2 mode) {
		return mode == ModeFlag2.Two;
	}
}
internal sealed class StreamWrapper: StreamWrapperBase2 {
	public StreamWrapper(System.IO.Stream stream): base(stream) {
	}
	public StreamWrapper(System.IO.Stream stream,int bufferSize): base(stream, bufferSize) {
	}
	protected override void Dispose(bool disposing) {
		this.enyh(disposing);
	}
}
internal sealed class ExportOptions: IStringSet {
	private string title;
	private System.Collections.Generic.List<string> columns;
	private bool compressed;
	private bool verbose;
	private bool visible;
	private string label;
	private bool enabled;
	private bool sorted;
	private bool trimmed;
	private bool locked;
	public ExportOptions(IFontNameRegistry registry) {
		this.SetTitle(StringTable2.Lookup(-2076926885));
		this.SetColumns(System.Linq.Enumerable.ToList<string>(registry.cnrj()));
		this.SetEnabled(true);
		this.SetSorted(true);
		this.SetTrimmed(false);
		this.SetLocked(true);
		this.SetVisible(true);
	}
	
	public string Title() {
		return this.title;
	}
	public void SetTitle(string value) {
		this.title = value;
	}
	
	System.Collections.Generic.IReadOnlyCollection<string> IStringSet.enyw() {
		return this.Columns();
	}
	
	public System.Collections.Generic.List<string> Columns() {
		return this.columns;
	}
	public void SetColumns(System.Collections.Generic.List<string> value) {
		this.columns = value;
	}
	
	public bool Compressed() {
		return this.compressed;
	}
	public void SetCompressed(bool value) {
		this.compressed = value;
	}
	
	public bool Verbose() {
		return this.verbose;
	}
	public void SetVerbose(bool value) {
		this.verbose = value;
	}
	
	public bool Visible() {
		return this.visible;
	}
	public void SetVisible(bool value) {
		this.visible = value;
	}
	
	public string Label() {
		return this.label;
	}
	public void SetLabel(string value) {
		this.label = value;
	}
	
	public bool Enabled() {
		return this.enabled;
	}
	public void SetEnabled(bool value) {
		this.enabled = value;
	}
	
	public bool Sorted() {
		return this.sorted;
	}
	public void SetSorted(bool value) {
		this.sorted = value;
	}
	
	public bool Trimmed() {
		return this.trimmed;
	}
	public void SetTrimmed(bool value) {
		this.trimmed = value;
	}
	
	public bool Locked() {
		return this.locked;
	}
	public void SetLocked(bool value) {
		this.locked = value;
	}
}
internal sealed class SortKeyComparer: System.Collections.IComparer {
	public SortKeyComparer() {
	}
	int System.Collections.IComparer.Compare(object first,object second) {
		SortKey x = first as SortKey;
		SortKey y = second as SortKey;
		if (x.bwln() != y.bwln()) {
			return (int) x.bwln() - (int) y.bwln();
		} else if ((short) x.bwlq() != (short) y.bwlq()) {
			return (short) y.bwlq() - (short) x.bwlq();
		} else {
			return 0;
		}
	}
}
internal sealed partial class BlockListBuilder {
	private readonly ICursor cursor;
	private readonly System.Text.Encoding encoding;
	internal BlockListBuilder(ICursor cursor,System.Text.Encoding encoding) {
		this.cursor = cursor;
		this.encoding = encoding;
	}
	internal System.Collections.Generic.List<CursorPosition2> BuildBlocks() {
		BlockListBuilder.SectionSet sections = new BlockListBuilder.SectionSet();
		this.cursor.cwnp(sections.anzo());
		sections.anzo().epnv();
		System.Collections.Generic.List<BlockListBuilder.Segment> segments = new System.Collections.Generic.List<BlockListBuilder.Segment>();
		BlockListBuilder.Segment segment;
		segment = new BlockListBuilder.Segment();
		segments.Add(segment);
		for (int index = 0; index < this.cursor.cwnp(); index ++) {
			CursorPosition2 entry = new CursorPosition2();
			this.cursor.cwnp(entry, index);
			if (((192 + segment.anzp().epnx()) + segment.anzq().epnx()) + entry.epnx() + 2 > 64488) {
				segment = new BlockListBuilder.Segment();
				segments.Add(segment);
			}
			BlockListBuilder.WriteEntryOffset(segment.anzq(), segment.anzp().epnx());
			entry.epnv(segment.anzp());
			segment.anzt(index);
			int count = segment.anzu();
			segment.anzu(count + 1);
		}
		foreach (var current in segments) {
			BlockListBuilder.WriteSegmentOffset(sections.anzq(), sections.anzo().epnx(), sections.anzp().epnx());
			this.cursor.cwnp(sections.anzp(), current.anzt(), current.anzu());
		}
		sections.anzp().epnv();
		sections.anzq().epnv();
		BlockListBuilder.WriteFileHeader(sections.anzn(), sections.anzo().epnx(), sections.anzp().epnx(), segments.Count, encoding.CodePage, this.cursor.cwnp(), this.cursor.cwnq());
		sections.anzn().epnv();
		System.Collections.Generic.List<CursorPosition2> result = new System.Collections.Generic.List<CursorPosition2>();
		CursorPosition2 headerBlock = new CursorPosition2();
		sections.anzn().epnv(headerBlock);
		sections.anzo().epnv(headerBlock);
		sections.anzp().epnv(headerBlock);
		sections.anzq().epnv(headerBlock);
		result.Add(headerBlock);
		foreach (var current in segments) {
			CursorPosition2 segmentBlock = new CursorPosition2();
			current.anzp().epnv();
			current.anzq().epnv();
			BlockListBuilder.WriteSegmentHeader(current.anzn(), current.anzp().epnx(), current.anzu());
			current.anzn().epnv();
			current.anzn().epnv(segmentBlock);
			current.anzp().epnv(segmentBlock);
			current.anzq().epnv(segmentBlock);
			result.Add(segmentBlock);
		}
		return result;
	}
	private static void WriteFileHeader(CursorPosition2 target,int directorySize,int dataSize,int segmentCount,int codePage,int entryCount,int flags) {
		RecordWriter5 writer = target.epnw();
		writer.dtei(1229866072u);
		writer.dtei(192u);
		writer.dtei(0u);
		writer.dtei(0u);
		writer.dtei(2u);
		int offset = (192 + directorySize) + dataSize;
		writer.dtei((uint) offset);
		writer.dtei((uint) segmentCount);
		writer.dtei((uint) codePage);
		writer.dtei(uint.MaxValue);
		writer.dtei((uint) entryCount);
		writer.dtei(0u);
		writer.dtei(0u);
		writer.dtei(0u);
		writer.dtei((uint) flags);
		for (int i = 0; i < 31; i ++) {
			writer.dtei(0u);
		}
		writer.dtei(192u);
		writer.dtei(0u);
		writer.dtei(0u);
	}
	private static void WriteSegmentHeader(CursorPosition2 target,int dataSize,int entryCount) {
		RecordWriter5 writer = target.epnw();
		writer.dtei(1229866072u);
		writer.dtei(192u);
		writer.dtei(0u);
		writer.dtei(1u);
		writer.dtei(0u);
		int offset = 192 + dataSize;
		writer.dtei((uint) offset);
		writer.dtei((uint) entryCount);
		writer.dtei(uint.MaxValue);
		writer.dtei(uint.MaxValue);
		for (int i = 0; i < 39; i ++) {
			writer.dtei(0u);
		}
	}
	private static void WriteSegmentOffset(CursorPosition2 target,int directorySize,int dataSize) {
		target.epnw().dtek(((192 + directorySize) + dataSize));
	}
	private static void WriteEntryOffset(CursorPosition2 target,int dataSize) {
		target.epnw().dtek(192 + dataSize);
	}
	private partial class SectionSet {
		private CursorPosition2 header;
		private CursorPosition2 directory;
		private CursorPosition2 data;
		private CursorPosition2 offsets;
		internal SectionSet() {
			this.anzn(new CursorPosition2());
			this.anzo(new CursorPosition2());
			this.anzp(new CursorPosition2());
			this.anzq(new CursorPosition2());
			this.anzq().epnw().dtei(1229215828u);
		}
	}
	private sealed partial class Segment: BlockListBuilder.SectionSet {
		private int startIndex;
		private int entryCount;
		public Segment() {
		}
	}
}
internal sealed class BlockTransform: Rc4Cipher3 {
	public BlockTransform() {
	}
	public override string GetName {
		get {
			return StringTable2.Lookup(-2077765458);
		}
	}
	protected override void KeySchedule(byte[] key,byte[] iv) {
		base.KeySchedule(key, iv);
		Rc4Cipher3.MixKey(this.sBox, ref this.streamIndexJ, key);
	}
}
