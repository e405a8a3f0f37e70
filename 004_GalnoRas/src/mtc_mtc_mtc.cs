/*
 * Gathers several unrelated internal helpers. SeedEngine is a 16-byte-block SEED cipher:
 * Initialize builds 32 round subkeys, and Process runs 16 Feistel rounds over two big-endian
 * 64-bit halves. TextAreaGrouper buckets page text areas by a key derived from their baseline and,
 * in ascending key order, carries candidate rectangles from row to row. The remaining types cover
 * grid-cell navigation, focus-mode labels, CSS rules for slide bullets, signature processing
 * hooks, page size records, an ordered list of conversion steps and a one-byte record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using ZenbeMex;
using PageTextArea = GalnoRas.Parser.Data.PageTextArea;
using Point = GalnoRas.Parser.Data.Point;
using Rectangle = GalnoRas.Parser.Data.Rectangle;
using Size = GalnoRas.Parser.Data.Size;

internal sealed class SeedEngine : ICipher {
	/// <summary>
	/// S-box tables used by G; each one maps one byte of a 32-bit word.
	/// </summary>
	private static readonly uint[] Ss0;

	private static readonly uint[] Ss1;

	private static readonly uint[] Ss2;

	private static readonly uint[] Ss3;

	/// <summary>
	/// Per-round constants, cast to int and mixed into both subkeys of round i while the working
	/// key is built.
	/// </summary>
	private static readonly uint[] KeyConstants;

	/// <summary>
	/// Holds 32 subkeys, two per round; it stays null until Initialize runs, and Process refuses to
	/// run without it.
	/// </summary>
	private int[] workingKey;

	private bool forEncryption;

	public void Initialize(bool encrypting, ICipherParameters parameters) {
		forEncryption = encrypting;
		// Parameters other than KeyParameter fail at the cast, and a key shorter than 16 bytes
		// fails inside ReadInt64.
		workingKey = CreateWorkingKey(((KeyParameter)parameters).GetKeyCopy());
	}

	public string Algorithm => "SEED";

	public bool IsReusable => false;

	public int BlockSize() {
		return 16;
	}

	public int Process(byte[] input, int inputOffset, byte[] output, int outputOffset) {
		if (workingKey == null) {
			throw new InvalidOperationException("SEED engine not initialised");
		}
		// Each call handles exactly one 16-byte block, so both buffers need 16 bytes from their
		// offsets.
		if (inputOffset + 16 > input.Length) {
			throw new DataLengthException("input buffer too short");
		}
		if (outputOffset + 16 > output.Length) {
			throw new DataLengthException("output buffer too short");
		}
		long left = ReadInt64(input, inputOffset);
		long right = ReadInt64(input, inputOffset + 8);
		// Decryption runs the same round function with the subkey pairs taken in reverse round
		// order, from 15 down to 0.
		if (forEncryption) {
			for (int round = 0; round < 16; round++) {
				long previous = right;
				right = left ^ F(workingKey[2 * round], workingKey[2 * round + 1], right);
				left = previous;
			}
		}
		else {
			for (int round = 15; round >= 0; round--) {
				long previous = right;
				right = left ^ F(workingKey[2 * round], workingKey[2 * round + 1], right);
				left = previous;
			}
		}
		// Right is written first, which undoes the swap left behind by the last round.
		WriteInt64(output, outputOffset, right);
		WriteInt64(output, outputOffset + 8, left);
		return 16;
	}

	/// <summary>
	/// Nothing to clear, because no state is kept between blocks apart from the key set by
	/// Initialize.
	/// </summary>
	public void Reset() {
	}

	/// <summary>
	/// Splits the 128-bit key into four 32-bit words, key0 to key3, from most to least significant.
	/// After each round it rotates either the lower 64 bits right by 8 (even rounds) or the upper
	/// 64 bits left by 8 (odd rounds), then re-reads the words. Additions and subtractions wrap
	/// modulo 2^32 in the default unchecked context.
	/// </summary>
	private int[] CreateWorkingKey(byte[] key) {
		int[] subKeys = new int[32];
		long lower = ReadInt64(key, 0);
		long upper = ReadInt64(key, 8);
		int key0 = HighWord(lower);
		int key1 = LowWord(lower);
		int key2 = HighWord(upper);
		int key3 = LowWord(upper);
		for (int i = 0; i < 16; i++) {
			subKeys[2 * i] = G(key0 + key2 - (int)KeyConstants[i]);
			subKeys[2 * i + 1] = G(key1 - key3 + (int)KeyConstants[i]);
			if (i % 2 == 0) {
				lower = RotateRight8(lower);
				key0 = HighWord(lower);
				key1 = LowWord(lower);
			}
			else {
				upper = RotateLeft8(upper);
				key2 = HighWord(upper);
				key3 = LowWord(upper);
			}
		}
		return subKeys;
	}

	private int LowWord(long value) {
		return (int)value;
	}

	private int HighWord(long value) {
		return (int)(value >> 32);
	}

	/// <summary>
	/// Rotates the bits of all 64 positions; for example, 0x0102030405060708 becomes
	/// 0x0203040506070801, and RotateRight8 gives 0x0801020304050607.
	/// </summary>
	private long RotateLeft8(long value) {
		return (value << 8) | (long)((ulong)value >> 56);
	}

	private long RotateRight8(long value) {
		return (long)((ulong)value >> 8) | (value << 56);
	}

	/// <summary>
	/// Reads eight bytes as big-endian; bytes 01 02 03 04 05 06 07 08 give 0x0102030405060708.
	/// </summary>
	private long ReadInt64(byte[] buffer, int offset) {
		long value = 0L;
		for (int i = 0; i <= 7; i++) {
			value = (value << 8) + (buffer[i + offset] & 0xFF);
		}
		return value;
	}

	/// <summary>
	/// Mirrors ReadInt64: byte i gets bits (7 - i) * 8 and up, so the most significant byte goes
	/// first.
	/// </summary>
	private void WriteInt64(byte[] buffer, int offset, long value) {
		for (int i = 0; i < 8; i++) {
			buffer[i + offset] = (byte)(value >> (7 - i) * 8);
		}
	}

	/// <summary>
	/// Each of the four bytes indexes its own table, and the four results are XORed together.
	/// </summary>
	private int G(int value) {
		return (int)(Ss0[value & 0xFF] ^ Ss1[(value >> 8) & 0xFF] ^ Ss2[(value >> 16) & 0xFF] ^ Ss3[(value >> 24) & 0xFF]);
	}

	/// <summary>
	/// With C = high ^ subKey0 and D = low ^ subKey1, the new right half is Phase2 and the new left
	/// half is Phase2 + Phase1. Phase2 computes Phase1 again internally.
	/// </summary>
	private long F(int subKey0, int subKey1, long value) {
		int high = (int)(value >> 32);
		int low = (int)value;
		int right = Phase2(high, subKey0, low, subKey1);
		int left = right + Phase1(high, subKey0, low, subKey1);
		// Masking right stops its sign bit from spreading into the upper 32 bits during the OR.
		return ((long)left << 32) | (right & 0xFFFFFFFFL);
	}

	private int Phase1(int high, int subKey0, int low, int subKey1) {
		return G(G(high ^ subKey0 ^ (low ^ subKey1)) + (high ^ subKey0));
	}

	private int Phase2(int high, int subKey0, int low, int subKey1) {
		return G(Phase1(high, subKey0, low, subKey1) + G(high ^ subKey0 ^ (low ^ subKey1)));
	}
}
/// <summary>
/// Moves from a cell to its neighbours in the same base table. Row and column numbers are treated
/// as starting at 1.
/// </summary>
internal sealed class TableCellNavigator2 : ICell2 {
	private readonly ITableModel tableModel;

	private readonly CellReference2 cellReference;

	internal TableCellNavigator2(ITableModel model, CellReference2 reference) {
		// Rejects a model and reference whose base tables differ, so navigation never mixes two
		// tables.
		if (model.Model != reference.GetBaseTable()) {
			throw new ArgumentException("Base table models for both arguments should be the same");
		}
		tableModel = model;
		cellReference = reference;
	}

	public CellReference2 BaseTable {
		get {
			return cellReference;
		}
	}

	public TableModel Model {
		get {
			return cellReference.GetBaseTable();
		}
	}

	/// <summary>
	/// Changes the column number, not the row: it returns null at column 1, else the cell at the
	/// same row and column - 1.
	/// </summary>
	public ICell2 PreviousRow {
		get {
			CellReference2 reference = cellReference;
			if (reference.GetColumnNumber() == 1) {
				return null;
			}
			TableModel model = Model;
			return model.GetCell(reference.GetRowNumber(), reference.GetColumnNumber() - 1);
		}
	}

	/// <summary>
	/// Returns null at the last column (ColumnCount), else the cell at column + 1.
	/// </summary>
	public ICell2 NextRow {
		get {
			CellReference2 reference = cellReference;
			if (reference.GetColumnNumber() == Model.ColumnCount()) {
				return null;
			}
			TableModel model = Model;
			return model.GetCell(reference.GetRowNumber(), reference.GetColumnNumber() + 1);
		}
	}

	/// <summary>
	/// Changes the row number: it returns null at row 1, else the cell one row up in the same
	/// column.
	/// </summary>
	public ICell2 PreviousColumn {
		get {
			CellReference2 reference = cellReference;
			if (reference.GetRowNumber() == 1) {
				return null;
			}
			TableModel model = Model;
			return model.GetCell(reference.GetRowNumber() - 1, reference.GetColumnNumber());
		}
	}

	/// <summary>
	/// Returns null at the last row (RowCount), else the cell at row + 1.
	/// </summary>
	public ICell2 NextColumn {
		get {
			CellReference2 reference = cellReference;
			if (reference.GetRowNumber() == Model.RowCount()) {
				return null;
			}
			TableModel model = Model;
			return model.GetCell(reference.GetRowNumber() + 1, reference.GetColumnNumber());
		}
	}

	public ITableModel BaseModel() {
		return tableModel;
	}
}
internal sealed class FocusModeNames2 : EnumValueInterpreter3<int> {
	/// <summary>
	/// Keys are not contiguous. Codes 3 and 6 both read as manual focus and are told apart by the
	/// number in their text.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> FocusModes = new Dictionary<int, string>
	{
		{
			0,
			"One-shot AF"
		},
		{
			1,
			"AI Servo AF"
		},
		{
			2,
			"AI Focus AF"
		},
		{
			3,
			"Manual Focus (3)"
		},
		{
			4,
			"Single"
		},
		{
			5,
			"Continuous"
		},
		{
			6,
			"Manual Focus (6)"
		},
		{
			16,
			"Pan Focus"
		},
		{
			256,
			"AF + MF"
		},
		{
			257,
			"Live View"
		},
		{
			512,
			"Movie Snap Focus"
		},
		{
			519,
			"Movie Servo AF"
		}
	};
}
internal static class BulletStyler {
	private static void WriteParagraph(global::Aspose.Slides.IParagraphFormatEffectiveData format, global::Aspose.Slides.IParagraph paragraph, ListItemElement element, CssStyleSheet styleSheet) {
		if (paragraph == null) {
			return;
		}
		// Text formatting comes from the end-of-paragraph portion format, else from the first
		// portion's format, else null when there are no portions.
		DeclarationBlock declarations = ParagraphFormatConverter.ConvertParagraphFormat(format, (Aspose.Slides.IBasePortionFormat)(paragraph.EndParagraphPortionFormat ?? ((paragraph.Portions.Count != 0) ? paragraph.Portions[0].PortionFormat : null)));
		string className = element.GetSelector();
		// The element gets its selector class plus "notRoot", and the matching class rule carries
		// the converted declarations.
		element.GetAttributes().Add((IPrintable)new CssClassList2(className + " notRoot", false));
		styleSheet.Add(new SelectorRule(new ClassSelector(className), declarations));
		// Whitespace-only paragraphs keep their styling but get no portion content.
		if (!TextDirectionHelper.IsWhiteSpaceOnly(paragraph.Text)) {
			HtmlTextExporter.WritePortions(paragraph.Portions, (ParentElement)element, styleSheet);
		}
	}

	/// <summary>
	/// selectorFormat takes the class name as {0} and a pseudo-class as {1}. It is formatted twice:
	/// once plain for the bullet rule, and once with ":empty" for a rule that sets a transparent
	/// colour.
	/// </summary>
	private static void AddBulletCharRules(global::Aspose.Slides.IBulletFormatEffectiveData bulletFormat, float fontSize, string className, string selectorFormat, CssStyleSheet styleSheet) {
		DeclarationBlock declarations = new DeclarationBlock();
		char bullet;
		// A lone surrogate cannot stand as one character in CSS content, so a plain bullet
		// replaces it.
		if (char.IsSurrogate(bulletFormat.Char)) {
			bullet = '•';
		}
		else if (bulletFormat.Font.FontName.Equals("Wingdings", StringComparison.OrdinalIgnoreCase)) {
			bullet = (char)WingdingsMapper.ToUnicode(bulletFormat.Char);
		}
		else {
			bullet = bulletFormat.Char;
		}
		declarations.Add((IVersionedItem)CssContentValue.Parse("\"" + bullet.ToString() + "\""));
		declarations.Add((IVersionedItem)MarginRightValue.Create(CssLength2.Create(10, CssLength2.Unit.Pt)));
		declarations.Add((IVersionedItem)new FontFamily3(bulletFormat.Font.FontName));
		declarations.Add((IVersionedItem)new CssPropertyValue<FontSize2>(FontSize2.FromLength(CssLength2.Create(fontSize, CssLength2.Unit.Pt)), false));
		SelectorRule rule = new SelectorRule(CssSelectorParser.ParseSelectorText(string.Format(selectorFormat, className, string.Empty)), declarations);
		styleSheet.Add(rule);
		DeclarationBlock emptyDeclarations = new DeclarationBlock((IVersionedItem)new CssColor(GalnoRas.Viewer.Drawing.Argb32Color.Transparent));
		GroupedSelector emptySelector = CssSelectorParser.ParseSelectorText(string.Format(selectorFormat, className, ":empty"));
		styleSheet.Add(new SelectorRule(emptySelector, emptyDeclarations));
	}

	/// <summary>
	/// Builds a CSS counter bullet. Each matching element increments counterName, and its content
	/// shows the counter, for example counter(c1, decimal) for name c1 and style decimal.
	/// </summary>
	private static void AddNumberedBulletRules(global::Aspose.Slides.IBulletFormatEffectiveData bulletFormat, float fontSize, string counterName, string counterStyle, string selectorFormat, CssStyleSheet styleSheet) {
		DeclarationBlock declarations = new DeclarationBlock();
		string cont = $"counter({counterName}, {counterStyle})";
		string content = $"{cont}{""}";
		declarations.Add((IVersionedItem)CounterIncrement2.CreateSingle(counterName));
		declarations.Add((IVersionedItem)CssContentValue.Parse(content));
		declarations.Add((IVersionedItem)MarginRightValue.Create(CssLength2.Create(10, CssLength2.Unit.Pt)));
		declarations.Add((IVersionedItem)new FontFamily3(bulletFormat.Font.FontName));
		declarations.Add((IVersionedItem)new CssPropertyValue<FontSize2>(FontSize2.FromLength(CssLength2.Create(fontSize, CssLength2.Unit.Pt)), false));
		// Here {0} of the selector format is filled with the counter name rather than a class
		// name.
		GroupedSelector selector = CssSelectorParser.ParseSelectorText(string.Format(selectorFormat, counterName, string.Empty));
		styleSheet.Add(new SelectorRule(selector, declarations));
		DeclarationBlock emptyDeclarations = new DeclarationBlock((IVersionedItem)new CssColor(GalnoRas.Viewer.Drawing.Argb32Color.Transparent));
		GroupedSelector emptySelector = CssSelectorParser.ParseSelectorText(string.Format(selectorFormat, counterName, ":empty"));
		styleSheet.Add(new SelectorRule(emptySelector, emptyDeclarations));
	}
}
internal sealed class DocumentRenderContext : SignedDocumentProcessor, ISignatureHandler {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool enabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document document;

	internal bool Enabled() {
		return enabled;
	}

	internal void Enabled(bool value) {
		enabled = value;
	}

	public Document Document {
		get {
			return document;
		}
		set {
			document = value;
		}
	}

	/// <summary>
	/// Installs the preprocess content handler and the signature-saving observer. For image export
	/// options, the image exporter is set afterwards, so it is the last observer passed.
	/// </summary>
	internal override void OnPrepare() {
		SetContentHandler((IDocumentLoader2)TypeCache<PreprocessHandler>.GetOrCreate());
		SetObserver((IDocumentReader)TypeCache<DocumentSignatureSaver>.GetOrCreate());
		if (GetSaveOptions() is GalnoRas.Signature.Options.ExportImageSaveOptions) {
			SetObserver((IDocumentReader)TypeCache<SignatureImageExporter2>.GetOrCreate());
		}
	}

	/// <summary>
	/// Only calls the observer when a document is attached, and passes this context to it.
	/// </summary>
	internal override void NotifyObserver() {
		if (Document != null) {
			GetObserver().ExportToImage(this);
		}
	}
}
/// <summary>
/// Records the size of one page together with its index and rotation flag. Index and rotation are
/// fixed at construction, while the size can be replaced.
/// </summary>
internal sealed class SizeDescriptor : ElementBase {
	private readonly int pageIndex;

	private readonly bool isRotated;

	private SizeF size = SizeF.Empty;

	public SizeDescriptor(SizeF size, int pageIndex, bool isRotated) {
		this.size = size;
		this.pageIndex = pageIndex;
		this.isRotated = isRotated;
	}

	public SizeF Size() {
		return size;
	}

	public void Size(SizeF value) {
		size = value;
	}

	public float Width() {
		return size.Width;
	}

	public float Height() {
		return size.Height;
	}

	/// <summary>
	/// Passes Width through UnitConverter5.PointsToPixelsInt, so the pixel value follows that
	/// converter's rounding.
	/// </summary>
	public int WidthPixels() {
		return UnitConverter5.PointsToPixelsInt(Width());
	}

	public int HeightPixels() {
		return UnitConverter5.PointsToPixelsInt(Height());
	}

	public int PageIndex() {
		return pageIndex;
	}

	public bool IsRotated() {
		return isRotated;
	}

	/// <summary>
	/// The visitor sees this node before the base traversal runs and leaves it afterwards, so
	/// children are handled between Visit and Leave.
	/// </summary>
	public override void Accept(NodeVisitor visitor) {
		visitor.Visit(this);
		base.Accept(visitor);
		visitor.Leave(this);
	}
}
internal static class ConverterPipeline3 {
	/// <summary>
	/// Yields the steps lazily in this fixed order. Each enumeration creates new step objects, and
	/// only the first step receives the settings.
	/// </summary>
	public static IEnumerable<IConvertProcessor> EnumerateSteps(GalnoRas.Conversion.ConverterSettings settings) {
		yield return new TrialPageRangeConverter(settings);
		yield return new ConverterDispatcher();
		yield return new WatermarkConverter2();
		yield return new ZoomConverter();
		yield return new ConversionHandlerRouter();
		yield return new PageRotationConverter();
		yield return new PdfOptimizingConverter();
		yield return new PdfOptionsMapper();
		yield return new EncryptionConverter();
	}
}
internal sealed class TextAreaGrouper {
	/// <summary>
	/// Keyed by the group key computed from each area's baseline; areas with the same key share one
	/// collector.
	/// </summary>
	private readonly Dictionary<int, TextRegionCollector> groups;

	private readonly double width;

	private readonly double height;

	/// <summary>
	/// Ascending group keys, built on the first indexed access and discarded by Add, so the indexer
	/// always sees the current groups.
	/// </summary>
	private List<int> sortedKeys;

	public TextAreaGrouper(double width, double height) {
		this.width = width;
		this.height = height;
		groups = new Dictionary<int, TextRegionCollector>();
	}

	public double Width() {
		return width;
	}

	public double Height() {
		return height;
	}

	public int GroupCount() {
		return groups.Count;
	}

	/// <summary>
	/// The index is a position in ascending key order, not a key. With keys 30, 10 and 20, this[0]
	/// is the group for key 10.
	/// </summary>
	public TextRegionCollector this[int index] {
		get {
			if (sortedKeys == null) {
				sortedKeys = new List<int>(groups.Keys);
				sortedKeys.Sort();
			}
			return groups[sortedKeys[index]];
		}
	}

	public static TextAreaGrouper Create(Size pageSize, IEnumerable<PageTextArea> items) {
		if (pageSize == null) {
			throw new ArgumentNullException("pageSize");
		}
		if (items == null) {
			throw new ArgumentNullException("items");
		}
		TextAreaGrouper grouper = new TextAreaGrouper(pageSize.Width, pageSize.Height);
		foreach (PageTextArea item in items) {
			grouper.Add(item);
		}
		return grouper;
	}

	public void Add(PageTextArea item) {
		if (item == null) {
			throw new ArgumentNullException("item");
		}
		GetGroup(item.BaseLine).AddTextArea(item);
		sortedKeys = null;
	}

	/// <summary>
	/// Walks the groups in key order and keeps pending rectangles that continue from row to row.
	/// With no groups the average is NaN, but no loop runs, so the result is empty.
	/// </summary>
	public IList<Rectangle> GetTextRectangles() {
		double averageHeight = 0.0;
		for (int i = 0; i < GroupCount(); i++) {
			averageHeight += this[i].GetHeight().Value;
		}
		averageHeight /= (double)GroupCount();
		List<Rectangle> result = new List<Rectangle>();
		List<Rectangle> pending = new List<Rectangle>();
		for (int j = 0; j < GroupCount(); j++) {
			TextRegionCollector group = this[j];
			// A vertical gap between neighbouring groups larger than the average group height
			// times the top tolerance ends every pending rectangle.
			if (j > 0 && this[j].GetTop().Value - this[j - 1].GetBottom().Value > averageHeight * RectangleTolerance.Instance.GetTopTolerance()) {
				result.AddRange(pending);
				pending.Clear();
			}
			List<Rectangle> rows = new List<Rectangle>(group.GetMergedRectangles());
			// Each row is framed by a strip from x = 0 to the group's left edge and a strip from
			// its right edge to the page width, both as tall as the group.
			rows.Insert(0, new Rectangle(new Point(0.0, group.GetTop().Value), new Size(group.GetLeft().Value, group.GetHeight().Value)));
			rows.Add(new Rectangle(new Point(group.GetRight().Value, group.GetTop().Value), new Size(Width() - group.GetRight().Value, group.GetHeight().Value)));
			// Pending rectangles that overlap nothing in this row are moved to the result before
			// the rest are intersected.
			result.AddRange(ExtractDetached(pending, rows));
			// IntersectRows extends each surviving candidate through this row.
			pending = IntersectRows(pending, rows);
		}
		if (pending.Count > 0) {
			result.AddRange(pending);
		}
		return result;
	}

	/// <summary>
	/// Each current rectangle contributes its intersections with every previous one. Only inner
	/// rectangles with no intersection start a new candidate, since the first and last entries are
	/// the edge strips.
	/// </summary>
	private static List<Rectangle> IntersectRows(IList<Rectangle> previous, IList<Rectangle> current) {
		List<Rectangle> list = new List<Rectangle>();
		for (int i = 0; i < current.Count; i++) {
			bool found = false;
			for (int j = 0; j < previous.Count; j++) {
				Rectangle intersection = Intersect(current[i], previous[j]);
				if (intersection != null) {
					list.Add(intersection);
					found = true;
				}
			}
			if (!found && i != 0 && i != current.Count - 1) {
				list.Add(current[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Keeps the horizontal overlap but spans both rectangles vertically. For example, left 10 to
	/// 50, top 100 to 112 with left 30 to 80, top 120 to 130 gives left 30, width 20, top 100,
	/// height 30.
	/// </summary>
	private static Rectangle Intersect(Rectangle first, Rectangle second) {
		if (!TextRegionCollector.Overlaps(first, second)) {
			return null;
		}
		Rectangle rectangle = new Rectangle(new Point(Math.Max(first.Left, second.Left), Math.Min(first.Top, second.Top)), new Size(Math.Min(first.Right, second.Right) - Math.Max(first.Left, second.Left), Math.Max(first.Bottom, second.Bottom) - Math.Min(first.Top, second.Top)));
		// Results narrower than the tolerance allows are dropped, as are pairs that Overlaps
		// rejects.
		if (!RectangleTolerance.Instance.IsWideEnough(rectangle)) {
			return null;
		}
		return rectangle;
	}

	/// <summary>
	/// Removes from pending, in place, every rectangle that overlaps no row rectangle, and returns
	/// those removed; the index only advances past rectangles that stay.
	/// </summary>
	private IList<Rectangle> ExtractDetached(List<Rectangle> pending, IList<Rectangle> rows) {
		List<Rectangle> list = new List<Rectangle>();
		int i = 0;
		while (i < pending.Count) {
			if (TextRegionCollector.ContainsOverlap(rows, pending[i])) {
				i++;
			}
			else {
				list.Add(pending[i]);
				pending.RemoveAt(i);
			}
		}
		return list;
	}

	private TextRegionCollector GetGroup(double baseLine) {
		int key = TextRegionCollector.RoundToNearestTen(baseLine);
		if (!groups.ContainsKey(key)) {
			groups[key] = new TextRegionCollector();
		}
		return groups[key];
	}
}
/// <summary>
/// The base constructor reads first, so Flag is the byte that follows whatever the base record
/// consumed.
/// </summary>
internal sealed class FlagByteRecord : OwnerNode {
	internal readonly int Flag;

	internal FlagByteRecord(ByteReader reader) : base(reader) {
		Flag = reader.ReadByte();
	}
}
