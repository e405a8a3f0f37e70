using Aspose.Font;

/// <summary>
/// Font metrics backed by a font source.
/// </summary>
internal sealed class FontMetrics : RenderSettingsBase2
{
	#region Fields

	private ReportItemBase fontSource;
	private uint unitsPerEm;
	private DoubleQuad bounds;
	private ExportSettings fontMatrix;
	private string familyName;
	private string styleName;
	private string fullName;
	private double capHeight;
	private double xHeight;
	private double underlineThickness;
	private double underlinePosition;
	private double strikeoutPosition;
	private double italicAngle;
	private double stemWidth;
	/// <summary>
	/// The bounds and units-per-em share syncRoot; the font matrix uses syncRoot1.
	/// </summary>
	private object syncRoot = new object();
	private object syncRoot1 = new object();

	/// <summary>
	/// double.MinValue marks a value not yet read from the bounds.
	/// </summary>
	internal double cachedAscender = double.MinValue;

	internal double cachedDescender = double.MinValue;

	#endregion

	#region Constructors

	internal FontMetrics(ReportItemBase fontSource)
	{
		this.fontSource = fontSource;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the font family name.
	/// </summary>
	internal string GetFamilyName()
	{
		return this.familyName;
	}

	/// <summary>
	/// Sets the font family name.
	/// </summary>
	internal void SetFamilyName(string value)
	{
		this.familyName = value;
	}

	/// <summary>
	/// Gets the style name.
	/// </summary>
	internal string GetStyleName()
	{
		return this.styleName;
	}

	/// <summary>
	/// Sets the style name.
	/// </summary>
	internal void SetStyleName(string value)
	{
		this.styleName = value;
	}

	/// <summary>
	/// Gets the full font name.
	/// </summary>
	public string GetFullName()
	{
		return this.fullName;
	}

	/// <summary>
	/// Sets the full font name.
	/// </summary>
	internal void SetFullName(string value)
	{
		this.fullName = value;
	}

	/// <summary>
	/// Gets the cap height.
	/// </summary>
	public double GetCapHeight()
	{
		return this.capHeight;
	}

	/// <summary>
	/// Sets the cap height.
	/// </summary>
	internal void SetCapHeight(double value)
	{
		this.capHeight = value;
	}

	/// <summary>
	/// Gets the x-height.
	/// </summary>
	public double GetXHeight()
	{
		return this.xHeight;
	}

	/// <summary>
	/// Sets the x-height.
	/// </summary>
	internal void SetXHeight(double value)
	{
		this.xHeight = value;
	}

	/// <summary>
	/// Gets the underline thickness.
	/// </summary>
	public double GetUnderlineThickness()
	{
		return this.underlineThickness;
	}

	/// <summary>
	/// Sets the underline thickness.
	/// </summary>
	internal void SetUnderlineThickness(double value)
	{
		this.underlineThickness = value;
	}

	/// <summary>
	/// Gets the underline position.
	/// </summary>
	public double GetUnderlinePosition()
	{
		return this.underlinePosition;
	}

	/// <summary>
	/// Sets the underline position.
	/// </summary>
	internal void SetUnderlinePosition(double value)
	{
		this.underlinePosition = value;
	}

	/// <summary>
	/// Gets the strikeout position.
	/// </summary>
	public double GetStrikeoutPosition()
	{
		return this.strikeoutPosition;
	}

	/// <summary>
	/// Sets the strikeout position.
	/// </summary>
	internal void SetStrikeoutPosition(double value)
	{
		this.strikeoutPosition = value;
	}

	/// <summary>
	/// Gets the distance from the baseline to the top of the bounding box.
	/// </summary>
	public override double GetAscent()
	{
		if (this.cachedAscender == double.MinValue)
		{
			// The ascent is taken from the fourth bounds value and then cached; SetDefaultFill
			// resets it.
			this.cachedAscender = this.GetDefaultFill().GetFourth();
		}

		return this.cachedAscender;
	}

	/// <summary>
	/// Gets the distance from the baseline to the bottom of the bounding box.
	/// </summary>
	public override double GetDescent()
	{
		if (this.cachedDescender == double.MinValue)
		{
			// The descent is taken from the second bounds value and cached the same way.
			this.cachedDescender = this.GetDefaultFill().GetSecond();
		}

		return this.cachedDescender;
	}

	/// <summary>
	/// Gets the italic angle.
	/// </summary>
	public double GetItalicAngle()
	{
		return this.italicAngle;
	}

	/// <summary>
	/// Sets the italic angle.
	/// </summary>
	internal void SetItalicAngle(double value)
	{
		this.italicAngle = value;
	}

	/// <summary>
	/// Gets the stem width.
	/// </summary>
	public double GetStemWidth()
	{
		return this.stemWidth;
	}

	/// <summary>
	/// Sets the stem width.
	/// </summary>
	internal void SetStemWidth(double value)
	{
		this.stemWidth = value;
	}

	/// <summary>
	/// Gets the bounding box of the font.
	/// </summary>
	public override DoubleQuad GetDefaultFill()
	{
		// Double-checked locking builds the bounds once; file entries get empty bounds instead of
		// reading the font model.
		if (this.bounds == null)
		{
			lock (this.syncRoot)
			{
				if (this.bounds == null)
				{
					if (!(this.fontSource is FileInfoEntry))
					{
						// The four values are read from the model's font bounding box in order.
						this.bounds = new DoubleQuad(this.fontSource.GetModel().GetFontBoundingBox().GetValues()[0], this.fontSource.GetModel().GetFontBoundingBox().GetValues()[1], this.fontSource.GetModel().GetFontBoundingBox().GetValues()[2], this.fontSource.GetModel().GetFontBoundingBox().GetValues()[3]);
					}
					else
					{
						this.bounds = new DoubleQuad();
					}
				}
			}
		}

		return this.bounds;
	}

	/// <summary>
	/// Sets the bounding box of the font.
	/// </summary>
	internal override void SetDefaultFill(DoubleQuad value)
	{
		this.bounds = value;
		this.cachedAscender = double.MinValue;
		this.cachedDescender = double.MinValue;
	}

	/// <summary>
	/// Gets the font matrix.
	/// </summary>
	public override ExportSettings GetDefaultStroke()
	{
		// Built once under its own lock; file entries get a default matrix.
		if (this.fontMatrix == null)
		{
			lock (this.syncRoot1)
			{
				if (this.fontMatrix == null)
				{
					if (!(this.fontSource is FileInfoEntry))
					{
						this.fontMatrix = new ExportSettings(this.fontSource.GetModel().GetFontMatrix().GetValues());
					}
					else
					{
						this.fontMatrix = new ExportSettings();
					}
				}
			}
		}

		return this.fontMatrix;
	}

	/// <summary>
	/// Sets the font matrix.
	/// </summary>
	internal override void SetDefaultStroke(ExportSettings value)
	{
		this.fontMatrix = value;
	}

	/// <summary>
	/// Gets the units per em.
	/// </summary>
	public override uint GetScale()
	{
		// Zero means not yet computed, so setting zero makes the next call compute it again.
		if (this.unitsPerEm == 0u)
		{
			lock (this.syncRoot)
			{
				if (this.unitsPerEm == 0u)
				{
					if (!(this.fontSource is FileInfoEntry))
					{
						// Units per em is the inverse of the first matrix value, truncated; for
						// example 0.001 gives 1000.
						this.unitsPerEm = (uint)(1d / this.fontSource.GetModel().GetFontMatrix().GetValues()[0]);
					}
					else
					{
						// File entries always use 1000 units per em.
						this.unitsPerEm = 1000u;
					}
				}
			}
		}

		return this.unitsPerEm;
	}

	/// <summary>
	/// Sets the units per em.
	/// </summary>
	public override void SetScale(uint value)
	{
		this.unitsPerEm = value;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Gets the hash code of the key.
	/// </summary>
	internal override int GetKeyId(EquatableKey key)
	{
		NamedToken token = key as NamedToken;
		// Named tokens hash by their text, so two tokens with the same name share one id.
		if ((object)token != null)
		{
			return token.GetText().GetHashCode();
		}

		return key.GetHashCode();
	}

	/// <summary>
	/// Gets the advance width of the glyph with the specified key.
	/// </summary>
	public override double GetItemColor(EquatableKey key)
	{
		double width = base.GetItemColor(key);
		// A zero width from the base is treated as missing and looked up in the font source,
		// except for file entries.
		if (width == 0d && !(this.fontSource is FileInfoEntry))
		{
			Canvas glyph = this.fontSource.FindEntry(key);
			if (glyph != null)
			{
				return glyph.GetAdvanceWidth();
			}
		}

		return width;
	}

	/// <summary>
	/// Measures the width of the text at the specified font size.
	/// </summary>
	public override double MeasureText(string text, double fontSize)
	{
		double width = 0d;
		// The cast needs the font source to be a LayerBase whose binder is a CharacterCodeMap,
		// except for file entries.
		bool isFileEntry = this.fontSource is FileInfoEntry;
		NameToCodeMap nameMap = isFileEntry ? null : ((CharacterCodeMap)((LayerBase)this.fontSource).Binder()).GetNameMap();
		FontMetrics fileMetrics = null;
		if (isFileEntry)
		{
			fileMetrics = (FontMetrics)((LayerBase)this.fontSource).Binder();
		}

		for (int i = 0; i < text.Length; i++)
		{
			char symbol = text[i];
			// Each character may have several glyph names; the first one that has a width is used
			// and the rest are skipped.
			int nameCount = GlyphNameMap.GetInstance().GetNameCount((uint)symbol);
			for (int j = 0; j < nameCount; j++)
			{
				string glyphName = GlyphNameMap.GetInstance().GetName((uint)symbol, j);
				if (isFileEntry)
				{
					double glyphWidth = fileMetrics.GetItemColor(new NamedToken(glyphName));
					// A zero width means the name is unknown, so the next name is tried.
					if (glyphWidth == 0d)
					{
						continue;
					}

					width += glyphWidth;
					break;
				}

				if (nameMap.ContainsKey(glyphName))
				{
					int code = nameMap[glyphName];
					Canvas glyph = this.fontSource.FindEntry(new OffsetValue((uint)code));
					if (glyph != null)
					{
						width += glyph.GetAdvanceWidth();
						break;
					}
				}
			}
		}

		// Widths are in 1000-unit space; for example 500 units at size 12 gives 6.
		return width * fontSize / 1000d;
	}

	#endregion
}
