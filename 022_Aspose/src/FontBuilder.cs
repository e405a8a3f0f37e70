/*
 * Turns a parsed font dictionary into a FontInfo, all inside the constructor. ReadFontDictionary
 * pulls names, format, version and per-code values, plus a descriptor resolved through the
 * registry, into private fields, then calls BuildFont. BuildFont gets a base font from CreateFont:
 * either parsed from embedded TrueType bytes, or assembled from descriptor values with a check
 * against installed font families. For one format it replaces that font with a CFF-to-TTF
 * conversion of the same bytes. It then adds one glyph record per color-map entry. Later reads
 * overwrite earlier ones, so the read order decides which values the build sees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Builds the font info of a font dictionary.
/// </summary>
internal sealed class FontBuilder
{
    private ResourceRegistry registry;
    private TextBase source;
    private string identifier;
    private string familyName;
    private string subfamily;
    private string fullName;
    private string format;
    private int version;
    private string manufacturer;
    private string designer;
    private int weight;
    private int slope;
    private int width;
    private int size;
    /// <summary>
    /// Name of the descriptor child holding the font bytes; it is also the key used to look up the
    /// glyph table.
    /// </summary>
    private string glyphSource;
    private string postScriptName;
    private string fallbackName;
    private string license;
    /// <summary>
    /// Font bytes copied from the resolved GlyphTable; CreateFont and BuildFont parse them.
    /// </summary>
    private byte[] data;
    /// <summary>
    /// Starts as an empty dictionary, so BuildFont's loop finds nothing rather than null when the
    /// dictionary has no version child.
    /// </summary>
    private Dictionary<int, int> colorMap = new Dictionary<int, int>();
    private FontInfo font;

    /// <summary>
    /// Initializes a new instance of the <see cref="FontBuilder" /> class.
    /// </summary>
    /// <param name="source">The font dictionary.</param>
    /// <param name="identifier">The identifier.</param>
    /// <param name="registry">The registry used to resolve references.</param>
    internal FontBuilder(TextBase source, string identifier, ResourceRegistry registry)
    {
        SetIdentifier(identifier);
        this.source = source;
        this.registry = registry;
        // Runs after source and registry are assigned because it reads both; parse errors
        // therefore surface from the constructor itself.
        ReadFontDictionary();
    }

    public string GetIdentifier()
    {
        return identifier;
    }

    internal void SetIdentifier(string value)
    {
        identifier = value;
    }

    public string GetFamilyName()
    {
        return familyName;
    }

    internal void SetFamilyName(string value)
    {
        familyName = value;
    }

    public string GetSubfamily()
    {
        return subfamily;
    }

    internal void SetSubfamily(string value)
    {
        subfamily = value;
    }

    public string GetFullName()
    {
        return fullName;
    }

    internal void SetFullName(string value)
    {
        fullName = value;
    }

    public string GetFormat()
    {
        return format;
    }

    internal void SetFormat(string value)
    {
        format = value;
    }

    public int GetVersion()
    {
        return version;
    }

    internal void SetVersion(int value)
    {
        version = value;
    }

    public string GetManufacturer()
    {
        return manufacturer;
    }

    internal void SetManufacturer(string value)
    {
        manufacturer = value;
    }

    public string GetDesigner()
    {
        return designer;
    }

    internal void SetDesigner(string value)
    {
        designer = value;
    }

    public int GetWeight()
    {
        return weight;
    }

    internal void SetWeight(int value)
    {
        weight = value;
    }

    public int GetSlope()
    {
        return slope;
    }

    internal void SetSlope(int value)
    {
        slope = value;
    }

    public int GetWidth()
    {
        return width;
    }

    internal void SetWidth(int value)
    {
        width = value;
    }

    public int GetSize()
    {
        return size;
    }

    internal void SetSize(int value)
    {
        size = value;
    }

    public string GetGlyphSource()
    {
        return glyphSource;
    }

    internal void SetGlyphSource(string value)
    {
        glyphSource = value;
    }

    public string GetPostScriptName()
    {
        return postScriptName;
    }

    internal void SetPostScriptName(string value)
    {
        postScriptName = value;
    }

    public string GetFallbackName()
    {
        return fallbackName;
    }

    internal void SetFallbackName(string value)
    {
        fallbackName = value;
    }

    public string GetLicense()
    {
        return license;
    }

    internal void SetLicense(string value)
    {
        license = value;
    }

    internal byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }

    public Dictionary<int, int> GetColorMap()
    {
        return colorMap;
    }

    internal void SetColorMap(Dictionary<int, int> value)
    {
        colorMap = value;
    }

    public FontInfo GetFont()
    {
        return font;
    }

    internal void SetFont(FontInfo value)
    {
        font = value;
    }

    /// <summary>
    /// Reads the values of the font dictionary and builds the font.
    /// </summary>
    private void ReadFontDictionary()
    {
        NamedChildren dictionary = source as NamedChildren;
        // Anything other than a NamedChildren dictionary cannot be read and throws
        // AiParseException.
        if (dictionary == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109503108));
        }

        StringValueHolder familyValue;
        if (dictionary.TryGetChild<StringValueHolder>(StringTable.DecodeString(2109503149), out familyValue))
        {
            SetFamilyName(familyValue.GetText());
        }

        StringValueHolder fullNameValue;
        if (dictionary.TryGetChild<StringValueHolder>(StringTable.DecodeString(2109503196), out fullNameValue))
        {
            SetFullName(fullNameValue.GetText());
        }

        StringValueHolder formatValue;
        if (dictionary.TryGetChild<StringValueHolder>(StringTable.DecodeString(2109502219), out formatValue))
        {
            SetFormat(formatValue.GetText());
        }

        // Format must already be set, since this branch, CreateFont and BuildFont all test it. For
        // this format the subfamily takes the format string itself. The descriptor is then read
        // from the dictionary behind the first item of the referenced child array.
        if (GetFormat() == StringTable.DecodeString(2109503183))
        {
            SetSubfamily(StringTable.DecodeString(2109503183));

            IndexPairKey childArrayKey;
            if (dictionary.TryGetChild<IndexPairKey>(StringTable.DecodeString(2109503227), out childArrayKey))
            {
                ArrayObject childArray = registry.Resolve(childArrayKey.ToKey()).GetParsedObject() as ArrayObject;
                if (childArray != null)
                {
                    IndexPairKey childKey = childArray.GetItems()[0] as IndexPairKey;
                    if (childKey != null)
                    {
                        NamedChildren child = registry.Resolve(childKey.ToKey()).GetParsedObject() as NamedChildren;
                        ReadDescriptorFrom(child);
                    }
                }
            }
        }

        // Version is set before ReadColorMap because ReadColorMap numbers its entries from it.
        ColorSpaceType2 firstCode;
        if (dictionary.TryGetChild<ColorSpaceType2>(StringTable.DecodeString(2109503213), out firstCode))
        {
            SetVersion(firstCode.GetValue());
            SetColorMap(ReadColorMap(dictionary));
        }

        // Runs after the child-array branch, so a descriptor found here overwrites any values that
        // branch set.
        IndexPairKey descriptorKey;
        if (dictionary.TryGetChild<IndexPairKey>(StringTable.DecodeString(2109503005), out descriptorKey))
        {
            ReadDescriptor(descriptorKey);
        }

        BuildFont();
    }

    /// <summary>
    /// A dictionary without the descriptor key leaves all fields unchanged.
    /// </summary>
    private void ReadDescriptorFrom(NamedChildren dictionary)
    {
        IndexPairKey descriptorKey;
        if (dictionary.TryGetChild<IndexPairKey>(StringTable.DecodeString(2109503005), out descriptorKey))
        {
            ReadDescriptor(descriptorKey);
        }
    }

    /// <summary>
    /// Copies only the children that exist, so each missing one keeps its earlier field value. A
    /// reference that does not resolve to NamedChildren throws AiParseException.
    /// </summary>
    private void ReadDescriptor(IndexPairKey key)
    {
        NamedChildren descriptor = registry.Resolve(key.ToKey()).GetParsedObject() as NamedChildren;
        if (descriptor == null)
        {
            throw new AiParseException(StringTable.DecodeString(2109503030));
        }

        TextDecoderBase postScriptValue;
        if (descriptor.TryGetChild<TextDecoderBase>(StringTable.DecodeString(2109503053), out postScriptValue))
        {
            SetPostScriptName(postScriptValue.GetEncodingName());
        }

        TextDecoderBase fallbackValue;
        if (descriptor.TryGetChild<TextDecoderBase>(StringTable.DecodeString(2109503100), out fallbackValue))
        {
            SetFallbackName(fallbackValue.GetEncodingName());
        }

        ColorSpaceType2 weightValue;
        if (descriptor.TryGetChild<ColorSpaceType2>(StringTable.DecodeString(2109503085), out weightValue))
        {
            SetWeight(weightValue.GetValue());
        }

        ColorSpaceType2 slopeValue;
        if (descriptor.TryGetChild<ColorSpaceType2>(StringTable.DecodeString(2109502878), out slopeValue))
        {
            SetSlope(slopeValue.GetValue());
        }

        ColorSpaceType2 widthValue;
        if (descriptor.TryGetChild<ColorSpaceType2>(StringTable.DecodeString(2109502856), out widthValue))
        {
            SetWidth(widthValue.GetValue());
        }

        ColorSpaceType2 sizeValue;
        if (descriptor.TryGetChild<ColorSpaceType2>(StringTable.DecodeString(2109502904), out sizeValue))
        {
            SetSize(sizeValue.GetValue());
        }

        // The three checks run in order and each overwrites glyphSource, so when several names are
        // present the last one checked wins.
        if (descriptor.ContainsName(StringTable.DecodeString(2109502890)))
        {
            SetGlyphSource(StringTable.DecodeString(2109502890));
        }

        if (descriptor.ContainsName(StringTable.DecodeString(2109502933)))
        {
            SetGlyphSource(StringTable.DecodeString(2109502933));
        }

        if (descriptor.ContainsName(StringTable.DecodeString(2109502917)))
        {
            SetGlyphSource(StringTable.DecodeString(2109502917));
        }

        // When the resolved entry is null, data keeps its earlier value.
        IndexPairKey glyphKey;
        if (descriptor.TryGetChild<IndexPairKey>(GetGlyphSource(), out glyphKey))
        {
            PendingEntry entry = registry.Resolve(glyphKey.ToKey());
            if (entry != null)
            {
                GlyphTable table = entry.GetParsedObject() as GlyphTable;
                SetData(table.GetData());
            }
        }
    }

    /// <summary>
    /// Numbers the array items from the version value; e.g. version 32 and items [0, 500, 7] give
    /// {33: 500, 34: 7}.
    /// </summary>
    private Dictionary<int, int> ReadColorMap(NamedChildren dictionary)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();
        ArrayObject values;
        if (dictionary.TryGetChild<ArrayObject>(StringTable.DecodeString(2109502965), out values))
        {
            int code = GetVersion();
            foreach (TextBase item in values.GetItems())
            {
                ColorSpaceType2 value = item as ColorSpaceType2;
                // Zero values and items of another type are skipped, but code still advances, so
                // later items keep their positional codes and keys never repeat.
                if (value != null && value.GetValue() != 0)
                {
                    map.Add(code, value.GetValue());
                }

                code++;
            }
        }

        return map;
    }

    /// <summary>
    /// Builds the font from the read values.
    /// </summary>
    internal void BuildFont()
    {
        // Each call rebuilds the font from the current field values and gives it a fresh, empty
        // CharMap.
        SetFont(CreateFont());
        GetFont().SetTypeface(new CharMap(false));

        // For this format the bytes are treated as CFF and converted to TrueType.
        if (GetFormat() == StringTable.DecodeString(2109502950))
        {
            ImageSource imageSource = new ImageSource(CellKind.CFF, new FontDataSource(StringTable.DecodeString(2109502738), (ByteSourceBase)new ByteArraySource(GetData())));
            CffFont cffFont = LayerBase.Create(imageSource) as CffFont;
            LayerBase converted = cffFont.AddElement(CellKind.TTF);
            using (MemoryStream stream = new MemoryStream())
            {
                // The bytes left in the memory stream after Load are parsed as TrueType. The
                // result replaces the font from CreateFont and gets its own empty CharMap.
                converted.Load(stream, FontSaveFlags.None);
                byte[] fontBytes = stream.ToArray();
                TrueTypeFontProcessor processor = new TrueTypeFontProcessor();
                FontInfo convertedFont = processor.ReadFontFromBytes(fontBytes, string.Empty);
                SetFont(convertedFont);
                GetFont().SetTypeface(new CharMap(false));
                convertedFont.SetScaled(true);
            }
        }

        // This format returns before glyph records are added, so its color map is never applied.
        if (GetFormat() == StringTable.DecodeString(2109503183))
        {
            GetFont().SetName(StringTable.DecodeString(2109503183));
            return;
        }

        foreach (KeyValuePair<int, int> pair in GetColorMap())
        {
            // Convert.ToChar throws OverflowException for keys outside 0 to 65535. Each record
            // carries the key as both character and code, the mapped value, and 100.
            char character = Convert.ToChar(pair.Key);
            GlyphRecord record = new GlyphRecord(character, pair.Key, pair.Value, 100);
            GetFont().GetTypeface().Add(record);
        }
    }

    /// <summary>
    /// Builds the base font in one of two ways: parsed TrueType for one format, or a FontInfo
    /// filled from descriptor values for every other format.
    /// </summary>
    private FontInfo CreateFont()
    {
        FontInfo result;

        if (GetFormat() == StringTable.DecodeString(2109499246))
        {
            TrueTypeFontProcessor processor = new TrueTypeFontProcessor();
            try
            {
                result = processor.ReadFontFromBytes(GetData(), string.Empty);
            }
            catch
            {
                // Any exception while parsing gives an empty font named after fallbackName with
                // 1000 units per em. That font is still marked scaled below.
                result = new FontInfo();
                result.SetName(GetFallbackName());
                result.SetUnitsPerEm(1000);
            }

            result.SetScaled(true);
            return result;
        }

        // The stored weight, slope, width and size are passed unchanged into ascent, descent,
        // threshold and margin.
        StreamBackedSource fontSource = new StreamBackedSource(GetData());
        result = new FontInfo();
        result.SetSource((ChangeHandler)fontSource);
        result.SetAscent(GetWeight());
        result.SetDescent(GetSlope());
        result.SetThreshold(GetWidth());
        result.SetMargin(GetSize());
        result.SetUnitsPerEm(1000);

        // A fallback name is preferred. Without one, the family name is normalized first.
        if (GetFallbackName() == null)
        {
            result.SetName(NormalizeFontName(GetFamilyName()));
        }
        else
        {
            result.SetName(GetFallbackName());
        }

        // InstalledFontCollection lists the fonts installed on the machine. The name matches if it
        // equals any family name, ignoring case.
        bool installed = false;
        using (InstalledFontCollection fonts = new InstalledFontCollection())
        {
            foreach (FontFamily family in fonts.Families)
            {
                if (family.Name.Equals(result.GetName(), StringComparison.OrdinalIgnoreCase))
                {
                    installed = true;
                    break;
                }
            }
        }

        if (!installed)
        {
            // A name with no installed family is replaced by a fixed default name.
            result.SetName(StringTable.DecodeString(2109502744));
        }

        return result;
    }

    /// <summary>
    /// Null or empty gives an empty string. For example, "ABCDEF+Name-Bold" loses its prefix to
    /// "Name-Bold", and the part before the dash, "Name", is then passed through the regex
    /// replacement.
    /// </summary>
    private string NormalizeFontName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }

        int plusIndex = name.IndexOf('+');
        // Strips the text before the plus only when the first '+' is the seventh character.
        if (plusIndex != -1 && plusIndex == 6)
        {
            name = name.Substring(plusIndex + 1);
        }

        int dashIndex = name.IndexOf('-');
        // A dash at index 0 is ignored and the whole name is returned.
        if (dashIndex > 0)
        {
            string prefix = name.Substring(0, dashIndex);
            return Regex.Replace(prefix, StringTable.DecodeString(2109502734), StringTable.DecodeString(2109502755));
        }

        return name;
    }
}
