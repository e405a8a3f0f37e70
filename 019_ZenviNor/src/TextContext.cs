/*
 * Provides a minimal text transform node. The name is empty, cell metrics are zero, and GetOffset
 * returns scaleX, which starts at -1. WithScale ignores its argument and returns a fresh default
 * instance. The static GetGlyph looks up a glyph in a shared cache reached under key 0. On a miss
 * it builds the glyph from the chart layout's control-point path and segment bounds, optionally
 * translated, and stores it in that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class TextContext : ITransformNode
{
    public String GetName()
    {
        return String.Empty;
    }
    public float GetOffset()
    {
        return scaleX;
    }
    public Hashtable GetPropertyTable()
    {
        return propertyTable;
    }
    public void SetPropertyTable(Hashtable value)
    {
        propertyTable = value;
    }
    public Hashtable GetExtendedTable()
    {
        return extendedTable;
    }
    public void SetExtendedTable(Hashtable value)
    {
        extendedTable = value;
    }
    public String GetFontName()
    {
        return fontName;
    }
    public void SetFontName(String value)
    {
        fontName = value;
    }
    public String GetFontFile()
    {
        return fontFile;
    }
    public void SetFontFile(String value)
    {
        fontFile = value;
    }
    public static float GetDefaultSize()
    {
        return 8;
    }
    /// <summary>
    /// The requested height is ignored, and the new instance has empty tables and both scales at
    /// -1.
    /// </summary>
    public ITransformNode WithScale(float defaultTextHeight)
    {
        return new TextContext();
    }
    public float GetCellDelta(int charCode, int charIndex)
    {
        return 0f;
    }
    public float GetCell(int charCode, int charIndex)
    {
        return 0f;
    }
    private Hashtable propertyTable = new Hashtable();
    private Hashtable extendedTable = new Hashtable();
    internal Dictionary<string, string> fontMap = new Dictionary<string, string>();
    internal Dictionary<string, string> fontAliases = new Dictionary<string, string>();
    /// <summary>
    /// -1 is the default, and GetOffset returns it unchanged.
    /// </summary>
    internal float scaleX = -1f;
    internal float scaleY = -1f;
    private string fontName = String.Empty;
    private string fontFile = String.Empty;

    /// <summary>
    /// Static, so it is shared by every instance and call.
    /// </summary>
    internal static readonly IDictionary glyphCache = new Dictionary<int, CharacterMap3>();

    public static CharacterMap3.MappingEntry GetGlyph(TextContext font, char decimalCodeOfItemInShx, ChartLayout shx, int shxIndex, Offset2D scaleFactor)
    {
        // A missing key 0 yields null through the non-generic indexer, and then both lookup and
        // caching are skipped.
        CharacterMap3 fontDictionaryCache = (CharacterMap3)glyphCache[0];
        CharacterMap3.MappingEntry gl = null;
        if (fontDictionaryCache != null)
        {
            // The lookup is keyed only by the character, so a cached glyph is returned regardless
            // of shx, shxIndex or scaleFactor.
            gl = fontDictionaryCache.Find(decimalCodeOfItemInShx);
        }

        if (gl == null)
        {
            PathBuilder5 shxCommands = shx.GetControlPoint(shxIndex);
            LineWrapper fontItem = shx.GetSegment2(shxIndex);
            // Without a segment at shxIndex, null is returned and nothing is cached.
            if (fontItem != null)
            {
                FloatRect bounds = fontItem.GetBounds();
                // When enabled, the path is shifted by the negated scale factor, so a factor of
                // (2,3) moves the points by (-2,-3).
                if (PageLayoutBuilder.IsEnabled() == true)
                {
                    AffineMatrix8 matrix = new AffineMatrix8();
                    matrix.Translate(-scaleFactor.GetX(), -scaleFactor.GetY());
                    shxCommands.ApplyTransform(matrix);
                }
                gl = new CharacterMap3.MappingEntry(shxCommands, bounds);
                if (fontDictionaryCache != null)
                {
                    fontDictionaryCache.Add(decimalCodeOfItemInShx, gl);
                }
            }
        }

        return gl;
    }
}
