/// <summary>
/// Holds one record of integer and text fields behind plain accessors and serialises it big-endian.
/// The layout is a 16-bit type, a 32-bit length, three Pascal strings, a 16-bit flag and two 32-bit
/// integers, and GetByteSize gives the matching length.
/// </summary>
[LabelAttribute]
internal sealed class ResourceEntry2
{
    short typeCode;
    int recordLength;
    string primaryText;
    string secondaryText;
    string tertiaryText;
    short flagCode;
    int offsetValue;
    int sizeValue;
    public ResourceEntry2() { }
    public short GetTypeCode()
    {
        return this.typeCode;
    }
    public void SetTypeCode(short value)
    {
        this.typeCode = value;
    }
    public int GetRecordLength()
    {
        return this.recordLength;
    }
    public void SetRecordLength(int value)
    {
        this.recordLength = value;
    }
    public string GetPrimaryText()
    {
        return this.primaryText;
    }
    public void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }
    public string GetSecondaryText()
    {
        return this.secondaryText;
    }
    public void SetSecondaryText(string value)
    {
        this.secondaryText = value;
    }
    public string GetTertiaryText()
    {
        return this.tertiaryText;
    }
    public void SetTertiaryText(string value)
    {
        this.tertiaryText = value;
    }
    public short GetFlagCode()
    {
        return this.flagCode;
    }
    public void SetFlagCode(short value)
    {
        this.flagCode = value;
    }
    public int GetOffsetValue()
    {
        return this.offsetValue;
    }
    public void SetOffsetValue(int value)
    {
        this.offsetValue = value;
    }
    public int GetSizeValue()
    {
        return this.sizeValue;
    }
    public void SetSizeValue(int value)
    {
        this.sizeValue = value;
    }
    public int GetByteSize()
    {
        // The 6 covers the 16-bit type and the 32-bit length, and the 10 covers the 16-bit flag
        // and two 32-bit values. Each string adds what PsdStrings.GetPascalStringSize reports; the
        // strings are summed in a different order from the one they are written in, which leaves
        // the total unchanged.
        return 6 + PsdStrings.GetPascalStringSize(this.secondaryText) + PsdStrings.GetPascalStringSize(this.primaryText) + PsdStrings.GetPascalStringSize(this.tertiaryText) + 10;
    }
    public void WriteTo(SelneNo.StreamContainer stream)
    {
        // A null stream throws before anything is written.
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729439));
        }
        // The write order, not the order of terms in GetByteSize, is the layout on the stream.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetTypeCode()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetRecordLength()));
        PsdStrings.WritePascalString(stream, this.GetPrimaryText());
        PsdStrings.WritePascalString(stream, this.GetSecondaryText());
        PsdStrings.WritePascalString(stream, this.GetTertiaryText());
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetFlagCode()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetOffsetValue()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetSizeValue()));
    }
}
