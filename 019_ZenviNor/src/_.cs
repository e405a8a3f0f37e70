/*
 * Reads a font-like file whose text header selects one of three document readers, then turns its
 * glyph records into paths scaled to a requested height, converting raw byte records into path
 * objects on first use. Alongside it are a keyword table for an underline-position property and an
 * order-insensitive string hash. A color quantizer maps each distinct color to its nearest palette
 * entry through a cache that all its methods share. There are also a per-channel blend, a parsed
 * float value, and CAD record handlers that read and write dimension points, insert scales and
 * wipeout settings in a fixed field order. The quantizer's cache must be filled through Prepare or
 * QuantizeWithPalette before ApplyPalette or MapColor change any color.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Holds one loaded file: its name, its header fields, the document reader chosen by the header,
/// and a code-to-name map that is built lazily for name lookups.
/// </summary>
internal sealed class LinetypeFile : IDisposable
{
    private static byte[] headerMarker;
    private string name;
    private string signature;
    private CharsetKind kind;
    private string version;
    private StlDocumentBase definition;
    /// <summary>
    /// Built on the first GetLinetypeByName call and reused after that; null until then.
    /// </summary>
    private Dictionary<uint, string> names;

    internal string GetName()
    {
        return name;
    }

    internal CharsetKind GetKind()
    {
        return kind;
    }

    internal StlDocumentBase GetDefinition()
    {
        return definition;
    }

    /// <summary>
    /// The stream is closed when this returns, so the document must be read completely inside
    /// Load(Stream, string).
    /// </summary>
    internal static LinetypeFile Load(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return Load(stream, Path.GetFileName(path));
        }
    }

    /// <summary>
    /// Forwards to Load(Stream, string) with the same values in the other argument order.
    /// </summary>
    internal static LinetypeFile Load(string fileName, Stream stream)
    {
        return Load(stream, fileName);
    }

    /// <summary>
    /// Returns null both for an unrecognised kind word and for any exception while reading, so a
    /// caller cannot tell the two cases apart.
    /// </summary>
    internal static LinetypeFile Load(Stream stream, string fileName)
    {
        LinetypeFile result = new LinetypeFile();
        try
        {
            result.name = fileName;
            // Rewinds so that the header is read from the start even if the caller has already
            // consumed part of the stream.
            stream.Position = 0L;
            BinaryReader reader = new BinaryReader(stream);
            byte[] header = GlyphPathBuilder.ReadUntilMarker(reader, headerMarker);
            // Split with an empty separator array splits on whitespace, so a header of three
            // space-separated words yields signature, kind and version. With fewer than three
            // words the indexing throws IndexOutOfRangeException, which the catch turns into a
            // null result.
            string[] parts = Encoding.ASCII.GetString(header).Split(Array.Empty<char>());
            result.signature = parts[0];
            result.version = parts[2];
            StlDocumentBase document = null;
            string kindText = parts[1];
            // The kind word chooses both the CharsetKind and the reader class; the string
            // comparison is exact and case-sensitive.
            if (kindText == ResourceStrings2.GetString(-923431143))
            {
                result.kind = CharsetKind.Shapes;
                document = new NameTableReader();
            }
            else if (kindText == ResourceStrings2.GetString(-923310580))
            {
                result.kind = CharsetKind.BigFont;
                document = new DataFileHeader();
            }
            else if (kindText == ResourceStrings2.GetString(-923434772))
            {
                result.kind = CharsetKind.UniFont;
                document = new ResourceTableReader();
            }

            if (document == null)
            {
                return null;
            }

            // The reader continues from the position just after the header marker, so the document
            // body is read straight after the header.
            document.Read(reader);
            result.definition = document;
        }
        catch
        {
            return null;
        }

        return result;
    }

    public void Dispose()
    {
        definition.Dispose();
        definition = null;
    }

    /// <summary>
    /// Returns null for a null or empty name and for a name with no entry. The search compares
    /// ordinally and case-sensitively and takes the first matching code in dictionary enumeration
    /// order.
    /// </summary>
    internal PolylineBounds GetLinetypeByName(string linetypeName, double height, double widthFactor)
    {
        if (string.IsNullOrEmpty(linetypeName))
        {
            return null;
        }

        if (names == null)
        {
            names = GlyphPathBuilder.ReadAllNames(this);
        }

        // Code 0 stands for not found, and GetLinetype returns null for it.
        uint code = 0u;
        foreach (KeyValuePair<uint, string> entry in names)
        {
            if (linetypeName.Equals(entry.Value))
            {
                code = entry.Key;
                break;
            }
        }

        return GetLinetype(code, height, widthFactor);
    }

    /// <summary>
    /// The scale is height / 12, multiplied by 0.7 when the definition reports IsLoaded. For
    /// example, height 24 gives 2, or 1.4 when loaded; with widthFactor 0.8 the X scale becomes
    /// 1.6, or 1.12 when loaded.
    /// </summary>
    internal PolylineBounds GetLinetype(uint code, double height, double widthFactor)
    {
        if (code == 0u)
        {
            return null;
        }

        // A code that is present only as raw bytes is converted into ObjectResources on demand,
        // and the second ContainsKey check then finds it.
        if (!definition.ObjectResources.ContainsKey(code))
        {
            if (definition.ByteResources.ContainsKey(code))
            {
                GlyphPathBuilder.ConvertGlyph(this, code);
            }
            else
            {
                return null;
            }
        }

        if (definition.ObjectResources.ContainsKey(code))
        {
            PolylineBounds path = definition.ObjectResources[code];
            double scale = height / 12d;
            if (GetDefinition().IsLoaded)
            {
                scale *= 0.7;
            }

            Matrix4 matrix = new Matrix4();
            double[,] elements = new double[4, 4];
            elements[0, 0] = widthFactor * scale;
            elements[1, 1] = scale;
            elements[2, 2] = 1d;
            elements[3, 3] = 1d;
            matrix.SetElements(elements);
            if (GetDefinition().IsLoaded)
            {
                // The shift is applied before scaling, so it ends up as -1.5 times the scale, for
                // example -2.1 at scale 1.4.
                path = path.Translate(new Vector3D2(-1.5, 0d));
            }

            // Read before the transform so that the flag of the stored path is the one used.
            bool flagged = path.isFlagged;
            path = path.Transform(matrix);
            // For BigFont the end point's Y is set to zero; for flagged paths its negated value is
            // kept in scratchPoint instead. An end Y of -3 gives an offset of 3.
            if (GetDefinition().CreateRecord() == CharsetKind.BigFont)
            {
                double offset = -path.GetEndPoint().GetY();
                path.GetEndPoint().SetY(0d);
                if (flagged)
                {
                    path.scratchPoint.SetY(offset);
                }
            }

            return path;
        }

        return null;
    }

    /// <summary>
    /// Same as GetLinetype, then moves the result by offset; a null result is passed through.
    /// </summary>
    internal PolylineBounds GetOffsetLinetype(uint code, double height, Vector3D2 offset, double widthFactor)
    {
        PolylineBounds path = GetLinetype(code, height, widthFactor);
        if (path == null)
        {
            return null;
        }

        return path.Translate(offset);
    }

    /// <summary>
    /// Like GetLinetype, but X and Y get the same scale and the result gets an extra vertical
    /// shift.
    /// </summary>
    internal PolylineBounds GetScaledLinetype(uint code, double height)
    {
        if (code == 0u)
        {
            return null;
        }

        if (!definition.ObjectResources.ContainsKey(code))
        {
            if (definition.ByteResources.ContainsKey(code))
            {
                GlyphPathBuilder.ConvertGlyph(this, code);
            }
            else
            {
                return null;
            }
        }

        if (definition.ObjectResources.ContainsKey(code))
        {
            PolylineBounds path = definition.ObjectResources[code];
            double scale = height / 12d;
            if (GetDefinition().IsLoaded)
            {
                scale *= 0.7;
            }

            Matrix4 matrix = new Matrix4();
            double[,] elements = new double[4, 4];
            elements[0, 0] = scale;
            elements[1, 1] = scale;
            elements[2, 2] = 1d;
            elements[3, 3] = 1d;
            matrix.SetElements(elements);
            if (GetDefinition().IsLoaded)
            {
                path = path.Translate(new Vector3D2(-1.5, 0d));
            }

            bool flagged = path.isFlagged;
            path = path.Transform(matrix);
            // The offset is taken before the BigFont zeroing and before the vertical shift, so it
            // reflects only the scaled end point.
            double offset = -path.GetEndPoint().GetY();
            if (GetDefinition().CreateRecord() == CharsetKind.BigFont)
            {
                path.GetEndPoint().SetY(0d);
            }

            // The vertical shift is minorVersion / majorVersion times height, computed in double.
            // Minor 2, major 10 and height 12 give a shift of 2.4.
            path = path.Translate(new Vector3D2(0d, (double)GetDefinition().GetMinorVersion() / (double)GetDefinition().GetMajorVersion() * height));
            if (flagged && GetDefinition().CreateRecord() == CharsetKind.BigFont)
            {
                path.scratchPoint.SetY(offset);
            }

            return path;
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the payload is null or the cache returns null; otherwise the first two
    /// strings become the header text and the label.
    /// </summary>
    internal void SetDescriptorParts()
    {
        if (GetDefinition().GetPayload() != null)
        {
            string[] parts = NameRegistry2.GetCachedStrings(GetDefinition().GetPayload());
            if (parts != null)
            {
                GetDefinition().SetHeaderText(parts[0]);
                GetDefinition().SetLabel(parts[1]);
            }
        }
    }
}

/// <summary>
/// Describes a constant-valued property whose keywords map through a static table to five underline
/// positions, with Auto as the default.
/// </summary>
internal sealed class TextUnderlineDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static TextUnderlineDescriptor()
    {
        // Filled once per type in the static constructor and shared by all instances.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto);
        lookupTable.Add(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.Under);
        lookupTable.Add(ResourceStrings2.GetString(-923523321), StyleCatalog.Primitives2.Left);
        lookupTable.Add(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Right);
        lookupTable.Add(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.FromFont);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923510975);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextUnderlinePosition;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Auto;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}

internal static class StringHasher2
{
    /// <summary>
    /// XORs every character into a fixed seed, so character order does not matter and anagrams
    /// share a hash. Null or empty text returns the seed. For example, "ab" gives the seed XOR 3,
    /// because 97 XOR 98 is 3.
    /// </summary>
    public static int ComputeHash(string text)
    {
        int hash = 358071610;
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                hash ^= text[i];
            }
        }

        return hash;
    }
}

internal sealed class EntryCollection11 : DwfRecordBase
{
    /// <summary>
    /// Starts empty in the constructor. GetEntry indexes the list directly, so an index outside 0
    /// to EntryCount()-1 throws ArgumentOutOfRangeException.
    /// </summary>
    private List<IndexedEntry3> entries;

    internal EntryCollection11(long offset)
        : base(offset)
    {
        entries = new List<IndexedEntry3>();
    }

    public int EntryCount()
    {
        return entries.Count;
    }

    public IndexedEntry3 GetEntry(int index)
    {
        return entries[index];
    }

    private sealed class UShortPair
    {
        public ushort First;
        public ushort Second;

        public UShortPair(ushort first, ushort second)
        {
            First = first;
            Second = second;
        }
    }
}

/// <summary>
/// Maps colors to palette entries through a cache keyed by source color; each key's holder receives
/// the chosen palette color. Subclasses build the palette itself.
/// </summary>
internal abstract class ColorQuantizer
{
    /// <summary>
    /// Keys are distinct source colors. Each holder starts out holding its own key, so an entry
    /// that is never remapped leaves that color unchanged.
    /// </summary>
    private Dictionary<int, IntValueHolder> cache;
    private ZenviNor.ColorQuantizationMethod quantizationMethod;
    private ZenviNor.ColorCompareMethod compareMethod;

    public abstract ZenviNor.IColorPalette BuildPalette(int[] colors, int paletteSize);

    public abstract ZenviNor.IColorPalette CreatePalette(int paletteSize);

    public ColorQuantizer()
    {
        cache = new Dictionary<int, IntValueHolder>();
    }

    public Dictionary<int, IntValueHolder> GetCache()
    {
        if (cache == null)
        {
            cache = new Dictionary<int, IntValueHolder>();
        }

        return cache;
    }

    protected ZenviNor.ColorQuantizationMethod GetQuantizationMethod()
    {
        return quantizationMethod;
    }

    protected void SetQuantizationMethod(ZenviNor.ColorQuantizationMethod method)
    {
        quantizationMethod = method;
    }

    protected ZenviNor.ColorCompareMethod GetCompareMethod()
    {
        return compareMethod;
    }

    protected void SetCompareMethod(ZenviNor.ColorCompareMethod method)
    {
        compareMethod = method;
    }

    /// <summary>
    /// None gives null, Popularity gives a ColorPaletteBuilder, and any other method throws
    /// ArgumentException.
    /// </summary>
    public static ColorQuantizer Create(ZenviNor.ColorQuantizationMethod method)
    {
        if (method == ZenviNor.ColorQuantizationMethod.None)
        {
            return null;
        }

        if (method == ZenviNor.ColorQuantizationMethod.Popularity)
        {
            return new ColorPaletteBuilder();
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923425423));
    }

    /// <summary>
    /// True only for 2 to 256 entries where the count is a power of two: 16 &amp; 15 is 0 (true),
    /// while 12 &amp; 11 is 8 (false).
    /// </summary>
    public static bool IsPowerOfTwoPalette(ZenviNor.IColorPalette palette)
    {
        int count = palette.Entries.Length;
        if (count >= 2 && count <= 256)
        {
            return (count & (count - 1)) == 0;
        }

        return false;
    }

    /// <summary>
    /// Adds the colors to the cache even when it already holds entries.
    /// </summary>
    public virtual void Prepare(int[] colors)
    {
        AddColors(colors, true);
    }

    /// <summary>
    /// Rebinds every cached color to its nearest entry in the given palette, using the current
    /// compare method.
    /// </summary>
    public void UpdatePalette(ZenviNor.IColorPalette palette)
    {
        if (cache != null)
        {
            foreach (KeyValuePair<int, IntValueHolder> entry in cache)
            {
                entry.Value.SetValue(FindClosestColor(entry.Key, palette));
            }
        }
    }

    /// <summary>
    /// Ties keep the earlier palette entry, because only a strictly smaller distance replaces the
    /// best one. An exact match returns at once, and an empty palette returns the color itself.
    /// </summary>
    public int FindClosestColor(int color, ZenviNor.IColorPalette palette)
    {
        int bestDistance = int.MaxValue;
        int bestColor = color;
        foreach (int candidate in palette.Argb32Entries)
        {
            int distance = ColorDistance(color, candidate, GetCompareMethod());
            if (distance == 0)
            {
                return color;
            }

            if (distance < bestDistance)
            {
                bestDistance = distance;
                bestColor = candidate;
            }
        }

        return bestColor;
    }

    /// <summary>
    /// Colors that were never added to the cache are returned unchanged.
    /// </summary>
    public int MapColor(int color)
    {
        if (cache.ContainsKey(color))
        {
            return cache[color].GetValue();
        }

        return color;
    }

    /// <summary>
    /// Fills the cache only if it is empty and maps every cached color to the palette. It then
    /// overwrites the array in place and returns that same array.
    /// </summary>
    public int[] QuantizeWithPalette(int[] colors, ZenviNor.IColorPalette palette, ZenviNor.ColorCompareMethod method)
    {
        AddColors(colors, false);
        foreach (KeyValuePair<int, IntValueHolder> entry in cache)
        {
            entry.Value.SetValue(FindClosestColor(entry.Key, palette));
        }

        SetCompareMethod(method);
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = MapColor(colors[i]);
        }

        return colors;
    }

    /// <summary>
    /// Relies on the cache already holding the mapping, and rewrites the array in place.
    /// </summary>
    public int[] ApplyPalette(int[] colors, ZenviNor.IColorPalette palette, ZenviNor.ColorCompareMethod method)
    {
        SetCompareMethod(method);
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = MapColor(colors[i]);
        }

        return colors;
    }

    /// <summary>
    /// When force is false, colors are added only if the cache is empty. A color that repeats is
    /// added only once.
    /// </summary>
    protected void AddColors(int[] colors, bool force)
    {
        if (cache.Count == 0 || force)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                if (!cache.ContainsKey(colors[i]))
                {
                    cache.Add(colors[i], new IntValueHolder(colors[i]));
                }
            }
        }
    }

    /// <summary>
    /// Computes the squared Euclidean distance over the four ARGB bytes. For example, 0xFF102030
    /// against 0xFF102033 differs only in blue, by 3, which gives 9. Any method other than
    /// Euclidian throws NotSupportedException.
    /// </summary>
    private static int ColorDistance(int first, int second, ZenviNor.ColorCompareMethod method)
    {
        if (method == ZenviNor.ColorCompareMethod.Euclidian)
        {
            int alpha = (byte)(first >> 24) - (byte)(second >> 24);
            int red = (byte)(first >> 16) - (byte)(second >> 16);
            int green = (byte)(first >> 8) - (byte)(second >> 8);
            int blue = (byte)first - (byte)second;
            return alpha * alpha + red * red + green * green + blue * blue;
        }

        throw new NotSupportedException();
    }
}

/// <summary>
/// The source value selects the rule: below 128 it multiplies, from 128 up it screens. The shift
/// right by 7 divides by 128.
/// </summary>
internal sealed class ScreenMultiplyBlend : ColorBlenderBase2
{
    /// <summary>
    /// Worked examples: source 64 and target 200 give 64*200 &gt;&gt; 7 = 100; source 192 and
    /// target 100 give 255 - (63*155 &gt;&gt; 7) = 255 - 76 = 179. The result stays within a byte
    /// and is then composited with the source using alpha.
    /// </summary>
    public override byte BlendChannel(byte source, byte target, byte alpha, byte reserved1, byte reserved2)
    {
        byte blended = target;
        if (source < 128)
        {
            blended = (byte)(source * blended >> 7);
        }
        else
        {
            blended = (byte)(255 - ((255 - source) * (255 - blended) >> 7));
        }

        return Composite((int)source, (int)blended, (int)alpha);
    }
}

internal sealed class NonNegativeFloatValue : NumericFormatBase
{
    private float value;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803009);
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Drops the first two characters and the last one before parsing, so a 7-character text
    /// "xy12.5z" parses "12.5". It always returns 0, and float.Parse throws on malformed text.
    /// </summary>
    public override int IndexOf(string text)
    {
        value = float.Parse(text.Substring(2, text.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    /// <summary>
    /// Values outside 0 to 32767 are ignored, and so is NaN, because both comparisons are false for
    /// it. Other values pass through LayoutMath.DivideByTen before being applied to the context.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (value >= 0f && value <= 32767f)
        {
            state.GetContext().Apply(LayoutMath.DivideByTen(value));
        }
    }

    /// <summary>
    /// Formats the value with the four-digit format, substitutes it for a placeholder in the
    /// template, and puts the separator in front.
    /// </summary>
    public override string ToString()
    {
        string formatted = FormatSingle(value, NumericFormatBase.FourDigitFormat);
        return string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922803067).Replace(ResourceStrings2.GetString(-923331296), formatted));
    }
}

internal sealed class IntegerPair
{
    private int start;
    private int end;

    public IntegerPair(int start, int end)
    {
        SetStart(start);
        SetEnd(end);
    }

    public int GetStart()
    {
        return start;
    }

    private void SetStart(int newStart)
    {
        start = newStart;
    }

    public int GetEnd()
    {
        return end;
    }

    private void SetEnd(int newEnd)
    {
        end = newEnd;
    }
}

/// <summary>
/// Reads and writes the radial part of a dimension after the base fields, in this order:
/// translation vector, definition point, radius definition point, leader length.
/// </summary>
internal class RadialDimensionConverter : DimensionObject
{
    protected ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension radialDimension;

    public RadialDimensionConverter(ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension dimension, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data)
        : base(dimension, objectType, data)
    {
        radialDimension = dimension;
    }

    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        FillPoint(radialDimension.BlockTranslationVector);
        Read3DPointInto(radialDimension.DefinitionPoint);
        Read3DPointInto(radialDimension.RadiusDefinitionPoint);
        radialDimension.LeaderLength = ReadDoubleField();
        // After reading, the bit with value 4 is set back into the type; PrepareDimensionType
        // clears it again.
        radialDimension.DimensionType = (short)(dimensionFlags | 4);
        return true;
    }

    protected override void PrepareDimensionType()
    {
        // 65530 is 0xFFFA, which clears the bits with values 1 and 4; a type of 37 becomes 32.
        dimensionFlags = radialDimension.DimensionType & 65530;
    }

    /// <summary>
    /// Writes the fields in the same order that HasExtendedData reads them.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        FillPoint(radialDimension.BlockTranslationVector);
        reader.WritePoint3D(radialDimension.DefinitionPoint);
        reader.WritePoint3D(radialDimension.RadiusDefinitionPoint);
        reader.WriteDouble(radialDimension.LeaderLength);
        return true;
    }
}

internal class BlockScaleHandler : CadBlockInsertHandler
{
    /// <summary>
    /// The mode byte decides which scale values follow. Mode 3 means all scales are 1 and nothing
    /// is stored. Mode 1 means X is 1, and Y and Z are read with a default of 1. Mode 2 means one
    /// double is read for all three. Mode 0 means X is read, and Y and Z are read with X as their
    /// default. Any other mode leaves the scales as they are.
    /// </summary>
    protected override void ReadScale()
    {
        byte mode = ReadByteField();
        if (mode == 3)
        {
            GetInsertObject().ScaleX = 1d;
            GetInsertObject().ScaleY = 1d;
            GetInsertObject().ScaleZ = 1d;
        }

        if (mode == 1)
        {
            GetInsertObject().ScaleX = 1d;
            GetInsertObject().ScaleY = ReadThickness(1d);
            GetInsertObject().ScaleZ = ReadThickness(1d);
        }

        if (mode == 2)
        {
            GetInsertObject().ScaleX = ReadDouble();
            GetInsertObject().ScaleY = GetInsertObject().ScaleX;
            GetInsertObject().ScaleZ = GetInsertObject().ScaleX;
        }

        if (mode == 0)
        {
            GetInsertObject().ScaleX = ReadDouble();
            GetInsertObject().ScaleY = ReadThickness(GetInsertObject().ScaleX);
            GetInsertObject().ScaleZ = ReadThickness(GetInsertObject().ScaleX);
        }
    }

    /// <summary>
    /// Chooses the mode from the scales: (1,1,1) writes only mode 3, (2,2,2) writes mode 2 and one
    /// value, and (2,3,2) writes mode 0 and three values. Mode 1 is never written. The equality
    /// tests are exact, so a scale of 1.0000001 does not count as 1.
    /// </summary>
    protected override void OnPostLoad()
    {
        if (GetInsertObject().ScaleX == 1d && GetInsertObject().ScaleY == 1d && GetInsertObject().ScaleZ == 1d)
        {
            reader.WriteShort((short)3);
            return;
        }

        if (GetInsertObject().ScaleY == GetInsertObject().ScaleX && GetInsertObject().ScaleZ == GetInsertObject().ScaleX)
        {
            reader.WriteShort((short)2);
            reader.WriteReal(GetInsertObject().ScaleX);
            return;
        }

        reader.WriteShort((short)0);
        reader.WriteReal(GetInsertObject().ScaleX);
        reader.WriteReal(GetInsertObject().ScaleY);
        reader.WriteReal(GetInsertObject().ScaleZ);
    }
}

/// <summary>
/// Writes a wipeout-variables object: its fields in Close, followed by the handle entries that were
/// collected beforehand.
/// </summary>
internal class WipeoutVariablesObject : CadObjectRecord3
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables wipeoutVariables;
    private List<HandleEntry> handles;

    public WipeoutVariablesObject(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables variables, DimensionData data)
        : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.WIPEOUTVARIABLE, data)
    {
        SetBuffer(buffer);
        wipeoutVariables = variables;
        SetHandles(new List<HandleEntry>());
    }

    /// <summary>
    /// CollectReferences must run before Close, because the OnInitialize call at the end writes
    /// whatever the handle list holds at that moment.
    /// </summary>
    public override void Close()
    {
        WriteXData(wipeoutVariables.XdataContainer);
        GetObjectReader().WriteLong(0);
        WriteInteger(wipeoutVariables.Numreactors);
        GetObjectReader().WriteMissingDictionaryFlag(true);
        GetObjectReader().WriteBinaryDataFlag(false);
        WriteSmallInt(wipeoutVariables.DisplayImageFrameFlag);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
        if (!string.IsNullOrEmpty(wipeoutVariables.SoftOwner))
        {
            // SoftOwner is hex text, so "1A" gives handle 26; non-hex text makes Convert throw
            // FormatException.
            long handle = Convert.ToInt64(wipeoutVariables.SoftOwner, 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(4);
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            GetHandles().Add(entry);
            // When the reactor count is positive, the same entry object is appended a second time,
            // so OnInitialize writes it twice.
            if (wipeoutVariables.Numreactors > 0)
            {
                GetHandles().Add(entry);
            }
        }
    }

    private List<HandleEntry> GetHandles()
    {
        return handles;
    }

    private void SetHandles(List<HandleEntry> newHandles)
    {
        handles = newHandles;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in GetHandles())
        {
            WriteHandle(entry);
        }
    }
}

/// <summary>
/// Writes a single true flag as its default.
/// </summary>
internal class DefaultEnabledHandler : LineTypeWriter
{
    protected override void InitializeDefaults()
    {
        WriteFlag(true);
    }
}
