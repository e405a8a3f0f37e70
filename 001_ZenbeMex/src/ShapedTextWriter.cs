/*
 * Emits text-drawing output for shaped runs and glyph slots. Each render call opens a text block
 * if needed, then sets font, render mode, colours and the text matrix, and writes glyphs into an
 * open array, with horizontal offsets between them. Every state setter first asks graphicsState
 * whether the value is already current; if it is not, it closes any open array before recording
 * the change. currentMatrix tracks the text position as written plus every glyph and offset
 * advance, which lets MoveTo emit small offsets instead of new matrices. EndBlock closes the last
 * array and the block.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using ZenbeMex.Shaping;

/// <summary>
/// Writes shaped text runs and glyph slots to the output content stream.
/// </summary>
internal sealed class ShapedTextWriter
{
	private bool inBlock;
	/// <summary>
	/// The matrix last written by SetTextMatrix, advanced by every glyph width and offset since
	/// then; it is replaced with a new matrix whenever a block opens.
	/// </summary>
	private TransformMatrix currentMatrix;
	private bool inArray;
	/// <summary>
	/// True between EnterState and LeaveState; LeaveState runs before offsets are written and
	/// before an array closes.
	/// </summary>
	private bool stateEntered;
	/// <summary>
	/// Glyphs written into the current array; it is reset by BeginArray and EndArray, and
	/// WriteGlyphs closes the array once it reaches 10000.
	/// </summary>
	private int glyphCount;
	private readonly ElementContext context;
	private readonly Output output;
	private readonly GraphicsState graphicsState;
	private readonly FontFactory fontFactory;
	/// <summary>
	/// Reused by every run that has no precomputed clusters.
	/// </summary>
	private readonly CodePointEnumerator codePointEnumerator = new CodePointEnumerator(string.Empty);

	public ShapedTextWriter(ElementContext context, Output output, GraphicsState graphicsState, FontFactory fontFactory)
	{
		this.context = context;
		this.output = output;
		this.graphicsState = graphicsState;
		this.fontFactory = fontFactory;
	}

	private void BeginBlock()
	{
		if (inBlock) {
			return;
		}
		output.fbju(StringTable2.Lookup(-2076716812));
		inBlock = true;
		currentMatrix = new TransformMatrix();
	}

	public void EndBlock()
	{
		if (!inBlock) {
			return;
		}
		EndArray();
		output.fbju(StringTable2.Lookup(-2076927103));
		inBlock = false;
	}

	public void RenderShapedRun(ShapeNode2 run)
	{
		BeginBlock();
		// Uses the run's own clusters when present, otherwise shapes its text now.
		Cluster[] clusters = run.ebqe() ?? run.ebpm().cfvq(run.ebpq(), run.ebqa(), codePointEnumerator);
		// A text-keyed draw entry is used only when the clusters map straight back to the run's
		// text with no fallback cluster; otherwise the font-only entry is used.
		DrawEntry entry = MatchesText(clusters, run.ebpq(), run.ebpm()) ? fontFactory.bkip(run.ebpm(), run.ebpq()) : fontFactory.bkip(run.ebpm());
		SetFont(entry, run.ebpm().cfvw());
		SetPosition(run.ebpm(), run.ebpp());
		SetRenderingMode(run);
		if (IsSoftHyphen(run)) {
			WriteSoftHyphen(run, clusters, entry);
			return;
		}
		WriteClusters(run, clusters, entry);
	}

	private static bool IsSoftHyphen(ShapeNode2 run)
	{
		// True only for a run whose whole text is code point 173, and only when NumberingMatcher
		// accepts 173 for the font's cfvr() value.
		return run.ebpq().Length == 1 && run.ebpq()[0] == 173 && NumberingMatcher.MatchesLevel(173, run.ebpm().cfvr());
	}

	private static bool MatchesText(Cluster[] clusters, string text, FontBase font)
	{
		// Null clusters leave nothing to compare, so they count as matching.
		if (clusters == null) {
			return true;
		}
		StringBuilder builder = new StringBuilder();
		foreach (Cluster cluster in clusters) {
			if (ClusterFallbackChecker.NeedsFallback(cluster, font)) {
				return false;
			}
			// Only the first code point of each cluster is appended. Clusters [a],[b] over text
			// "ab" rebuild "ab" and match, while one cluster holding two code points adds a single
			// character, so the lengths differ.
			UnicodeHelper2.AppendCodePoint(builder, cluster.Codepoints[0]);
		}
		return AreEqual(builder, text);
	}

	private static bool AreEqual(StringBuilder builder, string text)
	{
		if (builder.Length != text.Length) {
			return false;
		}
		for (int i = 0; i < builder.Length; i++) {
			if (builder[i] != text[i]) {
				return false;
			}
		}
		return true;
	}

	public void RenderLayout(GlyphSlot slot)
	{
		BeginBlock();
		DrawEntry entry = fontFactory.bkip(slot.ebpm());
		SetFont(entry, slot.ebpm().cfvw());
		SetRenderMode(0);
		BeginMarkedText(slot.ebpq());
		SetPosition(slot.ebpm(), slot.ebpp());
		// Each item supplies a fill colour and a glyph index. MoveTo returns to the slot origin
		// every time, so the glyphs overprint: after a glyph with scaled width 500 at size 10 the
		// matrix is 5 units ahead, and MoveTo writes 500 to move back.
		foreach (IndexedItem item in slot.GetGlyphInfo().aoot().dnpj()) {
			SetColor(item.GetItem(), false);
			MoveTo(slot.ebpp(), slot.ebpm());
			WriteGlyph(item.GetIndex(), slot.GetIndex(), entry, slot.ebpm().cfvw());
		}
		EndMarkedText();
	}

	private void SetRenderingMode(ShapeNode2 run)
	{
		// hasFill is true when the fill colour's dicj() is false.
		bool hasFill = !run.ebpn().dicj();
		// Mode 0 with the fill colour is chosen when the stroke colour's dicj() holds and the
		// font's cfvt() is false.
		if (run.ebpo().dicj() && !run.ebpm().cfvt()) {
			SetRenderMode(0);
			SetColor(run.ebpn(), false);
			return;
		}
		float lineWidth = 0.5f;
		ColorValue2 strokeColor = run.ebpo();
		// When cfvt() holds, the line width scales with size (14 gives 0.4), and the stroke takes
		// the fill colour if there is one.
		if (run.ebpm().cfvt()) {
			lineWidth = run.ebpm().cfvw() / 35f;
			strokeColor = !run.ebpn().dicj() ? run.ebpn() : run.ebpo();
		}
		// Mode 2 sets the fill colour as well, while mode 1 does not; both then set the line width
		// and the stroke colour.
		if (hasFill) {
			SetRenderMode(2);
			SetColor(run.ebpn(), false);
		} else {
			SetRenderMode(1);
		}
		SetLineWidth(lineWidth);
		SetColor(strokeColor, true);
	}

	private void SetFont(DrawEntry entry, float fontSize)
	{
		if (graphicsState.anmh(entry, fontSize)) {
			return;
		}
		EndArray();
		graphicsState.anmi(entry, fontSize);
	}

	private void SetRenderMode(int mode)
	{
		if (graphicsState.anmh(mode)) {
			return;
		}
		EndArray();
		graphicsState.anmi(mode);
	}

	private void SetColor(ColorValue2 color, bool stroke)
	{
		if (graphicsState.anmh(color, stroke)) {
			return;
		}
		EndArray();
		graphicsState.anmi(color, stroke);
	}

	private void SetLineWidth(float width)
	{
		// The width is kept only if it matches and anml().engm() holds; otherwise anmk() runs
		// before the width is set.
		if (graphicsState.anmh(width) && graphicsState.anml().engm()) {
			return;
		}
		EndArray();
		graphicsState.anmk();
		graphicsState.anmi(width);
	}

	private void SetPosition(FontBase font, PointF origin)
	{
		TransformMatrix matrix = CreateTextMatrix(font, origin);
		// A new matrix is written when the non-translation parts differ, when y differs by more
		// than 0.001, or when the x gap exceeds 30000 thousandths of the font size (at size 10, a
		// gap of 400 units gives 40000). Smaller x gaps are left for MoveTo to cover with array
		// offsets.
		if (MatricesEqual(matrix, currentMatrix)) {
			return;
		}
		if (!AreSimilar(matrix, currentMatrix)) {
			SetTextMatrix(matrix);
			return;
		}
		if (!NearlyEqual(matrix.elgh(), currentMatrix.elgh())) {
			SetTextMatrix(matrix);
		}
		if (Math.Abs(ToThousandths(matrix.elgg() - currentMatrix.elgg(), font.cfvw())) > 30000f) {
			SetTextMatrix(matrix);
		}
	}

	/// <summary>
	/// Converts a distance to thousandths of the font size.
	/// </summary>
	public static int ToThousandths(float value, float fontSize)
	{
		// At size 10, a distance of 2.5 gives 2500 before MathUtil.efpo converts it to an int.
		return MathUtil.efpo(value * 1000f / fontSize);
	}

	private static bool MatricesEqual(TransformMatrix first, TransformMatrix second)
	{
		return AreSimilar(first, second) && NearlyEqual(first.elgg(), second.elgg()) && NearlyEqual(first.elgh(), second.elgh());
	}

	private static bool AreSimilar(TransformMatrix first, TransformMatrix second)
	{
		return TransformMatrix.elfq(first, second);
	}

	private static bool NearlyEqual(float first, float second)
	{
		return MathUtil.efph(first, second, 0.001f);
	}

	private static TransformMatrix CreateTextMatrix(FontBase font, PointF origin)
	{
		// Flips the y axis with -1 and sets a shear term of 0.34906584 when cfvu() holds.
		return new TransformMatrix(1f, 0f, font.cfvu() ? 0.34906584f : 0f, -1f, origin.X, origin.Y);
	}

	private void SetTextMatrix(TransformMatrix matrix)
	{
		// The array must close before the matrix is written; storing the matrix lets later offsets
		// be measured from it.
		EndArray();
		output.ejnc(matrix);
		output.cnqf();
		output.fbju(StringTable2.Lookup(-2076716829));
		currentMatrix = matrix;
	}

	private void WriteClusters(ShapeNode2 run, Cluster[] clusters, DrawEntry entry)
	{
		WriteGlyphs(clusters, run, entry);
	}

	private void WriteGlyphs(Cluster[] clusters, ShapeNode2 run, DrawEntry entry)
	{
		float advance = 0f;
		bool needsFallback;
		foreach (Cluster cluster in clusters) {
			// Clusters without glyphs write nothing and add no advance.
			if (cluster.Glyphs.Length != 0) {
				needsFallback = ClusterFallbackChecker.NeedsFallback(cluster, run.ebpm());
				// A fallback cluster is wrapped in marked text carrying its string, its glyphs are
				// written with code point 0, and its glyph mappings are recorded afterwards.
				if (needsFallback) {
					BeginMarkedText(cluster.GetString());
				}
				foreach (Glyph glyph in cluster.Glyphs) {
					// The position is taken before the advance grows, and the advance accumulates
					// from the run origin, so each glyph is placed relative to the origin rather
					// than to the previous glyph.
					PointF position = GetGlyphPosition(run.ebpm(), run.ebpp(), advance, glyph);
					advance += glyph.GetWidth(run.ebpm().cfvr().adcc(), run.ebpm().cfvw());
					MoveTo(position, run.ebpm());
					int codePoint = needsFallback ? 0 : cluster.Codepoints[0];
					WriteGlyph(glyph.GlyphIndex, codePoint, entry, run.ebpm().cfvw());
					// Caps an array at 10000 glyphs; the next WriteGlyph opens a new one.
					if (glyphCount >= 10000) {
						EndArray();
					}
				}
				if (needsFallback) {
					AddGlyphMappings(entry, cluster);
					EndMarkedText();
				}
			}
		}
	}

	/// <summary>
	/// Maps each glyph of the cluster to its code points; the last glyph takes all remaining ones.
	/// </summary>
	private static void AddGlyphMappings(DrawEntry entry, Cluster cluster)
	{
		// With 2 glyphs and code points [a,b,c], glyph 0 gets [a] and glyph 1 gets [b,c]. With 3
		// glyphs and one code point [a], every glyph gets [a].
		if (cluster.CodepointsLength == 0) {
			return;
		}
		for (int i = 0; i < cluster.Glyphs.Length; i++) {
			int glyphIndex = cluster.Glyphs[i].GlyphIndex;
			int[] codePoints;
			if (i >= cluster.Codepoints.Length) {
				codePoints = new int[] { cluster.Codepoints[cluster.Codepoints.Length - 1] };
			} else if (i == cluster.Glyphs.Length - 1) {
				codePoints = new int[cluster.Codepoints.Length - i];
				for (int j = 0; j < codePoints.Length; j++) {
					codePoints[j] = cluster.Codepoints[i + j];
				}
			} else {
				codePoints = new int[] { cluster.Codepoints[i] };
			}
			entry.elzb(glyphIndex, codePoints);
		}
	}

	private void BeginMarkedText(string text)
	{
		// Closes any open array so the marked-text opening is written outside it; EndMarkedText
		// closes its span the same way.
		EndArray();
		output.ejnc(StringTable2.Lookup(-2076954210));
		output.cnqj();
		output.cnqf(StringTable2.Lookup(-2076716262));
		output.cnqk(text);
		output.cnqk();
		output.cnqf();
		output.fbju(StringTable2.Lookup(-2076716941));
	}

	private void EndMarkedText()
	{
		EndArray();
		output.fbju(StringTable2.Lookup(-2076716951));
	}

	private static PointF GetGlyphPosition(FontBase font, PointF origin, float advance, Glyph glyph)
	{
		// Both offsets are truncated to int before font.cfvs scales them, and the vertical one is
		// negated.
		float dx = advance + font.cfvs((int)glyph.AdvanceOffset);
		float dy = -font.cfvs((int)glyph.AscenderOffset);
		return new PointF(origin.X + dx, origin.Y + dy);
	}

	private void WriteGlyph(int glyphIndex, int codePoint, DrawEntry entry, float fontSize)
	{
		// Opens the array and the entry state if needed, writes the glyph, then advances
		// currentMatrix by the scaled width, e.g. 600 at size 12 moves 7.2 units.
		BeginArray();
		EnterState();
		entry.elzb(glyphIndex, codePoint, output);
		int width = entry.elzm().cffy().adbx().bhku(glyphIndex).aoop();
		int scaledWidth = entry.elzb(width);
		Advance(scaledWidth, fontSize);
		glyphCount++;
		TrackGlyph(entry, glyphIndex, codePoint);
	}

	private void TrackGlyph(DrawEntry entry, int glyphIndex, int codePoint)
	{
		// Private-use code points, and glyphs equal to the bhko() glyph, are each reported to the
		// element handler.
		if (UnicodeHelper2.IsPrivateUseRange(codePoint)) {
			context.GetElementHandler().auto();
		}
		if (glyphIndex == entry.elzm().cffy().adbx().bhko().aooo()) {
			context.GetElementHandler().autp();
		}
	}

	private void WriteSoftHyphen(ShapeNode2 run, Cluster[] clusters, DrawEntry entry)
	{
		FontMatch fontMatch = entry.elzm().cffy();
		// Draws the glyph for code point 45, falling back to the bhko() glyph, and records a
		// mapping back to 173 for that glyph.
		GlyphEntry hyphen = fontMatch.adbx().bhkp(45);
		if (hyphen == null) {
			hyphen = fontMatch.adbx().bhko();
		}
		int glyphIndex = hyphen.aooo();
		BeginArray();
		EnterState();
		entry.elzb(glyphIndex, 45, output);
		entry.elzb(glyphIndex, new int[] { 173 });
		// The state is left at once, unlike WriteGlyph, which leaves it open for the next glyph.
		LeaveState();
		int width = fontMatch.adbx().bhku(glyphIndex).aoop();
		int scaledWidth = entry.elzb(width);
		Advance(scaledWidth, run.ebpm().cfvw());
		glyphCount++;
	}

	private void Advance(int width, float fontSize)
	{
		// Converts thousandths to text units (250 at size 12 gives 3), then prepends a translation
		// so the move happens in the matrix's own space.
		float dx = width / 1000f * fontSize;
		currentMatrix.elfp(new TransformMatrix(1f, 0f, 0f, 1f, dx, 0f), MatrixOrder.Prepend);
	}

	private void MoveTo(PointF position, FontBase font)
	{
		// A change in y cannot be expressed as an array offset, so it writes a whole new matrix.
		if (!MathUtil.efpg(position.Y, currentMatrix.elgh())) {
			SetTextMatrix(CreateTextMatrix(font, position));
			return;
		}
		int offset = ToThousandths(position.X - currentMatrix.elgg(), font.cfvw());
		// A zero offset is written only when the host's azhq() holds.
		if (offset == 0 && !context.GetHost().azhq()) {
			return;
		}
		if (!inArray) {
			BeginArray();
		}
		LeaveState();
		// The offset is written negated: a gap of 1.5 units at size 10 gives 150 and is written as
		// -150, and the matrix then advances by 150.
		output.cnqg(-offset);
		Advance(offset, font.cfvw());
	}

	private void BeginArray()
	{
		if (inArray) {
			return;
		}
		output.fbjt(StringTable2.Lookup(-2076716280));
		inArray = true;
		// Each new array starts its glyph count at zero, which the 10000 cap relies on.
		glyphCount = 0;
	}

	private void EndArray()
	{
		if (!inArray) {
			return;
		}
		// The entry state is left before the array closes so its paired output stays inside the
		// array.
		LeaveState();
		output.fbju(StringTable2.Lookup(-2076716288));
		inArray = false;
		glyphCount = 0;
	}

	private void EnterState()
	{
		if (stateEntered) {
			return;
		}
		// Calls agkm on the current entry once, and it is not called again until LeaveState has
		// called agkn.
		graphicsState.anml().enge().elzn().agkm(output);
		stateEntered = true;
	}

	private void LeaveState()
	{
		if (!stateEntered) {
			return;
		}
		graphicsState.anml().enge().elzn().agkn(output);
		stateEntered = false;
	}
}
