/*
 * Assigns compact glyph indices to code points of FontDescriptor3. Each new glyph key
 * (Bounds.Top()) receives the next free number, and each code point remembers its index. SaveTo
 * and BuildTable pass these maps to FontLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;

sealed class GlyphMapper
{
	private readonly FontDescriptor3 source;

	/// <summary>
	/// When set and source.ohe() is true, SaveTo hands the loader the whole source without the
	/// maps.
	/// </summary>
	private bool breakLongCmap;

	private readonly SortedIntMap forwardMap = new SortedIntMap();

	/// <summary>
	/// Keyed by Bounds.Top() of a glyph, so code points that share a glyph share one index.
	/// </summary>
	private readonly SortedIntMap glyphMap = new SortedIntMap();

	public GlyphMapper(FontDescriptor3 settings, bool requiresFlag, bool breakLongCmap)
	{
		source = settings;
		this.breakLongCmap = breakLongCmap;
		if (settings.ohe() || requiresFlag)
		{
			BuildFromCmap();
		}
		else
		{
			// Runs with both maps empty, so the glyph for 65535 always receives index 0.
			MapCodePoint(65535);
		}
	}

	public GlyphMapper(FontDescriptor3 settings, bool requiresFlag)
		: this(settings, requiresFlag, false)
	{
	}

	/// <summary>
	/// Cached code points return at once; otherwise the glyph is looked up and registered through
	/// MapGlyph.
	/// </summary>
	public int MapCodePoint(int i)
	{
		object value = forwardMap[i];
		int result;
		if (value != null)
		{
			result = (int) value;
		}
		else
		{
			Bounds bounds = source.ogs().v(i);
			result = MapGlyph(bounds, i);
		}
		return result;
	}

	public int MapGlyph(Bounds g, int i)
	{
		object value = glyphMap[g.Top()];
		int index;
		if (value != null)
		{
			index = (int) value;
			if (forwardMap.HasKey(i))
			{
				forwardMap[i] = index;
			}
			else
			{
				forwardMap.Add(i, index);
			}
		}
		else
		{
			// The index is the count before insertion, so glyphs are numbered 0, 1, 2 in the order
			// first seen.
			index = glyphMap.Count();
			glyphMap.Add(g.Top(), index);
			if (forwardMap.HasKey(i))
			{
				forwardMap[i] = index;
			}
			else
			{
				forwardMap.Add(i, index);
			}
		}
		return index;
	}

	public void Save(Stream stream, bool firstOption)
	{
		SaveTo(stream, firstOption, false);
	}

	public void SaveTo(Stream stream, bool firstOption, bool secondOption)
	{
		FontLoader loader = new FontLoader();
		if (source.ohe() && breakLongCmap)
		{
			loader.d(source, stream);
		}
		else
		{
			loader.d(source, forwardMap, glyphMap, stream, firstOption, secondOption);
		}
	}

	public Dictionary<int, ZoomContext> BuildTable()
	{
		FontLoader loader = new FontLoader();
		return loader.d(source, glyphMap, source.ogu());
	}

	public SortedIntMap GetForwardMap()
	{
		return forwardMap;
	}

	public FontDescriptor3 GetSource()
	{
		return source;
	}

	private void BuildFromCmap()
	{
		// Each range is inclusive: start 65 and end 67 add 'A', 'B' and 'C', each mapped straight
		// to its glyph's Top() value rather than to a compact index.
		RangeTable ranges = source.ogw().d() as RangeTable;
		if (ranges != null)
		{
			int count = ranges.d();
			for (int k = 0; k < count; k++)
			{
				int start = ranges.v()[k];
				int end = ranges.lls()[k];
				for (int l = start; l <= end; l++)
				{
					char c = (char) l;
					Bounds bounds = source.ogs().v(c);
					forwardMap.Add(c, bounds.Top());
				}
			}
			return;
		}
		FallbackTable fallback = source.ogw().d() as FallbackTable;
		if (fallback != null)
		{
			// The loop stops below 0xFFFF, so that code point is never added here.
			for (char c2 = '\0'; c2 < '\uFFFF'; c2++)
			{
				int glyph = fallback.WmiFd(c2);
				forwardMap.Add(c2, glyph);
			}
		}
	}
}
