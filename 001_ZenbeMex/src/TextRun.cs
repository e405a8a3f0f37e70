using System;
using System.Drawing;
using System.Text;

/// <summary>
/// Run of text that is laid out within a chart.
/// </summary>
internal sealed class TextRun : LayoutNode
{
	/// <summary>
	/// Initializes a new instance of the TextRun class.
	/// </summary>
	/// <param name="text">Text to be rendered.</param>
	/// <param name="script">Vertical position of the text.</param>
	/// <param name="shapeAttrs">Attributes of the text.</param>
	/// <param name="pointIndex">Point index</param>
	/// <param name="emSizeMultiplier">Font size multiplier.</param>
	public TextRun(string text, TextScript script, PropertyBag3 shapeAttrs,
		int pointIndex, float emSizeMultiplier)
		: this(text, script, shapeAttrs, pointIndex, emSizeMultiplier, null, 100, false)
	{
	}

	/// <summary>
	/// Initializes a new instance of the TextRun class.
	/// </summary>
	/// <param name="text">Text to be rendered</param>
	/// <param name="script">Vertical position of the text.</param>
	/// <param name="shapeAttrs">Attributes of the text.</param>
	/// <param name="pointIndex">Point index</param>
	/// <param name="emSizeMultiplier">Font size multiplier.</param>
	/// <param name="renderDataLabel">Whether the text is rendered as a data label.</param>
	public TextRun(string text, TextScript script, PropertyBag3 shapeAttrs,
		int pointIndex, float emSizeMultiplier, bool renderDataLabel)
		: this(text, script, shapeAttrs, pointIndex, emSizeMultiplier, null, 100, renderDataLabel)
	{
	}

	/// <summary>
	/// Initializes a new instance of the TextRun class.
	/// </summary>
	/// <param name="text">Text to be rendered.</param>
	/// <param name="script">Vertical position of the text.</param>
	/// <param name="shapeAttrs">Attributes of the text.</param>
	/// <param name="pointIndex">Point index</param>
	/// <param name="emSizeMultiplier">Font size multiplier.</param>
	/// <param name="limit">Optional limit passed on to the text style.</param>
	/// <param name="transparencyPercent">transparency alpha from 0 to 100, 100 - no transparency</param>
	/// <param name="renderDataLabel">Whether the text is rendered as a data label.</param>
	public TextRun(string text, TextScript script, PropertyBag3 shapeAttrs,
		int pointIndex, float emSizeMultiplier, int? limit, int transparencyPercent, bool renderDataLabel)
		: base(shapeAttrs)
	{
		// The builder lets AppendText extend the run after construction; the field is readonly
		// only as a reference.
		mText = new StringBuilder(text);
		mPointIndex = pointIndex;
		mLimit = limit;
		mRenderDataLabel = renderDataLabel;
		// Each font and effect attribute replaces its field default only when the bag contains its
		// key; missing keys keep the defaults set on the fields.
		if (shapeAttrs.Contains(CacheKey4.LabelFontName))
			mFontName = (string)shapeAttrs[CacheKey4.LabelFontName];
		if (shapeAttrs.Contains(CacheKey4.LabelFontSize))
			mFontSize = (float)shapeAttrs[CacheKey4.LabelFontSize];
		if (shapeAttrs.Contains(CacheKey4.LabelFontStyle))
			mFontStyle = (FontStyle)shapeAttrs[CacheKey4.LabelFontStyle];

		if (shapeAttrs.Contains(CacheKey4.EffectHtmlColor))
			mShadowColor = (Color)shapeAttrs[CacheKey4.EffectHtmlColor];
		if (shapeAttrs.Contains(CacheKey4.EffectGlowColor))
			mGlowColor = (Color)shapeAttrs[CacheKey4.EffectGlowColor];
		if (shapeAttrs.Contains(CacheKey4.EffectReflectionColor))
			mReflectionColor = (Color)shapeAttrs[CacheKey4.EffectReflectionColor];

		// The shorter constructors pass no limit and 100 for transparencyPercent, which means no
		// transparency.
		mFontScale = emSizeMultiplier;
		mTransparencyPercent = transparencyPercent;
		mScript = script;
	}

	public string GetText()
	{
		return mText.ToString();
	}

	/// <summary>
	/// True for text made only of white space, not just for empty text.
	/// </summary>
	public bool IsBlank()
	{
		return String.IsNullOrWhiteSpace(GetText());
	}

	internal int? GetLimit()
	{ return mLimit; }

	public override void Accept(WriterVisitor visitor)
	{
		// A new style is built on every call, so the run itself is left unchanged. Each FontStyle
		// flag is tested on its own, so Bold | Italic sets both bold and italic.
		TextStyle style = new TextStyle();
		style.SetFontName(mFontName);
		style.SetFontSize(mFontSize);
		style.SetBold((mFontStyle & FontStyle.Bold) == FontStyle.Bold);
		style.SetItalic((mFontStyle & FontStyle.Italic) == FontStyle.Italic);
		style.SetUnderline((mFontStyle & FontStyle.Underline) == FontStyle.Underline);
		style.SetStrikeout((mFontStyle & FontStyle.Strikeout) == FontStyle.Strikeout);
		style.SetShadowColor(mShadowColor);
		style.SetGlowColor(mGlowColor);
		style.SetReflectionColor(mReflectionColor);
		style.SetPointIndex(mPointIndex);
		style.SetFontScale(mFontScale);
		style.SetTransparencyPercent(mTransparencyPercent);
		// Right-to-left is false unless the attribute is present and true.
		style.SetRightToLeft(Attrs().Contains(CacheKey4.TextRightToLeft) && (bool)Attrs()[CacheKey4.TextRightToLeft]);
		style.SetLimit(GetLimit());
		style.SetRenderDataLabel(mRenderDataLabel);

		// Only the three known scripts are written; any other value throws.
		switch (mScript)
		{
			case TextScript.Subscript:
				visitor.WriteSubscript(GetText(), style);
				return;
			case TextScript.Normal:
				visitor.WriteText(GetText(), style);
				return;
			case TextScript.Superscript:
				visitor.WriteSuperscript(GetText(), style);
				return;
			default:
				throw new InvalidOperationException(StringTable.GetString(1246910380));
		}
	}

	public override void Accept(NodeVisitor4 visitor)
	{ 
		// The run is visited before its children.
		visitor.Visit(this);

		foreach (LayoutNode r in GetChildren())
			r.Accept(visitor);
	}

	public void AppendText(string text)
	{
		mText.Append(text);
	}

	/// <summary>
	/// Text to be rendered.
	/// </summary>
	readonly StringBuilder mText;

	/// <summary>
	/// Defaults used when the attribute bag lacks the matching key: size 12, black shadow, no glow
	/// and no reflection.
	/// </summary>
	readonly string mFontName = StringTable.GetString(1247023730);
	readonly float mFontSize = 12f;
	readonly FontStyle mFontStyle;
	readonly Color mShadowColor = Color.Black;
	readonly Color mGlowColor = Color.Empty;
	readonly Color mReflectionColor = Color.Empty;
	readonly int mPointIndex;
	readonly int? mLimit;
	readonly int mTransparencyPercent;
	readonly float mFontScale;
	readonly TextScript mScript;
	readonly bool mRenderDataLabel;
}
