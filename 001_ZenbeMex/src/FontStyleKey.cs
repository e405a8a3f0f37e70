/*
 * Value-equality key over a FontStyle and two flags, suited to dictionary lookups. Equals accepts
 * only the exact FontStyleKey type. MatchesKey lets a caller compare raw values without building a
 * key. The hash code combines the three parts by multiply-and-xor with 397, so equal keys hash
 * alike.
 */
using System.Drawing;

internal sealed class FontStyleKey
{
	private readonly FontStyle style;

	private readonly bool bold;

	private readonly bool italic;

	internal FontStyleKey(FontStyle style, bool hidden, bool cap)
	{
		this.style = style;
		bold = hidden;
		italic = cap;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != typeof(FontStyleKey))
		{
			return false;
		}
		FontStyleKey other = (FontStyleKey)obj;
		return MatchesKey(other.GetFontStyle(), other.IsBold(), other.IsItalic());
	}

	internal bool MatchesKey(FontStyle style, bool hidden, bool cap)
	{
		return GetFontStyle() == style && IsBold() == hidden && IsItalic() == cap;
	}

	public override int GetHashCode()
	{
		return (((GetFontStyle().GetHashCode() * 397) ^ IsBold().GetHashCode()) * 397) ^ IsItalic().GetHashCode();
	}

	internal FontStyle GetFontStyle()
	{
		return style;
	}

	internal bool IsBold()
	{
		return bold;
	}

	internal bool IsItalic()
	{
		return italic;
	}
}
