/*
 * Describes a font specification by a language context, a resolved font family, a maximum size, an
 * optional default size and optional extra bytes. Instances come from the constructors, from a
 * font source or record, or from a name that is looked up first as a family and then as a font.
 * The family handed to the main constructor goes through BuildFontSpec, which resolves it and
 * rejects invalid results. Equality and the hash code use only the language, family and maximum
 * size, so keys that differ only in default size or extra data compare equal.
 */
using System;

internal class FontSpecKey
{
    public FontSpecKey(FontSpecKey other)
    {
        // Copies the field references, so the copy and the original share the same extra data
        // array returned by GetExtraData.
        language = other.GetLanguage();
        fontFamily = other.GetFontFamily();
        maxSize = other.GetMaxSize();
        defaultSize = other.GetDefaultSize();
        extraData = other.GetExtraData();
        cachedSize = other.cachedSize;
    }
    public FontSpecKey(ContentWrapper data) : this(data.GetSource(), data.Camera(), data.Brush(), data.SecondaryBrush(), data.Data())
    {
    }
    /// <summary>
    /// Uses BigNumber2.eufq as the default size and passes no extra data.
    /// </summary>
    public FontSpecKey(CurveContext languageContext, TreeNode4 family, BigNumber2 maximum) : this(languageContext, family, maximum, BigNumber2.eufq, null)
    {
    }
    public FontSpecKey(CurveContext languageContext, TreeNode4 family, BigNumber2 maximum, BigNumber2 defaultValue) : this(languageContext, family, maximum, defaultValue, null)
    {
    }
    public FontSpecKey(CurveContext languageContext, TreeNode4 family, BigNumber2 maximum, BigNumber2 defaultValue, byte[] data)
    {
        // Only the language, family and maximum are required; the default size and data may be
        // null.
        if (languageContext == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149191));
        }
        if (family == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149180));
        }
        if (maximum == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149161));
        }
        language = languageContext;
        fontFamily = BuildFontSpec(languageContext, family);
        maxSize = maximum;
        defaultSize = defaultValue;
        extraData = ByteUtil.bxfv(data);
    }
    public static FontSpecKey FromFontSource(FontSource3 data)
    {
        // A source for which cxmh is true is rejected. Otherwise an attached ItemKey2 from cxmi
        // takes precedence over the plain record from cxmj.
        if (data.cxmh())
        {
            throw new NotImplementedException(StringTable.cgza(1246149158));
        }
        else
        {
            ItemKey2 oleEntry = data.cxmi();
            if (oleEntry != null)
            {
                return CurveFactory.bufs(oleEntry);
            }
            else
            {
                return FromFontRecord(ContentWrapper.Wrap((object)data.cxmj()));
            }
        }
    }
    public static FontSpecKey FromFontRecord(ContentWrapper data)
    {
        return new FontSpecKey(data);
    }
    public static FontSpecKey FromFontName(string progId)
    {
        if (progId == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149131));
        }
        // The name is tried as a family first. Only when that lookup returns null is it tried as a
        // font, and failing both raises ArgumentException.
        ItemKey2 oleEntry = FontLookup.FindFontFamily(progId);
        if (oleEntry != null)
        {
            return CurveFactory.bufs(oleEntry);
        }
        var source = FontLookup.FindFont(progId) ?? throw new ArgumentException(StringTable.cgza(1246149120), StringTable.cgza(1246149077));
        return FromFontSource(source);
    }
    public CurveContext GetLanguage()
    {
        return language;
    }
    public TreeNode4 GetFontFamily()
    {
        return fontFamily;
    }
    public BigNumber2 GetMaxSize()
    {
        return maxSize;
    }
    public BigNumber2 GetDefaultSize()
    {
        return defaultSize;
    }
    public byte[] GetExtraDataCopy()
    {
        return ByteUtil.bxfv(extraData);
    }
    internal byte[] GetExtraData()
    {
        return extraData;
    }
    public override bool Equals(object d)
    {
        FontSpecKey equatableObject = d as FontSpecKey;
        return equatableObject != null && IsEqualTo(equatableObject);
    }
    protected virtual bool IsEqualTo(FontSpecKey other)
    {
        // Kept in step with GetHashCode: both use exactly the language, family and maximum size.
        return language.abhj(other.language) && fontFamily.awvr(other.fontFamily) && maxSize.Equals(other.maxSize);
    }
    public override int GetHashCode()
    {
        // Combines the three hashes with xor and multiplication by 257, starting from 1028.
        return ((1028 ^ language.GetHashCode()) * 257 ^ fontFamily.GetHashCode()) * 257 ^ maxSize.GetHashCode();
    }
    public virtual FontSource3 ToPublicKey()
    {
        return new FontSource3(ToStorageForm());
    }
    public virtual ContentWrapper ToStorageForm()
    {
        // Wraps the family in a ProtectedBlob with the flag false before packing it together with
        // the other stored values.
        ProtectedBlob blob = new ProtectedBlob(GetFontFamily(), false);
        return new ContentWrapper(this.GetLanguage(), blob, GetMaxSize(), GetDefaultSize(), GetExtraData());
    }

    public BigNumber2 ValidateSize(BigNumber2 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149058), StringTable.cgza(1246149055));
        }
        // Accepts values from eufq inclusive up to the maximum exclusive, and returns the same
        // instance. For example, with a maximum of 10, a value of 10 is rejected.
        if (value.CompareTo(BigNumber2.eufq) < 0 || value.CompareTo(GetMaxSize()) >= 0)
        {
            throw new ArgumentException(StringTable.cgza(1246149019), StringTable.cgza(1246148980));
        }
        return value;
    }
    public TreeNode4 ResolveFontSpec(TreeNode4 family)
    {
        return BuildFontSpec(this.GetLanguage(), family);
    }
    private readonly CurveContext language;
    private readonly TreeNode4 fontFamily;
    private readonly BigNumber2 maxSize;
    private readonly BigNumber2 defaultSize;
    private readonly byte[] extraData;
    private BigNumber2 cachedSize;
    internal static TreeNode4 BuildFontSpec(CurveContext languageContext, TreeNode4 family)
    {
        if (family == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246148961), StringTable.cgza(1246148958));
        }
        // The family is first resolved against the language. The result must give false from bknk
        // and true from bknl, or an ArgumentException is thrown.
        family = FontResolver.bqcj(languageContext, family).bknj();
        if (family.bknk())
        {
            throw new ArgumentException(StringTable.cgza(1246148923), StringTable.cgza(1246148899));
        }
        if (!family.bknl())
        {
            throw new ArgumentException(StringTable.cgza(1246148888), StringTable.cgza(1246148871));
        }
        return family;
    }
}
