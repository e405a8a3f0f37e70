/// <summary>
/// Reads extended data values from the inherited bit buffer and advances the bit offset by eight
/// for each byte consumed. Strings carry a length prefix and, unless the encoding label matches one
/// resource value, a code page byte. Handle text is a 16-bit layer index translated through the
/// layer offsets, which must be set before it is read.
/// </summary>
internal sealed class TypedValueReader2 : CadXdataReader
{
    private SegmentOffsets layers;

    public SegmentOffsets GetLayers()
    {
        return this.layers;
    }

    public void SetLayers(SegmentOffsets value)
    {
        this.layers = value;
    }

    protected override string ReadName()
    {
        short num = this.ReadShortValue();
        var result = this.ReadString(num);
        // A null or empty name falls back to a resource string.
        if (result == null || result == string.Empty)
            return ResourceStrings2.GetString(-923332221);
        return result;
    }

    protected override string ReadString()
    {
        byte length = this.ReadByte();
        return this.ReadString((short) length);
    }

    protected string ReadString(short num)
    {
        var codePage = ZenviNor.CodePages.Default;
        // The code page byte is read only when the encoding label differs from the resource value;
        // otherwise the default code page applies.
        if (TextEncodingProvider.GetLabel() != ResourceStrings2.GetString(-923302077))
            codePage = CodePageMapper2.ToCodePage(this.ReadByte());
        byte[] bytes = ByteConverter.ReadBytesFromBits(this.buffer, this.GetOffset(), num);
        this.offset = this.offset + num * 8;
        var str = ByteConverter.DecodeString(bytes, TextEncodingProvider.GetStyle(), codePage);
        return str;
    }

    protected override short ReadLeadingShort()
    {
        return this.ReadShortValue();
    }

    protected override short ReadTrailingShort()
    {
        // Consumes nothing and always yields 0.
        return ((short) 0);
    }

    protected override string ReadHandleText()
    {
        int count = 2;
        byte[] numArray = ByteConverter.ReadBytesFromBits(this.buffer, this.GetOffset(), count);
        this.offset = this.offset + count * 8;
        int index = 0;
        short refIndex = ByteConverter.ReadInt16At(numArray, index);
        // The raw short indexes the layer table offsets, and the result is formatted with a
        // resource format string.
        var str = this.GetLayers().GetRemainingLength(refIndex, SymbolTableKind.LAYER_TABLE).ToString(ResourceStrings2.GetString(-923316904));
        return str;
    }

    protected override HandleEntry ReadHandleValue()
    {
        return null;
    }
}
