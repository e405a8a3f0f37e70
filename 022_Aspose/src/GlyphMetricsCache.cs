/// <summary>
/// Provides glyph measures for a specific font.
/// </summary>
internal sealed class GlyphMetricsCache : RenderSettingsBase2
{
	/// <summary>
	/// The measured font.
	/// </summary>
	private CffFont font;

	/// <summary>
	/// The lazily computed scale.
	/// </summary>
	private uint cachedScale;

	/// <summary>
	/// The lock guarding the scale computation.
	/// </summary>
	private object syncRoot = new object();

	/// <summary>
	/// Initializes a new instance of the <see cref="GlyphMetricsCache"/> class.
	/// </summary>
	/// <param name="font">The font this measure belongs to.</param>
	internal GlyphMetricsCache(CffFont font)
	{
		this.font = font;
	}

	public override double GetWidth() => this.GetDefaultFill().GetFourth();

	public override double GetDescent() => this.GetDefaultFill().GetSecond();

	public override DoubleQuad GetDefaultFill() => font.GetGlyphSet().ixd().asjj();

	public override ExportSettings GetDefaultStroke()
	{
		if (font.GetGlyphSet().ixd().asji() != null)
			return font.GetGlyphSet().ixd().asji();

		return DefaultFontSource.xhb;
	}

	public ExportSettings ResolveFont(EquatableKey key)
	{
		int glyphIndex;
		if (key is OffsetValue)
			glyphIndex = (int)((OffsetValue)key).GetRawValue();
		else
			glyphIndex = font.GetGlyphIndexByName(((NamedToken)key).GetText());

		FontStyle2 glyphSet = font.GetGlyphSet();
		if (font.GetAlternateGlyphSets() != null && font.GetAlternateGlyphSets().Length != 0)
		{
			byte setIndex = font.GetGlyphSet().apii().acsj(glyphIndex);
			if (setIndex < font.GetAlternateGlyphSets().Length)
				glyphSet = font.GetAlternateGlyphSets()[setIndex];
		}

		if (glyphSet != font.GetGlyphSet() && glyphSet.ixd().asjo() != null)
		{
			if (font.GetGlyphSet().ixd().asjo() != null)
				return glyphSet.ixd().asji().adpp(font.GetGlyphSet().ixd().asji());

			return glyphSet.ixd().asji();
		}

		return font.GetGlyphSet().ixd().asji();
	}

	/// <summary>
	/// Gets a unique size of measured character.
	/// </summary>
	public override uint GetScale()
	{
		if (cachedScale == 0)
			lock (syncRoot)
			{
				if (cachedScale == 0)
					cachedScale = (uint)(1 / this.GetDefaultStroke().adpp());
			}

		return cachedScale;
	}

	public override double GetItemColor(EquatableKey key)
	{
		double length = base.GetItemColor(key);

		if (length == 0.0)
		{
			Canvas glyph = font.FindEntry(key);
			if (glyph != null)
				return glyph.aeym();
		}

		return length;
	}

	/// <summary>
	/// Returns the width of the specified text in Device Units (orignal image size)
	/// </summary>
	/// <param name="text">The text to measure</param>
	/// <param name="scale">The image scale</param>
	/// <returns>The width of the text</returns>
	public override double MeasureText(string text, double scale)
	{
		double width = 0.0;
		for (int index = 0; index < text.Length; index++)
		{
			EquatableKey key = ((LayerBase)font).mhi().mkx((uint)text[index]);
			Canvas glyph = font.FindEntry(key);
			if (glyph != null)
				width += glyph.aeym();
		}

		return width * scale / 1000.0;
	}

	internal override int GetKeyId(EquatableKey key)
	{
		if (key is OffsetValue)
			return ((OffsetValue)key).GetRawValue().GetHashCode();
		else
			return key.GetHashCode();
	}
}
