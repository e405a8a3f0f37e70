/// <summary>
/// Lays out text or a single character starting at a given point. Each call resets the origin and
/// the cursor to that point and applies the font before any output is produced.
/// </summary>
internal sealed class TextLayouter : TextLayoutEngine2 {
internal char[] charBuffer;

internal int[] firstIndices;

internal int[] secondIndices;

public System.Collections.Generic.IList<BrushBuilder> LayoutText(char[] text, float x, float y, FontGlyph font) {
// Stores the array reference itself, even when the text turns out to be empty.
charBuffer = text;
System.Collections.Generic.IList<BrushBuilder> result = new System.Collections.Generic.List<BrushBuilder>();
Origin = new Offset2D(x, y);
// The cursor starts as a separate copy of the origin.
Cursor = new Offset2D(Origin.GetX(), Origin.GetY());
ApplyFormat(font);
// The font and position are already updated when the empty result returns here.
if (text == null || text.Length == 0) {
return result;
}
cdge(text, result);
return result;
}

public BrushBuilder LayoutChar(char character, float x, float y, FontGlyph font) {
Origin = new Offset2D(x, y);
Cursor = new Offset2D(Origin.GetX(), Origin.GetY());
ApplyFormat(font);
return cdgf(character);
}

[System.Runtime.CompilerServices.SpecialName]
public override void ApplyFormat(FontGlyph font) {
Font = font;
}
}
