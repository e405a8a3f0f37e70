using SelneNo;
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class RawColorPalette : IIndexedPalette, IColorPalette
{
    /// <summary>
    /// Gets the RAW entries data stored in array in following structure: {R1,R2,...},{G1,G2,...},{B1,B2,...}.
    /// </summary>
    [JsonProperty]
    private byte[] rawEntriesData;
    /// <summary>
    /// Gets the index of the transparent.
    /// </summary>
    [JsonProperty]
    private short transparentIndex;
    /// <summary>
    /// Gets a value indicating whether this instance has transparent color.
    /// </summary>
    [JsonProperty]
    private bool hasTransparentColor;
    /// <summary>
    /// The color mapper helper
    /// </summary>
    [JsonProperty]
    private ColorPaletteMatcher colorPaletteCacher;
    /// <summary>
    /// Gets a value indicating whether this instance is compact palette.
    /// </summary>
    [JsonProperty]
    private bool isCompactPalette;

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
    public RawColorPalette(IColorPalette source)
    {
        // A null source throws. Other inputs are accepted as given, including an empty palette.
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        // The entries are read once and used for both the packed bytes and the matcher, so lookups
        // and stored colours agree.
        int[] sourceEntries = source.Argb32Entries;
        rawEntriesData = PackEntries(sourceEntries);
        var converted = source as IIndexedPalette;
        // Transparency is taken only from indexed sources that report a transparent colour. Other
        // sources yield an opaque palette.
        if (converted != null && converted.HasTransparentColor)
        {
            transparentIndex = converted.TransparentIndex;
            hasTransparentColor = true;
        }

        colorPaletteCacher = new ColorPaletteMatcher(sourceEntries);

        isCompactPalette = source.IsCompactPalette;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="transparentIndex">Index of the transparent.</param>
    public RawColorPalette(IColorPalette source, short transparentIndex)
        : this(source)
    {
        // An out-of-range index is ignored without error, so any transparency copied from the
        // source stays in effect.
        if (IsValidIndex(transparentIndex, this.rawEntriesData))
        {
            this.transparentIndex = transparentIndex;
            this.hasTransparentColor = true;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="rawEntries">The raw entries.</param>
    /// <param name="isCompactPalette">if set to <c>true</c> [is compact palette].</param>
    /// <exception cref="ArgumentNullException"><paramref name="rawEntries"/> is null.</exception>
    public RawColorPalette(byte[] rawEntries, bool isCompactPalette)
    {
        if (rawEntries == null)
            throw new ArgumentNullException(nameof(rawEntries));

        // The array is kept, not copied. The entry getters read it directly, while the matcher is
        // built once here from the colours as they are now.
        this.rawEntriesData = rawEntries;
        // A length that is not a multiple of 3 leaves its trailing bytes unused, because the entry
        // count is Length / 3.
        this.colorPaletteCacher = new ColorPaletteMatcher(this.Argb32Entries);
        this.isCompactPalette = isCompactPalette;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="rawEntries">The raw entries.</param>
    /// <param name="transparentIndex">Index of the transparent.</param>
    /// <param name="isCompactPalette">if set to <c>true</c> [is compact palette].</param>
    public RawColorPalette(byte[] rawEntries, short transparentIndex, bool isCompactPalette)
        : this(rawEntries, isCompactPalette)
    {
        // An index that is negative or not below the entry count is ignored, leaving the palette
        // without transparency.
        if (IsValidIndex(transparentIndex, this.rawEntriesData))
        {
            this.transparentIndex = transparentIndex;
            this.hasTransparentColor = true;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="argb32Entries">The argb32 entries.</param>
    /// <param name="isCompactPalette">if set to <c>true</c> [is compact palette].</param>
    /// <exception cref="ArgumentNullException"><paramref name="argb32Entries"/> is null.</exception>
    public RawColorPalette(int[] argb32Entries, bool isCompactPalette)
    {
        if (argb32Entries == null)
            throw new ArgumentNullException(nameof(argb32Entries));

        this.rawEntriesData = PackEntries(argb32Entries);
        this.colorPaletteCacher = new ColorPaletteMatcher(argb32Entries);
        this.isCompactPalette = isCompactPalette;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RawColorPalette"/> class.
    /// </summary>
    /// <param name="entries">The entries.</param>
    /// <param name="transparentIndex">Index of the transparent.</param>
    /// <param name="isCompactPalette">if set to <c>true</c> [is compact palette].</param>
    public RawColorPalette(Color[] entries, short transparentIndex, bool isCompactPalette)
        : this(entries, isCompactPalette)
    {
        if (IsValidIndex(transparentIndex, this.rawEntriesData))
        {
            this.transparentIndex = transparentIndex;
            this.hasTransparentColor = true;
        }
    }

    /// <summary>
    /// Gets the count of the RAW entries data bytes.
    /// </summary>
    /// <value>
    /// The count of the raw entries data bytes.
    /// </value>
    public int RawEntriesCount => this.rawEntriesData.Length;

    /// <summary>
    /// Gets the count of RGB entries.
    /// </summary>
    /// <value>
    /// The RGB entry count.
    /// </value>
    public int EntriesCount => this.rawEntriesData.Length / 3;

    /// <summary>
    /// Gets the ARGB32 color entries.
    /// </summary>
    /// <value>
    /// The ARGB32 color entries.
    /// </value>
    public int[] Argb32Entries
    {
        get
        {
            int colorCount = this.rawEntriesData.Length / 3;
            int[] colors = new int[colorCount];
            for (int i = 0; i < colorCount; ++i)
            {
                // Alpha is forced to 0xFF. The unchecked cast is needed because 0xff000000 is
                // above int.MaxValue.
                colors[i] = unchecked((int)0xff000000 | (this.rawEntriesData[i] << 16) | (this.rawEntriesData[colorCount + i] << 8) | this.rawEntriesData[colorCount * 2 + i]);
            }

            return colors;
        }
    }

    /// <summary>
    /// Gets the palette's entries.
    /// </summary>
    /// <value>
    /// The palette's entries.
    /// </value>
    public Color[] Entries
    {
        get
        {
            int colorCount = this.rawEntriesData.Length / 3;
            Color[] colors = new Color[colorCount];
            for (int i = 0; i < colorCount; ++i)
            {
                // Every entry comes from the planar bytes. The transparent index is not treated
                // specially here, unlike GetArgb32Color.
                Color entriy = Color.FromArgb(this.rawEntriesData[i], this.rawEntriesData[colorCount + i], this.rawEntriesData[colorCount * 2 + i]);
                colors[i] = entriy;
            }

            return colors;
        }
    }

    /// <summary>
    /// Gets the index of the transparent when image has transparent color.
    /// </summary>
    /// <value>
    /// The index of the transparent.
    /// </value>
    public short TransparentIndex => this.transparentIndex;

    /// <summary>
    /// Gets a value indicating whether this instance has transparent color.
    /// </summary>
    public bool HasTransparentColor => this.hasTransparentColor;

    /// <summary>
    /// Gets the transparent color when palette has transparent index otherwise empty color.
    /// </summary>
    /// <value>
    /// The color of the transparent.
    /// </value>
    public Color TransparentColor
    {
        get
        {
            // Without a transparent index the result is Color.Empty.
            Color transparentColor = Color.Empty;
            if (this.hasTransparentColor)
            {
                int colorCount = this.rawEntriesData.Length / 3;
                transparentColor = Color.FromArgb(
                    this.rawEntriesData[this.transparentIndex], 
                    this.rawEntriesData[colorCount + this.transparentIndex], 
                    this.rawEntriesData[colorCount * 2 + this.transparentIndex]);
            }

            return transparentColor;
        }
    }

    /// <summary>
    /// Gets the raw entries data.
    /// </summary>
    /// <value>
    /// The raw entries data.
    /// </value>
    public byte[] RawEntries => this.rawEntriesData;

    public bool IsCompactPalette => this.isCompactPalette;

    /// <summary>
    /// Converts the specified override palette.
    /// </summary>
    /// <param name="overridePalette">The override palette.</param>
    /// <param name="packEntriesAllowCompact">if set to <c>true</c> [pack entries allow compact].</param>
    /// <returns>The converted palette.</returns>
    public static RawColorPalette FromPalette(IColorPalette overridePalette, bool packEntriesAllowCompact)
    {
        RawColorPalette paletteConvert = null;
        if (overridePalette is IIndexedPalette palette)
        {
            // The raw bytes are copied so the new palette does not share the source's buffer.
            byte[] rawEntries = new byte[palette.RawEntriesCount];
            palette.RawEntries.CopyTo(rawEntries, 0);
            if (palette.HasTransparentColor)
                paletteConvert = new RawColorPalette(rawEntries, palette.TransparentIndex, packEntriesAllowCompact);
            else
                paletteConvert = new RawColorPalette(rawEntries, packEntriesAllowCompact);
        }
        else if (overridePalette != null)
        {
            paletteConvert = new RawColorPalette(overridePalette.Argb32Entries, packEntriesAllowCompact);
        }

        // A null palette gives null.
        return paletteConvert;
    }

    /// <summary>
    /// Converts the specified override palette.
    /// </summary>
    /// <param name="overridePalette">The override palette.</param>
    /// <returns>The converted palette.</returns>
    public static RawColorPalette FromPalette(IColorPalette overridePalette)
    {
        // The compact flag is taken from the source, and is false when the source is null.
        return RawColorPalette.FromPalette(
            overridePalette,
            (overridePalette != null && overridePalette.IsCompactPalette));
    }

    /// <summary>
    /// Gets the nearest color index in palette for the specified color.
    /// </summary>
    /// <param name="argb32Color">Color in ARGB32 format.</param>
    /// <returns>
    /// Index of the nearest color.
    /// </returns>
    public int GetNearestColorIndex(int argb32Color)
    {
        int nearestColorIndex;
        // Only the exact value 0 (fully transparent black) maps to the transparent index, and only
        // when one is set. Every other colour goes to the matcher.
        if (this.hasTransparentColor && argb32Color == 0)
        {
            nearestColorIndex = this.transparentIndex;
        }
        else
        {
            nearestColorIndex = this.colorPaletteCacher.FindNearestColor(argb32Color);
        }

        return nearestColorIndex;
    }

    /// <summary>
    /// Gets the nearest color index in palette for the specified color.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>
    /// Index of the nearest color.
    /// </returns>
    public int GetNearestColorIndex(Color color)
    {
        return this.GetNearestColorIndex(color.ToArgb());
    }

    public int GetArgb32Color(int entryIndex)
    {
        int count = this.rawEntriesData.Length / 3;
        // Valid indexes are 0 to count - 1, where count = Length / 3.
        if (entryIndex >= count || entryIndex < 0)
            throw new ArgumentOutOfRangeException(nameof(entryIndex), @"Index was outside the bounds of the buffer.");

        // The transparent entry reads as 0 instead of its stored RGB.
        int result = this.hasTransparentColor && this.transparentIndex == entryIndex
            ? 0
            : unchecked((int)0xff000000 | (this.rawEntriesData[entryIndex] << 16) | (this.rawEntriesData[count + entryIndex] << 8) | this.rawEntriesData[count * 2 + entryIndex]);

        return result;
    }

    public Color GetColor(int entryIndex)
    {
        return Color.FromArgb(this.GetArgb32Color(entryIndex));
    }

    /// <summary>
    /// Determines whether the specified index is valid.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="rawEntries">The raw entries.</param>
    /// <returns>
    ///   <c>true</c> if the specified index is valid; otherwise, <c>false</c>.
    /// </returns>
    private static bool IsValidIndex(short index, byte[] rawEntries)
    {
        int colorCount = rawEntries.Length / 3;
        // Example: 10 raw bytes give 3 entries, so indexes 0 to 2 are valid.
        return index >= 0 && index < colorCount;
    }

    /// <summary>
    /// Packs the entries.
    /// </summary>
    /// <param name="entries">The entries.</param>
    /// <returns>The packed entries</returns>
    private static byte[] PackEntries(int[] entries)
    {
        byte[] rawEntries = new byte[entries.Length * 3];
        int greenPos = entries.Length;
        int bluePos = entries.Length * 2;
        for (int i = 0; i < entries.Length; i++)
        {
            int entry = entries[i];
            // Each byte cast keeps only the low 8 bits of the shifted value.
            byte r = (byte)(entry >> 16);
            byte g = (byte)(entry >> 8);
            byte b = (byte)entry;

            rawEntries[i] = r;
            rawEntries[i + greenPos] = g;
            rawEntries[i + bluePos] = b;
        }

        return rawEntries;
    }
}
