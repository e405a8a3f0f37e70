/// <summary>
/// Holds one text value as a PSD-format object. It is written as a fixed 32-bit big-endian key
/// followed by the text in the PsdStrings Unicode string form.
/// </summary>
[Configuration(FormatKind.Psd)]
[Label]
internal sealed class StringRecordObject : WmfObjectBase
{
    [Serialized]
    private string text;

    [DefaultConstructor]
    private protected StringRecordObject() : base()
    { }

    public StringRecordObject(PrefixedValue value) : base(value)
    {
        
    }

    public StringRecordObject(PrefixedValue value, string text) : base(value)
    {
        this.text = text;
    }

    /// <summary>
    /// Returns the same constant that the payload writes as its leading key.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        return 1413830740;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Adds GetSize() to the encoded size of the current text, so the result changes whenever
    /// SetText changes the text.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinPayloadSize()
    {
        return GetSize() + PsdStrings.GetUnicodeStringSize(GetText());
    }

    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        // The key must come before the text, because that order makes up the record layout.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1413830740));
        PsdStrings.WriteUnicodeString(stream, GetText());
    }
}
