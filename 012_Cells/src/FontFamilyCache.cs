/*
 * Holds the fonts of one family keyed by their FontStyle flags, at most one font per style. Find
 * looks for an exact style first, then tries fallback styles, and finally returns any stored font.
 */
using System;
using System.Drawing;

internal sealed class FontFamilyCache
{
	private readonly string name;

	private readonly System.Collections.Hashtable fonts;

	internal FontFamilyCache(string name)
	{
		this.name = name;
		fonts = new System.Collections.Hashtable();
	}

	internal string GetName()
	{
		return name;
	}

	internal int GetCount()
	{
		return fonts.Count;
	}

	internal void Add(TextMeasurer4 font)
	{
		if (font == null)
		{
			throw new System.NullReferenceException(StringPool.Lookup(-187748261));
		}
		// The key is the font's style, so adding a second font with the same style replaces the
		// first.
		fonts[(object)font.Style()] = (object)font;
	}

	internal TextMeasurer4 Find(System.Drawing.FontStyle style, bool exactOnly)
	{
		TextMeasurer4 font = (TextMeasurer4)fonts[(object)style];
		if (font != null)
		{
			return font;
		}
		if (exactOnly)
		{
			return null;
		}
		// Each fallback drops one flag from the requested style, not from the previous fallback. A
		// request for Bold|Underline tries Bold, then Bold|Underline twice more, then Underline,
		// then Regular.
		System.Drawing.FontStyle fallback = style & ~System.Drawing.FontStyle.Underline;
		font = (TextMeasurer4)fonts[(object)fallback];
		if (font != null)
		{
			return font;
		}
		fallback = style & ~System.Drawing.FontStyle.Strikeout;
		font = (TextMeasurer4)fonts[(object)fallback];
		if (font != null)
		{
			return font;
		}
		fallback = style & ~System.Drawing.FontStyle.Italic;
		font = (TextMeasurer4)fonts[(object)fallback];
		if (font != null)
		{
			return font;
		}
		fallback = style & ~System.Drawing.FontStyle.Bold;
		font = (TextMeasurer4)fonts[(object)fallback];
		if (font != null)
		{
			return font;
		}
		fallback = System.Drawing.FontStyle.Regular;
		font = (TextMeasurer4)fonts[(object)fallback];
		if (font != null)
		{
			return font;
		}
		// As a last resort, returns whichever stored font the hashtable enumerates first, or null
		// if the cache is empty.
		System.Collections.IEnumerator enumerator = fonts.Values.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			return null;
		}
		return (TextMeasurer4)enumerator.Current;
	}
}
