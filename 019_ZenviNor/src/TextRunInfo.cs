/*
 * Carries one run of text with its position, size, styles and lines, plus a cached layout and
 * cached metrics. The full constructor takes every field from the caller. The short one takes only
 * the text, height and alternate text, and may derive a code point from the text. Setting the
 * definition or the offset clears the cache so that it is rebuilt later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed class TextRunInfo
{
	internal Offset2D Position;

	internal Offset2D EndPosition;

	internal string Label;

	private string text;

	internal Offset2D Offset;

	internal ModelInfo PrimaryStyle;

	internal ModelInfo SecondaryStyle;

	private string alternateText;

	internal IStyleProvider Format;

	internal LineWrapper Renderer;

	internal List<string> Lines;

	internal string Prefix;

	internal float Height;

	internal PathBuilder5 CachedLayout;

	internal FloatRect CachedMetrics;

	internal float Spacing;

	internal int CodePoint;

	internal AffineMatrix8 Definition;

	public TextRunInfo(string text, IList lines, string prefix, string label, Offset2D position, Offset2D endPosition, float height, float spacing, int codePoint, ModelInfo primaryStyle, string alternateText, IStyleProvider format)
	{
		Offset = new Offset2D(0f, 0f);
		CachedLayout = null;
		CachedMetrics = default(FloatRect);
		this.text = text;
		Label = label;
		Position = position;
		EndPosition = endPosition;
		Height = height;
		Spacing = spacing;
		CodePoint = codePoint;
		PrimaryStyle = primaryStyle;
		this.alternateText = alternateText;
		Format = format;
		// The lines are copied into a new list, so later changes to the caller's list are not
		// seen. The argument must implement IEnumerable<string>, otherwise the cast throws
		// InvalidCastException.
		Lines = new List<string>((IEnumerable<string>)lines);
		Prefix = prefix;
		SecondaryStyle = new ModelInfo();
	}

	public TextRunInfo(string text, float height, string alternateText)
	{
		Offset = new Offset2D(0f, 0f);
		CachedLayout = null;
		CachedMetrics = default(FloatRect);
		this.text = text;
		// Lines, Prefix, the positions and both styles are not assigned in this constructor.
		Label = string.Empty;
		Height = height;
		// When the text starts with the marker, every occurrence of both markers is removed and
		// the rest is parsed as hexadecimal, so a remainder of "41" gives 65. A remainder that is
		// not hexadecimal throws FormatException.
		if (text.StartsWith(ResourceStrings2.GetString(-922978946)))
		{
			CodePoint = int.Parse(text.Replace(ResourceStrings2.GetString(-922978946), string.Empty).Replace(ResourceStrings2.GetString(-923309886), string.Empty), NumberStyles.AllowHexSpecifier);
		}
		this.alternateText = alternateText;
		Format = null;
	}

	public string GetText()
	{
		return this.text;
	}

	public ArrayList GetLines()
	{
		// Returns a copy, so callers cannot change Lines through it.
		return new ArrayList(this.Lines);
	}

	public string GetPrefix()
	{
		return this.Prefix;
	}

	public int GetCodePoint()
	{
		return this.CodePoint;
	}

	public AffineMatrix8 GetDefinition()
	{
		return this.Definition;
	}

	public void SetDefinition(AffineMatrix8 value)
	{
		Definition = value;
		CachedLayout = null;
		CachedMetrics = default(FloatRect);
	}

	public Offset2D GetOffset()
	{
		return this.Offset;
	}

	public void SetOffset(Offset2D value)
	{
		// The coordinates are copied into the existing Offset rather than keeping the caller's
		// value.
		Offset.SetX((float)value.GetX());
		Offset.SetY((float)value.GetY());
		CachedLayout = null;
		CachedMetrics = default(FloatRect);
	}

	public string GetLabel()
	{
		return this.Label;
	}

	public Offset2D GetPosition()
	{
		return this.Position;
	}

	public Offset2D GetEndPosition()
	{
		return this.EndPosition;
	}

	public float GetHeight()
	{
		return this.Height;
	}

	public float GetSpacing()
	{
		return this.Spacing;
	}

	public string GetTextValue()
	{
		return this.text;
	}

	public void SetTextValue(string value)
	{
		text = value;
	}

	public string GetAlternateText()
	{
		return this.alternateText;
	}

	public void SetAlternateText(string value)
	{
		alternateText = value;
	}

	public LineWrapper HitTest(float x, float y)
	{
		return null;
	}
}
