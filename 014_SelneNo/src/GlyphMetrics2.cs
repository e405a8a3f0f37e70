/// <summary>Simple GlypInfo  object.</summary>
internal sealed class GlyphMetrics2
{
    /// <summary>Char CharCode.</summary>
    private readonly char charCode;
    /// <summary>Old glyph index.</summary>
    private readonly int oldGlyphIndex;
    /// <summary>Advance width (width = hadvance).</summary>
    private readonly int advanceWidth;
    /// <summary>Left side bearing.</summary>
    private readonly int leftSideBearing;

    
    /// <summary>Gets the char code.(code in the font).</summary>
    public char CharCode => this.charCode;

    
    /// <summary>Gets the index of the old glyph .</summary>
    public int OldGlyphIndex => this.oldGlyphIndex;

    
    /// <summary>Gets the width of the advance.</summary>
    public int AdvanceWidth => this.advanceWidth;

    
    /// <summary>Gets the left side bearing.</summary>
    public int LeftSideBearing => this.leftSideBearing;

    /// <summary>Constructor.</summary>
    /// <param name="charCode">The char code.</param><param name="oldGlyphIndex">Index of the glyph in old format.</param><param name="advanceWidth">Advance width.</param><param name="leftSidebearing">Left side bearing.</param>
    public GlyphMetrics2(char charCode, int oldGlyphIndex, int advanceWidth, int leftSidebearing)
    {
        // All four values are fixed here and the type has no setters, so a changed metric needs a
        // new instance. The leftSidebearing parameter fills leftSideBearing.
        this.charCode = charCode;
        this.oldGlyphIndex = oldGlyphIndex;
        this.advanceWidth = advanceWidth;
        this.leftSideBearing = leftSidebearing;
    }
}
