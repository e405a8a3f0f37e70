/*
 * Caches glyph outlines and their bounds by character for binary serialization. GlyphInfo keeps a
 * GraphicsPath, captures its bounds once at construction, and round-trips the path through the
 * SerializablePath property, because the path field itself carries no Serialized mark. Clear swaps
 * in a new dictionary and a new stack and resets the count to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Binary)]
internal sealed class GlyphCache
{
	[Serialized]
	internal int count;

	[Serialized]
	internal Stack pending = new Stack();

	[Serialized]
	internal Dictionary<char, object> glyphs = new Dictionary<char, object>();

	public GlyphCache()
	{
		this.glyphs = new Dictionary<char, object>();
	}

	public GlyphCache(int capacity)
	{
		this.glyphs = new Dictionary<char, object>(capacity);
	}

	public int GetCount()
	{
		return this.count;
	}

	public GlyphInfo GetGlyph(char character)
	{
		// A missing character gives null instead of throwing, so callers must check the result.
		if (this.glyphs.ContainsKey(character))
		{
			return (GlyphInfo)this.glyphs[character];
		}
		return null;
	}

	/// <summary>
	/// Replaces an existing entry or adds a new one. Always returns null.
	/// </summary>
	public GlyphInfo SetGlyph(char character, GlyphInfo info)
	{
		this.glyphs[character] = info;
		return null;
	}

	public void Clear()
	{
		this.glyphs = new Dictionary<char, object>();
		this.count = 0;
		this.pending = new Stack();
	}

	[Configuration(FormatKind.Binary)]
	public sealed class GlyphInfo
	{
		[Serialized]
		internal RectangleF advanceBounds;

		[Serialized]
		internal RectangleF bounds;

		internal GraphicsPath path;

		[DefaultConstructor]
		private GlyphInfo()
		{
		}

		public GlyphInfo(GraphicsPath glyph, RectangleF width)
		{
			this.path = glyph;
			// The bounds are computed once here from the path object held by reference. Later
			// changes to that object do not show in GetBounds.
			this.bounds = glyph.GetBounds();
			this.advanceBounds = width;
		}

		[Serialized]
		private SerializablePath SerializedPath
		{
			get
			{
				return new SerializablePath(this.path);
			}
			set
			{
				this.path = value.ToGraphicsPath();
			}
		}

		public GraphicsPath GetPath()
		{
			return this.path;
		}

		public RectangleF GetAdvance()
		{
			return this.advanceBounds;
		}

		public RectangleF GetBounds()
		{
			return this.bounds;
		}
	}
}
