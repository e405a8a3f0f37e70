/// <summary>
/// Builds a table of AnnotationShape outlines keyed by glyph index for one sized font, and hands
/// out duplicates of them by glyph index or by character code. The glyph-string constructor tries
/// FontFactory outlines first for fonts that IsRegularFont rejects, re-keys them by glyph index and
/// applies bold and italic copies. If that route is skipped or yields null, it falls back to the
/// font cache, which the run-based constructor always uses. Paths built from the cache are styled
/// first and then scaled by the font size.
/// </summary>
internal sealed class FontMapper
{
	private readonly IntKeyDictionary<AnnotationShape> shapes;

	private readonly SizedFont font;

	public FontMapper(SizedFont font, string glyphs, bool bold, bool italic, IProcessor textShaping)
	{
		this.font = font;
		// Only fonts flagged by ayne, or the DFKai-SB family, take the outline route.
		if (!FontMapper.IsRegularFont(font))
		{
			IntKeyDictionary<PathBuilder> outlines = FontFactory.boyo(font, glyphs);
			this.shapes = this.QuavaLioutlines(outlines);
			if (this.shapes != null)
			{
				this.shapes = FontMapper.ApplyStyle(this.shapes, bold, italic);
			}
		}
		// Reached for regular fonts or when boyo returned no outlines; BuildShapes always returns
		// a new dictionary, so shapes is set once construction finishes.
		if (this.shapes == null)
		{
			FontCacheBase cache = font.GetFontFile().aymz(false);
			cache.MapText(glyphs);
			this.shapes = this.BuildShapes(font, cache, bold, italic, textShaping);
		}
	}

	/// <summary>
	/// Maps the identifier of every segment in every run into one shared cache before building, so
	/// glyphs from all runs land in a single table.
	/// </summary>
	public FontMapper(SizedFont font, CodePointRun[] texts, bool bold, bool italic, IProcessor textShaping)
	{
		this.font = font;
		FontCacheBase cache = font.GetFontFile().aymz(false);
		foreach (CodePointRun run in texts)
		{
			foreach (Segment segment in run.GetParts())
			{
				cache.MapText(segment.GetIdentifier());
			}
		}
		this.shapes = this.BuildShapes(font, cache, bold, italic, textShaping);
	}

	private static bool IsRegularFont(SizedFont font)
	{
		if (font.GetFontFile().ayne())
		{
			return false;
		}
		if (font.GetFamilyName() == "DFKai-SB")
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null when there are no outlines. If two codes resolve to the same glyph index, the
	/// one enumerated later overwrites the earlier.
	/// </summary>
	private IntKeyDictionary<AnnotationShape> QuavaLioutlines(IntKeyDictionary<PathBuilder> outlines)
	{
		if (outlines == null)
		{
			return null;
		}
		IntKeyDictionary<AnnotationShape> result = new IntKeyDictionary<AnnotationShape>(outlines.LiveCount());
		IntKeyDictionary<PathBuilder>.Enumerator2 enumerator = outlines.CreateEnumerator();
		while (enumerator.MoveNext())
		{
			PathBuilder path = enumerator.CurrentValue();
			int code = enumerator.CurrentKey();
			int glyphIndex = this.ToGlyphIndex(code);
			result[glyphIndex] = new AnnotationShape(path);
		}
		return result;
	}

	private int ToGlyphIndex(int code)
	{
		return this.font.GetFontFile().aymc().FindItemOrDefault(code).bive();
	}

	private IntKeyDictionary<AnnotationShape> BuildShapes(SizedFont font, FontCacheBase cache, bool bold, bool italic, IProcessor textShaping)
	{
		IntKeyDictionary<PageBufferHolder> glyphs = cache.__nacc46f53af39e67ba1f8574a(textShaping);
		IntKeyDictionary<AnnotationShape> result = new IntKeyDictionary<AnnotationShape>(glyphs.LiveCount());
		// Walks the index cache's code and glyph-index pairs in position order.
		for (int i = 0; i < cache.GetIndexCache().bmcc(); i++)
		{
			int code = cache.GetIndexCache().bmbu(i);
			int glyphIndex = cache.GetIndexCache().bmbt(i);
			// The first mapping for a glyph index wins, and glyph indexes that have no outline are
			// left out.
			if (!result.ContainsKey(glyphIndex) && glyphs.ContainsKey(glyphIndex))
			{
				PathBuilder path = PathBuilder6.CreatePath(glyphs[glyphIndex]);
				if (bold)
				{
					path = CurveSimplifier.SimplifyCurve(path, false);
				}
				if (italic)
				{
					path = PathFlattener.Flatten(path);
				}
				// Scaling comes after the bold and italic steps, so those steps see the outline
				// before font-size scaling.
				path.Transform(PathBuilder6.CreateScale(font.GetFontSize()));
				result[glyphIndex] = new AnnotationShape(path);
			}
		}
		return result;
	}

	/// <summary>
	/// Leaves the source untouched; with neither style set it returns the same dictionary instance.
	/// </summary>
	private static IntKeyDictionary<AnnotationShape> ApplyStyle(IntKeyDictionary<AnnotationShape> source, bool bold, bool italic)
	{
		if (!bold && !italic)
		{
			return source;
		}
		IntKeyDictionary<AnnotationShape> result = new IntKeyDictionary<AnnotationShape>(source.LiveCount());
		IntKeyDictionary<AnnotationShape>.Enumerator2 enumerator = source.CreateEnumerator();
		while (enumerator.MoveNext())
		{
			AnnotationShape shape = enumerator.CurrentValue();
			if (bold)
			{
				shape = CurveSimplifier.CopyPath(shape, false);
			}
			if (italic)
			{
				shape = PathFlattener.ClonePathTree(shape);
			}
			result[enumerator.CurrentKey()] = shape;
		}
		return result;
	}

	public AnnotationShape GetEntryByCode(int code)
	{
		return this.GetEntry(this.ToGlyphIndex(code));
	}

	/// <summary>
	/// Returns null when the stored entry is null; otherwise it returns the result of Duplicate,
	/// not the stored instance.
	/// </summary>
	public AnnotationShape GetEntry(int glyphIndex)
	{
		AnnotationShape shape = this.shapes[glyphIndex];
		if (shape == null)
		{
			return null;
		}
		return shape.Duplicate();
	}
}
