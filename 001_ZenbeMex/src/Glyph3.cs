/*
 * Glyph whose width is fixed when it is built and returned unchanged for any font size or scale,
 * with Clone carrying that width over alongside the index, advance and offsets.
 */
using ZenbeMex.Shaping;

internal sealed class Glyph3 : Glyph {
	/// <summary>
	/// Delegates to the full constructor with both offsets set to zero.
	/// </summary>
	public Glyph3(int glyphIndex, float width, short advance)
		: this(glyphIndex, width, advance, 0, 0) {
	}

	public Glyph3(int glyphIndex, float width, short advance, short advanceOffset, short ascenderOffset)
		: base(glyphIndex, advance, advanceOffset, ascenderOffset) {
		this.storedWidth = width;
	}

	public float GetStoredWidth() {
		return storedWidth;
	}

	public override float GetWidth(int fontSize, float scale) {
		return GetStoredWidth();
	}

	public override Glyph Clone() {
		return new Glyph3(GlyphIndex, GetStoredWidth(), Advance, AdvanceOffset, AscenderOffset);
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly float storedWidth;
}
