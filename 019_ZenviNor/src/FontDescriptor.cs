/*
 * Holds font metrics, classification bytes, enum settings and a face name, and builds font objects
 * by copying every field except the font data into a DeviceRecord that it hands to FontFactory.
 * CreateTypeface may first replace the face name with the platform default family when the name is
 * in a static list, unless the charset is symbol. CreateTypefaceDefault and CreateFontBundle pass
 * the stored name. The static constructor builds the list once, before any member runs.
 */
using System;

#pragma warning disable 169, 649
internal sealed class FontDescriptor : ShallowCloneable
{
    private short ascent;

    private short descent;

    private short lineGap;

    private short xHeight;

    private short capHeight;

    private byte weightClass;

    private byte styleFlags;

    private byte familyClass;

    private FontCharset charset;

    private FontPrecision glyphTable;

    private ClipPrecision nameTable;

    private RenderQuality postTable;

    private byte isFixedPitch;

    /// <summary>
    /// Only the accessors read or write this; BuildDeviceRecord does not copy it, so it never
    /// reaches the created fonts.
    /// </summary>
    private byte[] fontData;

    private string faceName;

    /// <summary>
    /// Face names that SubstituteFaceName replaces; the static constructor fills this once.
    /// </summary>
    private static string[] substitutedFaces;

    public short GetAscent() => ascent;

    public void SetAscent(short value) => ascent = value;

    public short GetDescent() => descent;

    public void SetDescent(short value) => descent = value;

    public short GetLineGap() => lineGap;

    public void SetLineGap(short value) => lineGap = value;

    public short GetXHeight() => xHeight;

    public void SetXHeight(short value) => xHeight = value;

    public short GetCapHeight() => capHeight;

    public void SetCapHeight(short value) => capHeight = value;

    public byte GetWeightClass() => weightClass;

    public void SetWeightClass(byte value) => weightClass = value;

    public byte GetStyleFlags() => styleFlags;

    public void SetStyleFlags(byte value) => styleFlags = value;

    public byte GetFamilyClass() => familyClass;

    public void SetFamilyClass(byte value) => familyClass = value;

    public FontCharset GetCharset() => charset;

    public void SetCharset(FontCharset value) => charset = value;

    public FontPrecision GetGlyphTable() => glyphTable;

    public void SetGlyphTable(FontPrecision value) => glyphTable = value;

    public ClipPrecision GetNameTable() => nameTable;

    public void SetNameTable(ClipPrecision value) => nameTable = value;

    public RenderQuality GetPostTable() => postTable;

    public void SetPostTable(RenderQuality value) => postTable = value;

    public byte GetIsFixedPitch() => isFixedPitch;

    public void SetIsFixedPitch(byte value) => isFixedPitch = value;

    public string GetFaceName() => faceName;

    public void SetFaceName(string value) => faceName = value;

    public byte[] GetFontData() => fontData;

    public void SetFontData(byte[] value) => fontData = value;

    /// <summary>
    /// Scans the list in order and returns the platform default family name on the first
    /// case-insensitive, culture-invariant match; otherwise it returns the name unchanged. A null
    /// name matches no entry and comes back as null.
    /// </summary>
    private static string SubstituteFaceName(string name)
    {
        foreach (string face in substitutedFaces)
        {
            if (face.Equals(name, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return FontFace.CreatePlatformDefault().GetFamilyName();
            }

            continue;
        }

        return name;
    }

    internal TextFont CreateTypeface(bool substitute)
    {
        string name = GetFaceName();
        // A symbol-charset font keeps its exact face name; any other charset goes through
        // substitution, so a listed name yields the default family.
        if (GetCharset() != FontCharset.SYMBOL_CHARSET)
        {
            name = SubstituteFaceName(name);
        }

        return CreateTypefaceCore(name);
    }

    /// <summary>
    /// Builds the same record as CreateTypeface but with the stored face name, so there is no
    /// charset check and no substitution.
    /// </summary>
    internal TextFont CreateTypefaceDefault()
    {
        return CreateTypefaceCore(GetFaceName());
    }

    internal GlyphFont CreateFontBundle()
    {
        string name = GetFaceName();
        // Uses the stored name without substitution, and calls FontFactory.ResolveFace rather than
        // CreateFromStyle.
        return FontFactory.ResolveFace(BuildDeviceRecord(name, this));
    }

    private TextFont CreateTypefaceCore(string name)
    {
        return FontFactory.CreateFromStyle(BuildDeviceRecord(name, this));
    }

    /// <summary>
    /// Copies each descriptor value into the record in field order, with the four enum values cast
    /// to byte; label is the caller's name, which may differ from the descriptor's own face name.
    /// </summary>
    private static DeviceRecord BuildDeviceRecord(string label, FontDescriptor descriptor)
    {
        DeviceRecord record = new DeviceRecord();
        record.recordId = descriptor.GetAscent();
        record.version = descriptor.GetDescent();
        record.flags = descriptor.GetLineGap();
        record.sizeHint = descriptor.GetXHeight();
        record.eysy = descriptor.GetCapHeight();
        record.kind = descriptor.GetWeightClass();
        record.level = descriptor.GetStyleFlags();
        record.mode = descriptor.GetFamilyClass();
        record.channel = (byte)descriptor.GetCharset();
        record.priority = (byte)descriptor.GetGlyphTable();
        record.eyte = (byte)descriptor.GetNameTable();
        record.group = (byte)descriptor.GetPostTable();
        record.extra = descriptor.GetIsFixedPitch();
        record.label = label;

        return record;
    }
    static FontDescriptor()
    {
        // Runs once before the type is first used, so SubstituteFaceName always sees all seven
        // resource strings.
        substitutedFaces = new string[]{ResourceStrings2.GetString(-923521212), ResourceStrings2.GetString(-923521165), ResourceStrings2.GetString(-922805499), ResourceStrings2.GetString(-922805485), ResourceStrings2.GetString(-923445162), ResourceStrings2.GetString(-922805023), ResourceStrings2.GetString(-922805005)};
    }
}
