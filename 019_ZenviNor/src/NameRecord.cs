/// <summary>
/// Holds one named entry made of an id, a size, three strings and three numeric fields, and writes
/// it big-endian with the strings as Pascal strings. ComputeLength returns the byte count that
/// WriteTo produces, and CadRecord.GetCrc adds that count into its own total.
/// </summary>
[StringValue]
internal sealed class NameRecord {
    private short id;
    private int size;
    private string fontName;
    private string familyName;
    private string styleName;
    private short charset;
    private int codePage;
    private int flagBits;

    public short GetId() {
        return id;
    }

    public void SetId(short a) {
        id = a;
    }

    public int GetSize() {
        return size;
    }

    public void SetSize(int a) {
        size = a;
    }

    public string GetFontName() {
        return fontName;
    }

    public void SetFontName(string a) {
        fontName = a;
    }

    public string GetFamilyName() {
        return familyName;
    }

    public void SetFamilyName(string a) {
        familyName = a;
    }

    public string GetStyleName() {
        return styleName;
    }

    public void SetStyleName(string a) {
        styleName = a;
    }

    public short GetCharset() {
        return charset;
    }

    public void SetCharset(short a) {
        charset = a;
    }

    public int GetCodePage() {
        return codePage;
    }

    public void SetCodePage(int a) {
        codePage = a;
    }

    public int GetFlagBits() {
        return flagBits;
    }

    public void SetFlagBits(int a) {
        flagBits = a;
    }

    public int ComputeLength() {
        // 6 is the 16-bit id plus the 32-bit size; the final 10 covers charset (2), code page (4)
        // and flag bits (4).
        int a = 6;
        // The strings are added in a different order from the one WriteTo uses, which does not
        // change the sum.
        a += PsdStreamHelper.GetPascalStringSize(familyName);
        a += PsdStreamHelper.GetPascalStringSize(fontName);
        a += PsdStreamHelper.GetPascalStringSize(styleName) + 10;
        return a;
    }

    public void WriteTo(ZenviNor.StreamContainer a) {
        // Checked before anything is written, so a null stream leaves no partial output.
        if (a == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783841));
        }

        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetId()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetSize()));
        // The strings are written in the order font, family, style, between the fixed-width id and
        // size fields and the charset, code page and flag fields.
        PsdStreamHelper.WritePascalString(a, GetFontName());
        PsdStreamHelper.WritePascalString(a, GetFamilyName());
        PsdStreamHelper.WritePascalString(a, GetStyleName());
        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetCharset()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetCodePage()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetFlagBits()));
    }
}
