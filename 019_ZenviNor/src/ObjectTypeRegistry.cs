/*
 * Groups glyph fonts under one name, keyed by the style each font reports, and resolves a
 * requested style with step-by-step fallback.
 */
using System.Collections.Generic;

internal sealed class ObjectTypeRegistry
{
	private readonly string name;

	private readonly Dictionary<FontStyle3, GlyphFont> handlers;

	internal ObjectTypeRegistry(string value)
	{
		name = value;
		handlers = new Dictionary<FontStyle3, GlyphFont>();
	}

	internal string GetName()
	{
		return name;
	}

	internal int GetCount()
	{
		return handlers.Count;
	}

	internal void Register(GlyphFont value)
	{
		// Registering a second font with the same style replaces the first.
		handlers[value.GetOutlines()] = value;
	}

	internal GlyphFont FindHandler(FontStyle3 style, bool exactMatchOnly)
	{
		if (handlers.TryGetValue(style, out var value))
		{
			return value;
		}
		if (exactMatchOnly)
		{
			return null;
		}
		// Each fallback drops one flag from the requested style, in the order Underline,
		// Strikethrough, Italic, Bold. For example, Bold|Italic misses twice, then tries Bold,
		// then Italic, then Regular.
		FontStyle3 fallback = style & ~FontStyle3.Underline;
		if (handlers.TryGetValue(fallback, out value))
		{
			return value;
		}
		fallback = style & ~FontStyle3.Strikethrough;
		if (handlers.TryGetValue(fallback, out value))
		{
			return value;
		}
		fallback = style & ~FontStyle3.Italic;
		if (handlers.TryGetValue(fallback, out value))
		{
			return value;
		}
		fallback = style & ~FontStyle3.Bold;
		if (handlers.TryGetValue(fallback, out value))
		{
			return value;
		}
		fallback = FontStyle3.Regular;
		if (handlers.TryGetValue(fallback, out value))
		{
			return value;
		}
		// As a last resort the first font in dictionary enumeration order is returned; the result
		// is null only when the registry is empty.
		foreach (GlyphFont value2 in handlers.Values)
		{
			return value2;
		}
		return null;
	}
}
