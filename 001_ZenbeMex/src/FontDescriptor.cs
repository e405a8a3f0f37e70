/*
 * Snapshots a FontBase's name, size, style, ascent and descent at construction, so the
 * IFontDescriptor properties return fixed values. Glyph checks and measuring still go to the
 * wrapped font on each call.
 */
using System.Drawing;

/// <summary>
/// Описание шрифта на основе <see cref="FontBase" />.
/// </summary>
internal sealed class FontDescriptor : IFontDescriptor
{
	private readonly FontBase _font;

	private readonly string _familyName;

	private readonly float _size;

	private readonly FontStyle _style;

	private readonly float _ascent;

	private readonly float _descent;

	private readonly bool _isVertical;

	public FontDescriptor(FontBase font)
		: this(font, false)
	{
	}

	public FontDescriptor(FontBase font, bool isVertical)
	{
		_font = font;
		// For vertical text, a non-blank family name from the font's source wins; when that name
		// is blank, or the text is horizontal, the font's own name is used.
		string text = ((!isVertical || string.IsNullOrWhiteSpace(font.GetSource()?.GetFamilyName())) ? font.GetName() : font.GetSource().GetFamilyName());
		_familyName = text;
		_size = font.GetSize();
		_style = font.GetStyle();
		_ascent = font.GetAscent();
		_descent = font.GetDescent();
		_isVertical = isVertical;
	}

	public string FamilyName
	{
		get { return _familyName; }
	}

	public float Size
	{
		get { return _size; }
	}

	public FontStyle Style
	{
		get { return _style; }
	}

	public float Ascent
	{
		get { return _ascent; }
	}

	public float Descent
	{
		get { return _descent; }
	}

	public bool IsVertical
	{
		get { return _isVertical; }
	}

	public FontBase FontOptions
	{
		get { return _font; }
	}

	/// <summary>
	/// Always 0; no leading is taken from the font.
	/// </summary>
	public float InternalLeading
	{
		get { return 0f; }
	}

	public bool HasGlyph(int ch)
	{
		return _font.GetSource().GetGlyphTable().GetCodePoints()
			.Contains(ch);
	}

	/// <summary>
	/// The height is the font's line height whatever the text is; only the width depends on the
	/// characters.
	/// </summary>
	public SizeF MeasureString(ItemList<char> text)
	{
		return new SizeF(_font.MeasureWidth(text.ToString()), _font.GetLineHeight());
	}

	public float GetCharWidth(int ch)
	{
		return _font.MeasureWidth(ch);
	}
}
