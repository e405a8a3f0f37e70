/*
 * Gathers unrelated internal helpers: a keyed byte-stream cipher with a 256-entry state table, a
 * JSON text writer, watermark text layout, script-based font fallback for text runs, filtering of
 * ordered item lists by shared keys, multi-page offset tracking and small holder types. Most
 * classes stand alone and keep only per-instance state. JsonWriter tracks comma and indent state
 * that depends on calls being made in start, property, end order. Rc4Cipher must be initialised
 * through its two-argument Describe before any transform call. TextLayout2 must run Layout before
 * its transforms or size are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
internal sealed class ReportContext {
	/// <summary>
	/// Plain holder; both setters store the value as given, null included, with no checks.
	/// </summary>
	public ReportContext(Document2 primary, IReadOnlyCollection<Section2> items) {
		SetPrimary(primary);
		SetItems(items);
	}
	public Document2 GetPrimary() {
		return primary;
	}
	public void SetPrimary(Document2 value) {
		primary = value;
	}
	private Document2 primary;
	public IReadOnlyCollection<Section2> GetItems() {
		return items;
	}
	public void SetItems(IReadOnlyCollection<Section2> value) {
		items = value;
	}
	private IReadOnlyCollection<Section2> items;
}
/// <summary>
/// A read-only StreamBase over a ByteSource5: Fill pulls the next chunk from the source, while Seek
/// and Write always go to the source's error reporter.
/// </summary>
internal sealed class Stream3 : StreamBase {
	public Stream3(ByteSource5 source) {
		// The buffer starts with a null array and zero length, so the first read has to go through
		// Fill.
		clyu(null, 0);
		this.source = source;
	}
	public override void Flush() {
	}
	public override bool Fill() {
		ErrorReporter2 reporter;
		byte[] data;
		uint bytesToConsume;
		// The reporter is fetched before the read so that a failed read can be reported against
		// it.
		reporter = source.cyik();
		if (!source.cyij(out data, out bytesToConsume)) {
			ErrorReporter2.cxzf(reporter, reporter.cxxx, StringTable.cgza(1247454612), StringTable.cgza(1247454598));
		}
		// The chunk handed back by the source is installed as the new buffer, with bytesToConsume
		// cast to int as its length, and Fill reports success.
		clyu(data, (int)(bytesToConsume));
		return true;
	}
	public override void Seek(int requiredBytesAfterFlush) {
		ErrorReporter2 reporter;
		reporter = source.cyik();
		ErrorReporter2.cxzf(reporter, reporter.cxxx, StringTable.cgza(1247454612), StringTable.cgza(1247454565));
	}
	/// <summary>
	/// Writing is not offered by this stream: the error is reported and false is returned.
	/// </summary>
	public override bool Write(Buffer2 rsd, int requiredAdditionalBytes) {
		ErrorReporter2 reporter;
		reporter = source.cyik();
		ErrorReporter2.cxzf(reporter, reporter.cxxx, StringTable.cgza(1247454612), StringTable.cgza(1247454565));
		return false;
	}
	public override void Reset() {
	}
	protected ByteSource5 source;
}
internal sealed class HtmlPageList : LinkIndex<HtmlPage> {
	internal HtmlPageList(ZenbeMex.Saving.HtmlSaveOptions saveOptions) : base(saveOptions) {
	}
	/// <summary>
	/// Each entry is a new HtmlPage built from the given number.
	/// </summary>
	protected override HtmlPage CreateEntry(int client) {
		return new HtmlPage(client);
	}
}
/// <summary>
/// Stream transform keyed by two byte arrays: each output byte is the input byte XORed with a
/// keystream byte from a 256-byte state table. The keystream never depends on the input, so the
/// same call both encrypts and decrypts when the state starts the same.
/// </summary>
internal class Rc4Cipher : IBlockTransform {
	public Rc4Cipher() {
	}
	public virtual string Describe() {
		return StringTable.cgza(1246161565);
	}
	/// <summary>
	/// Initialisation entry point: it must run before TransformBlock or TransformByte, or
	/// stateTable is still null.
	/// </summary>
	public virtual void Describe(bool forEncryption, ICipherParameters2 parameters) {
		AesKey key;
		KeyMaterial6 material;
		int materialLength;
		int keyLength;
		key = parameters as AesKey;
		if (key == null) {
			throw new ArgumentException(StringTable.cgza(1246161546));
		}
		material = key.aznb() as KeyMaterial6;
		if (material == null) {
			throw new ArgumentException(StringTable.cgza(1246161508));
		}
		materialLength = material.eiaw();
		// Both byte lengths must lie in 16..64 inclusive; for example a 15-byte or a 65-byte value
		// is rejected.
		if (materialLength < 16 || materialLength > 64) {
			throw new ArgumentException(StringTable.cgza(1246161462));
		}
		keyLength = key.azna();
		if (keyLength < 16 || keyLength > 64) {
			throw new ArgumentException(StringTable.cgza(1246161420));
		}
		firstKey = material.eiav();
		secondKey = key.azmz();
		// The keys are kept in fields so that Reset can rebuild exactly the same starting state.
		ResetState(firstKey, secondKey);
	}
	/// <summary>
	/// Starts from the identity table 0..255, then mixes key and then iv into it; stateJ carries
	/// over from the first mix into the second, so swapping the arguments gives a different table.
	/// </summary>
	protected virtual void ResetState(byte[] key, byte[] iv) {
		int i;
		counterI = 0;
		stateJ = 0;
		stateTable = new byte[256];
		for (i = 0; i < 256; i++) {
			stateTable[i] = (byte)(i);
		}
		MixKey(stateTable, ref stateJ, key);
		MixKey(stateTable, ref stateJ, iv);
	}
	public virtual void TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset) {
		int i;
		byte b;
		byte tmp;
		ArgumentChecker.efme(input, inputOffset, length, StringTable.cgza(1247082355));
		ArgumentChecker.efmf(output, outputOffset, length, StringTable.cgza(1247080644));
		// Per byte: read the table at counterI, step stateJ through the table, XOR the input with
		// the entry found two lookups from the value at the new stateJ, then swap the entries at
		// counterI and stateJ. Because + binds tighter than &, stateJ + b & 255 means (stateJ + b)
		// mod 256.
		for (i = 0; i < length; i++) {
			b = stateTable[counterI];
			stateJ = stateTable[stateJ + b & 255];
			tmp = stateTable[stateJ];
			output[outputOffset + i] = (byte)(input[inputOffset + i] ^ stateTable[stateTable[tmp] + 1 & 255]);
			stateTable[counterI] = tmp;
			stateTable[stateJ] = b;
			// counterI is a byte, so after 255 it wraps to 0 and stays a valid table index.
			counterI++;
		}
	}
	/// <summary>
	/// Restarts the keystream from the beginning by replaying the key schedule on the stored keys.
	/// </summary>
	public virtual void Reset() {
		ResetState(firstKey, secondKey);
	}
	/// <summary>
	/// Same step as one iteration of TransformBlock, so mixing single-byte and block calls
	/// continues one keystream.
	/// </summary>
	public virtual byte TransformByte(byte b) {
		byte result;
		byte b2;
		byte tmp;
		b2 = stateTable[counterI];
		stateJ = stateTable[stateJ + b2 & 255];
		tmp = stateTable[stateJ];
		result = (byte)(b ^ stateTable[stateTable[tmp] + 1 & 255]);
		stateTable[counterI] = tmp;
		stateTable[stateJ] = b2;
		counterI++;
		return result;
	}
	/// <summary>
	/// Runs three passes of 256 swaps; idx is read at the start and written back at the end so the
	/// caller can chain a second mix. The key must not be empty, since key[0] is read on the first
	/// step.
	/// </summary>
	internal static void MixKey(byte[] table, ref byte idx, byte[] key) {
		byte idx2;
		int keyLen;
		int keyOff;
		int i;
		byte bi;
		int nn;
		idx2 = idx;
		keyLen = key.Length;
		keyOff = 0;
		for (i = 0; i < 256 * 3; i++) {
			bi = table[i & 255];
			idx2 = table[idx2 + bi + key[keyOff] & 255];
			// Branch-free wrap of keyOff: with keyLen 16 and keyOff 3, nn is -12 and its sign mask
			// adds 16 back, giving 4; with keyOff 15, nn is 0, so keyOff becomes 0.
			nn = keyOff + 1 - keyLen;
			keyOff = nn + (keyLen & nn >> 31);
			table[i & 255] = table[idx2];
			table[idx2] = bi;
		}
		idx = idx2;
	}
	protected byte counterI;
	protected byte[] stateTable;
	protected byte stateJ;
	protected byte[] secondKey;
	protected byte[] firstKey;
}
internal sealed class TextLayout2 {
	internal TextLayout2(FontInstance font, BorderStyle3 border, float lineHeight, float descent, ChartGroupBase chartGroup) {
		this.font = font;
		this.border = border;
		this.lineHeight = lineHeight;
		this.descent = descent;
		this.chartGroup = chartGroup;
	}
	/// <summary>
	/// Builds a fresh group of the text shape, plus the border shape when there is one, and stores
	/// the overall size; GetTransforms and GetSize reflect only the latest call.
	/// </summary>
	internal void Layout(float width, float height, float indentX, float indentY) {
		transforms = new GroupShape4(null);
		bool hasBorder = border != null;
		float verticalIndent;
		float horizontalIndent = 0f;
		System.Drawing.RectangleF textBounds;
		float offsetX;
		float offsetY = lineHeight - descent - indentY;
		verticalIndent = lineHeight;
		bool matchesFirstWidth = MathUtil.adyg(width, 320675f);
		bool matchesSecondWidth = MathUtil.adyg(width, 244475f);
		textBounds = font.dygz();
		// When the text bounds are taller than one line, the height grows in whole lines until
		// 1.03 times it reaches the bounds; with lineHeight 10 and bounds height 25, the value
		// steps 10, 20, 30 and stops at 30 because 30.9 is not below 25.
		if (textBounds.Height > lineHeight && MathUtil.adyg(font.dyhb())) {
			while (verticalIndent * 1.03 < font.dygz().Height) {
				verticalIndent += lineHeight;
			}
		}
		// The border is sized to the full box and shifted with Append, that is after its own
		// transform, by indentX and by the line height less its own value and indentY.
		if (hasBorder) {
			border.cial(width, height);
			if (border.cian().aifb() == null) {
				border.cian().aifb(new AffineMatrix());
			}
			horizontalIndent = indentX;
			float borderOffsetY = lineHeight - border.ciam() - indentY;
			border.cian().aifb().Translate(horizontalIndent, borderOffsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		// With a border the text also moves right past the indent plus the border's cial() value,
		// so it sits beyond the border.
		offsetX = this.GetTextOffset(matchesFirstWidth, matchesSecondWidth, hasBorder) + (hasBorder ? horizontalIndent + border.cial() : 0f);
		// Prepend applies the shift before the font shape's existing transform.
		font.dygy().aifb().Translate(offsetX, offsetY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		transforms.bwow((LayoutNode2)font.dygy());
		if (hasBorder) {
			transforms.bwow((LayoutNode2)border.cian());
		}
		// The bounds are read again after the translation, and the stored width adds offsetX to
		// them; the height is the line-based height from above.
		textBounds = font.dygz();
		size = new System.Drawing.SizeF(textBounds.Width + offsetX, verticalIndent);
	}
	/// <summary>
	/// Only a bordered layout whose width matched one of the two fixed widths gets a converted
	/// fixed offset; everything else uses 0.2867 of the line height less 12700, for example 28670 -
	/// 12700 = 15970 for a line height of 100000.
	/// </summary>
	private float GetTextOffset(bool matchesFirstWidth, bool matchesSecondWidth, bool hasBorder) {
		if (hasBorder && (matchesFirstWidth || matchesSecondWidth)) {
			return matchesFirstWidth ? UnitConverter4.dosw(2.75) : UnitConverter4.dose(2);
		}
		return lineHeight * 0.2867f - 12700f;
	}
	/// <summary>
	/// Shortcut for CreateWithStyle with no chart group.
	/// </summary>
	internal static TextLayout2 Create(string text, RenderContext5 fontRenderer, BorderStyle3 watermarkFormSettings, float lineHeight, ChartContext mappingMode) {
		return CreateWithStyle(text, fontRenderer, watermarkFormSettings, lineHeight, mappingMode, null);
	}
	internal static TextLayout2 CreateWithStyle(string text, RenderContext5 fontRenderer, BorderStyle3 watermarkFormSettings, float lineHeight, ChartContext mappingMode, ChartGroupBase textBox) {
		FontInstance watermark;
		float descent;
		// The descent is measured from the renderer's document, not from the text, so it is the
		// same for any text rendered with one document and mode.
		watermark = FontInstance.dygw(ChartRenderHelper.BuildTextFromLines(text), fontRenderer, mappingMode, false);
		descent = ChartRenderHelper.MeasureDescent(fontRenderer.GetDocument(), mappingMode);
		return new TextLayout2(watermark, watermarkFormSettings, lineHeight, descent, textBox);
	}
	internal GroupShape4 GetTransforms() {
		return transforms;
	}
	internal System.Drawing.SizeF GetSize() {
		return size;
	}
	internal ChartGroupBase GetStyle() {
		return chartGroup;
	}
	private readonly FontInstance font;
	private readonly BorderStyle3 border;
	private readonly float lineHeight;
	private readonly float descent;
	private GroupShape4 transforms;
	private System.Drawing.SizeF size;
	private readonly ChartGroupBase chartGroup;
}
/// <summary>
/// Writes JSON text straight to a StreamWriter in ASCII encoding, so anything outside that range
/// has to leave Escape as an escape sequence. Callers must pair each start call with its end call;
/// the writer does not check nesting.
/// </summary>
internal sealed class JsonWriter {
	internal JsonWriter(System.IO.Stream stream, bool formatting) {
		writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII);
		this.formatting = formatting;
	}
	internal void WriteStartObject(string name) {
		this.WriteStartValue(name, '{');
	}
	internal void WriteEndObject(string name) {
		this.WriteEndValue(name, '}');
	}
	internal void WriteStartArray(string name) {
		this.WriteStartValue(name, '[');
	}
	internal void WriteEndArray(string name) {
		this.WriteEndValue(name, ']');
	}
	/// <summary>
	/// Gives "[]" with no inner newline, since WriteEndValue sees isFirstItem still true.
	/// </summary>
	internal void WriteEmptyArray(string name) {
		this.WriteStartArray(name);
		WriteEndArray(name);
	}
	internal void WriteStringProperty(string name, string data) {
		WriteName(name);
		this.WriteString(data);
	}
	/// <summary>
	/// Writes nothing at all, not even the name, when StringHelper.dwlf rejects the value.
	/// </summary>
	internal void WriteStringPropertyIfNotEmpty(string name, string data) {
		if (StringHelper.dwlf(data)) {
			this.WriteStringProperty(name, data);
		}
	}
	internal void WriteIntProperty(string name, int data) {
		WriteName(name);
		writer.Write(FormatHelper.FormatIntCurrent(data));
	}
	internal void WriteBoolProperty(string name, bool data) {
		WriteName(name);
		writer.Write(FormatHelper.FormatBool(data));
	}
	internal void WriteDoubleProperty(string name, double data, int digits) {
		WriteName(name);
		writer.Write(FormatHelper.FormatDoubleRounded(data, digits));
	}
	/// <summary>
	/// The value's ToString() output is written raw, without quotes or escaping, so it must already
	/// be valid JSON text.
	/// </summary>
	internal void WriteObjectProperty(string name, object data) {
		WriteName(name);
		writer.Write(data.ToString());
	}
	internal void Flush() {
		writer.Flush();
	}
	/// <summary>
	/// After the opening bracket, isFirstItem is set so the first child gets no leading comma.
	/// </summary>
	internal void WriteStartValue(string name, char c) {
		WriteName(name);
		writer.Write(c);
		depth++;
		if (formatting) indentLevel++;
		isFirstItem = true;
	}
	/// <summary>
	/// A container's closing bracket goes on its own line at the outer indent only when formatting
	/// and the container had children; after it, isFirstItem is false so a following sibling gets a
	/// comma.
	/// </summary>
	internal void WriteEndValue(string name, char c) {
		depth = Math.Max(depth - 1, 0);
		if (formatting) indentLevel = Math.Max(indentLevel - 1, 0);
		this.WritePendingNewLine();
		if (!isFirstItem && formatting) {
			writer.Write(StringTable.cgza(1247103840));
			writer.Write(GetIndent());
		}
		writer.Write(c);
		isFirstItem = false;
	}
	/// <summary>
	/// The separator and indent are written even for a null name, which is how array elements are
	/// placed; only the name and colon are skipped.
	/// </summary>
	private void WriteName(string name) {
		this.WriteSeparator();
		if (name == null) return;
		this.WriteString(name);
		writer.Write(':');
		if (formatting) writer.Write(' ');
	}
	/// <summary>
	/// A comma goes before every item except the first in its container, and in formatted mode each
	/// item after the very first line of output starts on a new indented line.
	/// </summary>
	private void WriteSeparator() {
		if (!isFirstItem) writer.Write(',');
		isFirstItem = false;
		this.WritePendingNewLine();
		if (formatting) {
			if (!isFirstLine) writer.Write(StringTable.cgza(1247103840));
			writer.Write(GetIndent());
		}
		isFirstLine = false;
	}
	/// <summary>
	/// True for code points 32..127 other than the double quote and the backslash; for example 'A'
	/// (65) passes, while tab (9) and any non-ASCII code point do not.
	/// </summary>
	private static bool IsPlainChar(int ucs) {
		return (ucs != 34) && (ucs != 92) && (ucs >= 32) && (ucs <= 127);
	}
	/// <summary>
	/// A null string writes the StringTable literal in place of a quoted value.
	/// </summary>
	private void WriteString(string data) {
		if (data == null) {
			writer.Write(StringTable.cgza(1247030482));
			return;
		}
		writer.Write('"');
		writer.Write(Escape(data));
		writer.Write('"');
	}
	/// <summary>
	/// Returns the input unchanged when no escaping is needed; otherwise it rebuilds it in the
	/// shared escapeBuilder, dropping code points that CharAppender.bncm rejects and escaping each
	/// char of the replacement for those bncn picks.
	/// </summary>
	private string Escape(string data) {
		string s;
		int i;
		char c;
		if (!NeedsEscape(data)) return data;
		escapeBuilder.Length = 0;
		foreach (int ucs in new CodePointEnumerable(data)) {
			if (!CharAppender.bncm(ucs)) {
				continue;
			}
			if (CharAppender.bncn(ucs)) {
				s = CharAppender.bnck(ucs);
				for (i = 0; i < s.Length; i++) {
					c = s[i];
					AppendEscaped(escapeBuilder, c);
				}
			}
			else if (IsPlainChar(ucs)) {
				escapeBuilder.Append((char)(ucs));
			}
			else {
				AppendEscaped(escapeBuilder, ucs);
			}
		}
		return escapeBuilder.ToString();
	}
	/// <summary>
	/// Carriage return, line feed, tab, backslash and double quote each get their own sequence; any
	/// other value gets the StringTable prefix and the number from FormatHelper.FormatIntWidthD,
	/// lowercased.
	/// </summary>
	private static void AppendEscaped(System.Text.StringBuilder builder, int ucs) {
		switch (ucs) {
		case 13:
			builder.Append(StringTable.cgza(1247189121));
			break;
		case 10:
			builder.Append(StringTable.cgza(1247189130));
			break;
		case 9:
			builder.Append(StringTable.cgza(1247189139));
			break;
		case 92:
			builder.Append(StringTable.cgza(1247031642));
			break;
		case 34:
			builder.Append(StringTable.cgza(1247189054));
			break;
		default:
			builder.Append(StringTable.cgza(1247167700));
			builder.Append(FormatHelper.FormatIntWidthD(ucs).ToLowerInvariant());
			break;
		}
	}
	/// <summary>
	/// Reuses the single codePoints enumerator by reloading it with ejdz, so the instance is not
	/// suited to calls from two threads at once.
	/// </summary>
	internal bool NeedsEscape(string data) {
		if (!StringHelper.dwlf(data)) return false;
		codePoints.ejdz(data);
		foreach (int ucs in codePoints) {
			if (!IsPlainChar(ucs)) {
				return true;
			}
		}
		return false;
	}
	private void WritePendingNewLine() {
		if (pendingNewLine) {
			writer.Write(StringTable.cgza(1247103840));
			writer.Write(GetIndent());
			pendingNewLine = false;
		}
	}
	/// <summary>
	/// Four spaces per indent level; indentLevel only changes in formatted mode, so this stays
	/// empty otherwise.
	/// </summary>
	private string GetIndent() {
		return new string(' ', 4 * indentLevel);
	}
	internal System.IO.Stream GetBaseStream() {
		return writer.BaseStream;
	}
	private readonly System.Text.StringBuilder escapeBuilder = new System.Text.StringBuilder();
	private readonly CodePointEnumerable codePoints = new CodePointEnumerable(string.Empty);
	private readonly System.IO.StreamWriter writer;
	private readonly bool formatting;
	private int depth;
	private int indentLevel;
	private bool pendingNewLine;
	private bool isFirstItem = true;
	private bool isFirstLine = true;
}
internal sealed class ShapeFormat3 {
	public ShapeFormat3() {
	}
	/// <summary>
	/// Memberwise copy first, then fill and outline are replaced by their own copies so the clone
	/// shares neither; bounds is a struct and visible a bool, so they are copied by value.
	/// </summary>
	internal ShapeFormat3 Clone() {
		ShapeFormat3 clone;
		clone = (ShapeFormat3)MemberwiseClone();
		if (fill != null) {
			clone.fill = fill.Clone();
		}
		if (outline != null) {
			clone.outline = outline.dhjy();
		}
		return clone;
	}
	/// <summary>
	/// Creates an empty fill on first access, so this never returns null, even after SetFill(null).
	/// </summary>
	internal ShapeTransform2 GetFill() {
		if (fill == null) {
			fill = new ShapeTransform2();
		}
		return fill;
	}
	internal void SetFill(ShapeTransform2 value) {
		fill = value;
	}
	internal bool GetVisible() {
		return visible;
	}
	internal void SetVisible(bool value) {
		visible = value;
	}
	/// <summary>
	/// Same lazy creation as GetFill, for the outline.
	/// </summary>
	internal ContainerNode2 GetOutline() {
		if (outline == null) {
			outline = new ContainerNode2();
		}
		return outline;
	}
	internal void SetOutline(ContainerNode2 value) {
		outline = value;
	}
	internal System.Drawing.RectangleF GetBounds() {
		return bounds;
	}
	internal void SetBounds(System.Drawing.RectangleF value) {
		bounds = value;
	}
	private ContainerNode2 outline;
	private ShapeTransform2 fill;
	private bool visible;
	private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
}
internal sealed class KeyReaderFactory : IResourceFinder {
	/// <summary>
	/// The language value must pass BigEndianWriter.eora and the stream must be non-null, so Find
	/// can rely on both.
	/// </summary>
	public KeyReaderFactory(int language, IResourceStream fontBinaryRep) {
		if (!BigEndianWriter.eora(language)) {
			throw new ArgumentException(StringTable.cgza(1246218410));
		}
		if (fontBinaryRep == null) {
			throw new ArgumentNullException(StringTable.cgza(1246219677));
		}
		this.language = language;
		this.fontBinaryRep = fontBinaryRep;
	}
	public IStreamAccess Find(ReadRequest request) {
		BlockHeader header;
		header = request.cbjx();
		// The request's header must be present and its FormatHelper2.ekup value must equal the
		// language given at construction; otherwise the header is appended to the exception
		// message, and a null header adds no text.
		if (header == null || FormatHelper2.ekup(header) != language) {
			throw new InvalidOperationException(StringTable.cgza(1246218482) + header);
		}
		return new KeyHolder(fontBinaryRep, request.cbjy());
	}
	/// <summary>
	/// This overload is not offered and always throws.
	/// </summary>
	public bool Find(ReadRequest request, byte[] crypted) {
		throw new NotSupportedException();
	}
	private readonly int language;
	private readonly IResourceStream fontBinaryRep;
	/// <summary>
	/// Pairs the shared resource stream with the byte array taken from the request.
	/// </summary>
	private sealed class KeyHolder : IStreamAccess {
		internal KeyHolder(IResourceStream fontBinaryRep, byte[] tagString) {
			this.fontBinaryRep = fontBinaryRep;
			this.tagString = tagString;
		}
		private readonly IResourceStream fontBinaryRep;
		private readonly byte[] tagString;
	}
}
internal abstract partial class RuleProcessor : IConsumer<MessageBundle> {
	protected RuleProcessor() {
	}
	protected abstract FilterKind CreateTemplate();
	/// <summary>
	/// Runs a fixed sequence: score map from the context entries, ApplyRules from the subclass,
	/// overlap filtering, and then one CreateTemplate result set as owner on every kept list.
	/// ToDictionary throws if two entries give the same key.
	/// </summary>
	public void Consume(MessageBundle argument) {
		Dictionary<int, float> colorScores;
		IEnumerable<OrderedItemList> colorSchemeList;
		IEnumerable<OrderedItemList> colorSchemeList2;
		ICollection<OrderedItemList> filteredColorSchemeList1;
		// The selectors are created on first use and cached in static fields, so later calls reuse
		// the same delegates.
		colorScores = Enumerable.ToDictionary<LayoutEntry, int, float>((IEnumerable<LayoutEntry>)argument.GetContext().cwty(), DelegateCache.KeySelector ?? (DelegateCache.KeySelector = new Func<LayoutEntry, int>(DelegateCache.Instance.czeo)), DelegateCache.ValueSelector ?? (DelegateCache.ValueSelector = new Func<LayoutEntry, float>(DelegateCache.Instance.czep)));
		colorSchemeList = ApplyRules((IEnumerable<OrderedItemList>)argument.GetEntries(), colorScores);
		colorSchemeList2 = colorSchemeList;
		filteredColorSchemeList1 = RemoveDuplicates(colorSchemeList2);
		SetOwners(filteredColorSchemeList1, CreateTemplate());
	}
	/// <summary>
	/// Keeps the first list; a later list is kept either when it shares no key with any kept list
	/// or when IsDuplicate accepts it against the first kept list it is compared with that passes.
	/// A list that overlaps kept lists without passing IsDuplicate for any of them is dropped. Kept
	/// lists stay in input order.
	/// </summary>
	private ICollection<OrderedItemList> RemoveDuplicates(IEnumerable<OrderedItemList> argument) {
		List<IReadOnlyCollection<int>> colorSchemeLists;
		int[] colorSchemeList;
		List<OrderedItemList> filteredColorScheme;
		int commonColor;
		colorSchemeLists = new List<IReadOnlyCollection<int>>();
		filteredColorScheme = new List<OrderedItemList>();
		foreach (OrderedItemList item in argument) {
			colorSchemeList = Enumerable.ToArray<int>(item.GetDistinctKeys());
			if (CollectionUtils.HasItems<IReadOnlyCollection<int>>(colorSchemeLists)) {
				bool foundCollision = false;
				foreach (IReadOnlyCollection<int> currentColorSchemeList in colorSchemeLists) {
					commonColor = Enumerable.Count<int>(Enumerable.Intersect<int>(currentColorSchemeList, colorSchemeList));
					foundCollision = foundCollision || commonColor > 0;
					if (IsDuplicate(colorSchemeList.Length, currentColorSchemeList.Count, commonColor)) {
						filteredColorScheme.Add(item);
						colorSchemeLists.Add(colorSchemeList);
						break;
					}
				}
				if (!foundCollision) {
					filteredColorScheme.Add(item);
					colorSchemeLists.Add(colorSchemeList);
				}
			}
			else {
				colorSchemeLists.Add(colorSchemeList);
				filteredColorScheme.Add(item);
			}
		}
		return filteredColorScheme;
	}
	private void SetOwners(IEnumerable<OrderedItemList> currentColorSchemeList, FilterKind defaultTbl) {
		foreach (OrderedItemList scheme in currentColorSchemeList) {
			scheme.SetOwner(defaultTbl);
		}
	}
	/// <summary>
	/// Parsed as (noColorsWin &amp;&amp; noColorsLose) || (hasManyColors &amp;&amp; (noColorsWin |
	/// colorPercentWin)). For example a 5-key list sharing all 5 keys with a 7-key kept list passes
	/// through the second part, with 4 or more keys and a 1.0 share; a 3-key list sharing 3 of a
	/// 4-key list's keys fails both parts.
	/// </summary>
	private bool IsDuplicate(int colorSchemeListLength, int currentColorSchemeListCount, int commonColor) {
		bool hasManyColors = colorSchemeListLength >= 4;
		bool noColorsLose = commonColor == colorSchemeListLength;
		bool noColorsWin = commonColor == currentColorSchemeListCount;
		bool colorPercentWin = (float)(commonColor) / (float)(colorSchemeListLength) - 0.8f >= 0f;
		return noColorsWin && noColorsLose || hasManyColors && noColorsWin | colorPercentWin;
	}
	protected abstract IEnumerable<OrderedItemList> ApplyRules(IEnumerable<OrderedItemList> argument, IDictionary<int, float> argument2);
	[Serializable]
	private sealed partial class DelegateCache {
		/// <summary>
		/// Single shared instance whose methods back the cached selectors.
		/// </summary>
		public static readonly RuleProcessor.DelegateCache Instance = new RuleProcessor.DelegateCache();
		public static Func<LayoutEntry, int> KeySelector;
		public static Func<LayoutEntry, float> ValueSelector;
	}
}
internal static partial class FontFallback {
	/// <summary>
	/// Walks the run one char, or one surrogate pair, at a time and splits it wherever the matching
	/// ScriptRange changes. After each split the loop restarts at index 0 of run, so it relies on
	/// run keeping the text from the split point on, while the earlier part, held in runCopy, gets
	/// the range found before the split.
	/// </summary>
	internal static void ApplyScriptFonts(ZenbeMex.Run run) {
		FontFallback.ScriptRange recommendedFont;
		int index;
		FontFallback.ScriptRange tmp;
		string value;
		bool foundSurrogatePair;
		ZenbeMex.Run runCopy;
		recommendedFont = null;
		index = 0;
		while (index < run.fcve()) {
			value = run.Text;
			tmp = FindSurrogateRange(run, index);
			foundSurrogatePair = tmp != null;
			if (tmp == null) {
				tmp = FindRange(value[index]);
			}
			// Also fires at index 0 on the first pass; no range is applied there because
			// recommendedFont is still null.
			if (!ReferenceEquals(recommendedFont, tmp)) {
				runCopy = run.fhwj(index);
				index = 0;
				if (recommendedFont != null) {
					ApplyRange(runCopy, recommendedFont);
				}
			}
			// A surrogate pair advances the index by two so the low surrogate is not looked up on
			// its own.
			if (foundSurrogatePair) {
				index++;
			}
			index++;
			recommendedFont = tmp;
		}
		// The part of the run left after the last split gets its range here.
		if (recommendedFont != null) {
			ApplyRange(run, recommendedFont);
		}
	}
	/// <summary>
	/// Attribute 268 is read before it may be set here, so the complex-script values are copied
	/// only when it was not already set. The font name is then changed only when the run's current
	/// font fails the glyph check for the run's first character.
	/// </summary>
	private static void ApplyRange(ZenbeMex.Run run, FontFallback.ScriptRange recommendedFont) {
		bool isBold;
		ZenbeMex.Fonts.FontInfo foundFontInfo;
		TextRunProperties foundFont;
		char firstRunChar;
		string fontName;
		bool shouldApplyValue;
		isBold = RunFormatChecker.aejr(run, 268);
		if (recommendedFont.czfd()) {
			if (!isBold) {
				CopyComplexScriptProperties(run);
			}
			run.fgfg().eekw(268, BoolValue.bdni);
		}
		if (recommendedFont.czfb() != 0) {
			run.fgfg().eekw(340, (int)recommendedFont.czfb());
		}
		// Stops when the font already matches or the run is empty; the length check keeps Text[0]
		// below in range.
		if (recommendedFont.czfc() == run.Font.Name || run.fcve() == 0) {
			return;
		}
		firstRunChar = run.Text[0];
		// When attribute 268 was set, the NameBi font is the one checked for the glyph.
		fontName = isBold ? run.Font.NameBi : run.Font.Name;
		foundFontInfo = run.Document.FontInfos[fontName];
		// Font infos whose fgaj() is not FontDefault.audd are checked through their own data;
		// otherwise the font is looked up in the document's fcrx() in regular style, and a font
		// that is not found counts as lacking the glyph.
		if (foundFontInfo != null && !foundFontInfo.fgaj().Equals(FontDefault.audd)) {
			shouldApplyValue = !foundFontInfo.fgak().bstv().audg(firstRunChar);
		}
		else {
			foundFont = run.Document.fcrx().aksj(fontName, System.Drawing.FontStyle.Regular);
			shouldApplyValue = foundFont == null || !foundFont.GetGlyphs().agva(firstRunChar, true);
		}
		if (shouldApplyValue) {
			run.Font.Name = recommendedFont.czfc();
		}
	}
	/// <summary>
	/// Copies attribute 190 into 350, 60 into 250 and 70 into 260, writing each one only when the
	/// two values differ.
	/// </summary>
	private static void CopyComplexScriptProperties(ZenbeMex.Run run) {
		int value190;
		int value350;
		bool value60;
		bool value70;
		value190 = (int)RunFormatChecker.aejq(run, 190);
		value350 = (int)RunFormatChecker.aejq(run, 350);
		if (value190 != value350) {
			run.fgfg()[350] = value190;
		}
		value60 = RunFormatChecker.aejr(run, 60);
		if (value60 != RunFormatChecker.aejr(run, 250)) {
			run.fgfg()[250] = BoolValue.bdnl(value60);
		}
		value70 = RunFormatChecker.aejr(run, 70);
		if (value70 != RunFormatChecker.aejr(run, 260)) {
			run.fgfg()[260] = BoolValue.bdnl(value70);
		}
	}
	/// <summary>
	/// Linear scan in list order with inclusive bounds; for example U+0E10 (3600) falls in
	/// 3584..3711. Returns null when no range contains the char.
	/// </summary>
	private static FontFallback.ScriptRange FindRange(char ch) {
		foreach (FontFallback.ScriptRange font in Ranges) {
			if (font.czez() <= ch && ch <= font.czfa()) {
				return font;
			}
		}
		return null;
	}
	/// <summary>
	/// Needs a high surrogate directly followed by a low surrogate inside the run; the pair is
	/// combined into one code point before lookup.
	/// </summary>
	private static FontFallback.ScriptRange FindSurrogateRange(ZenbeMex.Run run, int index) {
		string currentRunText = run.Text;
		if (index + 1 < run.fcve() && char.IsHighSurrogate(currentRunText[index]) && char.IsLowSurrogate(currentRunText[index + 1])) {
			return FindSupplementaryRange(CharAppender.bnck(currentRunText[index], currentRunText[index + 1]));
		}
		return null;
	}
	private static FontFallback.ScriptRange FindSupplementaryRange(int unicodeHex) {
		foreach (FontFallback.ScriptRange font in SupplementaryRanges) {
			if (font.czez() <= unicodeHex && unicodeHex <= font.czfa()) {
				return font;
			}
		}
		return null;
	}
	/// <summary>
	/// The bounds are inclusive code-point ranges, and the 8288..8288 entry covers a single code
	/// point.
	/// </summary>
	private static List<FontFallback.ScriptRange> CreateRanges() {
		return new List<FontFallback.ScriptRange>(){new FontFallback.ScriptRange(3456, 3583, ColorValue3.Sinhalese, StringTable.cgza(1247352051), true), new FontFallback.ScriptRange(3584, 3711, ColorValue3.ThaiThailand, StringTable.cgza(1247573931), true), new FontFallback.ScriptRange(6144, 6399, ColorValue3.MongolianMongolian, StringTable.cgza(1247352032), true), new FontFallback.ScriptRange(4608, 4991, ColorValue3.LanguageNotSet, StringTable.cgza(1247352010), false), new FontFallback.ScriptRange(5792, 5887, ColorValue3.LanguageNotSet, StringTable.cgza(1247352006), false), new FontFallback.ScriptRange(6016, 6143, ColorValue3.LanguageNotSet, StringTable.cgza(1247351982), false), new FontFallback.ScriptRange(8288, 8288, ColorValue3.LanguageNotSet, StringTable.cgza(1247146420), false)};
	}
	private static List<FontFallback.ScriptRange> CreateSupplementaryRanges() {
		return new List<FontFallback.ScriptRange>(){new FontFallback.ScriptRange(128512, 128591, ColorValue3.LanguageNotSet, StringTable.cgza(1247351967), false)};
	}
	/// <summary>
	/// Both lists are built once when the type is initialised and shared by every call.
	/// </summary>
	private static readonly List<FontFallback.ScriptRange> Ranges = CreateRanges();
	private static readonly List<FontFallback.ScriptRange> SupplementaryRanges = CreateSupplementaryRanges();
	private sealed partial class ScriptRange {
		public ScriptRange(int newFirstCodeSpace, int newLastCodeSpace, ColorValue3 newLangId, string newFixedFontName, bool newIsAsciiOnly) {
			firstCode = newFirstCodeSpace;
			lastCode = newLastCodeSpace;
			language = newLangId;
			fixedFontName = newFixedFontName;
			isAsciiOnly = newIsAsciiOnly;
		}
		private readonly int lastCode;
		private readonly string fixedFontName;
		private readonly int firstCode;
		private readonly ColorValue3 language;
		private readonly bool isAsciiOnly;
	}
}
internal sealed class MultiPageLayoutCalculator : MultiPageLayoutBase {
	internal MultiPageLayoutCalculator(ZenbeMex.Saving.MultiPageLayout multipageLayout, ColorValue drawingParamsBase, IReadOnlyCollection<LayoutItem2> pageLayouts) : base(multipageLayout, drawingParamsBase, pageLayouts) {
	}
	/// <summary>
	/// Advances the horizontal offset page by page; when pageIndex reaches fiek() - 1 it starts a
	/// new row instead. For example with fiek() returning 3, pages 0 and 1 move offsetX right by
	/// their width plus fiel(), and page 2 resets offsetX to half the border width, sets offsetY to
	/// maxHeight plus fiem(), and sets pageIndex back to 0, without adding page 2's own width.
	/// </summary>
	protected override void OnPageSized(System.Drawing.SizeF pageSize) {
		if (pageIndex == layoutSettings.fiek() - 1) {
			offsetY = maxHeight + layoutSettings.fiem();
			offsetX = layoutSettings.BorderWidth / 2f;
			pageIndex = 0;
			return;
		}
		offsetX += pageSize.Width + layoutSettings.fiel();
		pageIndex++;
	}
}
internal abstract class PageProcessor {
	protected PageProcessor() {
	}
	/// <summary>
	/// Subclasses handle one element index together with its IndexList.
	/// </summary>
	internal abstract void ProcessPage(int elementIndex, IndexList arg);
}
