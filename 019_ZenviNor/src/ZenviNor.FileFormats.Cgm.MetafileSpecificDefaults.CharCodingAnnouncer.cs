using System;

/// <summary>
/// Stores information about a mapped character.
/// </summary>
internal sealed class CharacterMapEntry
{
    /// <summary>
    /// The known code points.
    /// </summary>
    private static int[] codePoints;

    /// <summary>
    /// Character code value
    /// </summary>
    private int codePoint;

    /// <summary>
    /// The glyph information.
    /// </summary>
    private BreakFlags glyphInfo;

    /// <summary>
    /// The bounding box.
    /// </summary>
    private BoundingBox9 boundingBox;

    /// <summary>
    /// The advance width.
    /// </summary>
    private int advanceWidth;

    /// <summary>
    /// Gets the character code value.
    /// </summary>
    public int GetCodePoint()
    {
        return codePoint;
    }

    /// <summary>
    /// Sets the character code value.
    /// </summary>
    /// <param name="value">The character code.</param>
    public void SetCodePoint(int value)
    {
        codePoint = value;
    }

    /// <summary>
    /// Gets the character as a string.
    /// </summary>
    public string GetCharacterString()
    {
        // ConvertFromUtf32 throws for surrogate values or values above 0x10FFFF, and returns two
        // chars for code points above 0xFFFF.
        return char.ConvertFromUtf32(GetCodePoint());
    }

    /// <summary>
    /// Gets the glyph information.
    /// </summary>
    public BreakFlags GetGlyphInfo()
    {
        return glyphInfo;
    }

    public void SetGlyphInfo(BreakFlags value)
    {
        glyphInfo = value;
    }

    /// <summary>
    /// Gets the bounding box.
    /// </summary>
    public BoundingBox9 GetBoundingBox()
    {
        return boundingBox;
    }

    public void SetBoundingBox(BoundingBox9 value)
    {
        boundingBox = value;
    }

    /// <summary>
    /// Gets the advance width.
    /// </summary>
    public int GetAdvanceWidth()
    {
        return advanceWidth;
    }

    public void SetAdvanceWidth(int value)
    {
        advanceWidth = value;
    }

    /// <summary>
    /// Checks whether the code point is one of the known code points.
    /// </summary>
    /// <param name="value">Char code</param>
    /// <returns>The result of check</returns>
    public static bool IsValidCodePoint(int value)
    {
        return Array.Exists(codePoints, item => item == value);
    }
}
