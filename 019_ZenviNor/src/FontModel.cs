/*
 * Stores font settings: a scale, x and y offsets, tile width and height, a style table and a glyph
 * array, each read and written through a getter and setter pair, plus named sections reached
 * through a string indexer. Getters return the stored references themselves, and unset fields keep
 * their defaults of 0 or null.
 */
using System.Collections.Generic;

internal sealed class FontModel
{
    private double scale;
    private ushort offsetX;
    private ushort offsetY;
    private ushort tileWidth;
    private ushort tileHeight;
    private Dictionary<string, TiffTagEntry> styles;
    private PolylineSettings[] glyphs;
    private Dictionary<string, Dictionary<string, object>> sections = new Dictionary<string, Dictionary<string, object>>();

    public FontModel()
    {
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public ushort GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(ushort value)
    {
        offsetX = value;
    }

    public ushort GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(ushort value)
    {
        offsetY = value;
    }

    public ushort GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(ushort value)
    {
        tileWidth = value;
    }

    public ushort GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(ushort value)
    {
        tileHeight = value;
    }

    public Dictionary<string, TiffTagEntry> GetStyles()
    {
        return styles;
    }

    public void SetStyles(Dictionary<string, TiffTagEntry> value)
    {
        styles = value;
    }

    public PolylineSettings[] GetGlyphs()
    {
        return glyphs;
    }

    public void SetGlyphs(PolylineSettings[] value)
    {
        glyphs = value;
    }

    /// <summary>
    /// Reading a missing key yields null instead of throwing. Writing adds the key if needed and
    /// then stores the value, replacing any earlier one, including with null.
    /// </summary>
    public Dictionary<string, object> this[string key]
    {
        get
        {
            if (!sections.ContainsKey(key))
            {
                return null;
            }
            return sections[key];
        }
        set
        {
            if (!sections.ContainsKey(key))
            {
                sections.Add(key, null);
            }
            sections[key] = value;
        }
    }
}
