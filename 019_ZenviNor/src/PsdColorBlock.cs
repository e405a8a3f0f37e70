/*
 * Holds one color and writes it as a descriptor block: the int 16, a length-prefixed Unicode name,
 * a class id, the int 1, then a color descriptor built from the color and the current color mode,
 * followed by padding. GetDataSize adds up the same parts in the same order, so it has to change
 * whenever WriteTo does. The mode comes from ezmg() when that is not null and falls back to RGB.
 */
using ColorModes = ZenviNor.FileFormats.Psd.ColorModes;
[StringValue]
sealed class PsdColorBlock : ElementBase5 {
    CadName classId;
    string descriptorName;
    ZenviNor.Color color;
    public PsdColorBlock() {
        descriptorName = ResourceStrings2.GetString(-923292694);
        classId = new CadName(ResourceStrings2.GetString(-923330112));
    }
    internal PsdColorBlock(ZenviNor.Color color) : this() {
        SetColor(color);
    }
    public ZenviNor.Color GetColor() {
        return color;
    }
    public void SetColor(ZenviNor.Color value) {
        color = value;
    }
    public override int GetBlockKey() {
        return 943868237;
    }
    public override int GetBlockId() {
        return 1399800687;
    }
    public override int GetDataSize() {
        // This is 4 bytes for the leading int, plus a 4-byte length and two bytes per UTF-16
        // character; a 5-character name gives 4 + 4 + 10 = 18.
        int size = 4 + (4 + (descriptorName.Length * 2));
        // The extra 4 bytes cover the int 1 that WriteTo writes after the class id.
        size = size + (classId.GetSize() + 4);
        return size + PsdDescriptorMapper.CreateColorDescriptor(GetColor(), GetColorMode()).GetDataSize();
    }
    public override int GetBlockKind() {
        return 6;
    }
    internal ColorModes GetColorMode() {
        if (ezmg() == null) {
            return ColorModes.Rgb;
        }

        return ezmg().fhbj();
    }
    public override void WriteTo(ZenviNor.StreamContainer stream, int version) {
        ezmm(stream);
        // The position is read after ezmm has written, so PadStream gets the offset where this
        // block's own data begins.
        long start = stream.Position;
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, descriptorName);
        classId.WriteTo(stream);
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1));
        PsdDescriptorMapper.CreateColorDescriptor(GetColor(), GetColorMode()).bnls(stream);
        StreamPaddingHelper.PadStream(stream, start);
    }
    internal void Initialize(string name, CadName id) {
        descriptorName = name;
        classId = id;
    }
}
