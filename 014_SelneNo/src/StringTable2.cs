/// <summary>
/// Supplies document metadata strings by decoding fixed numbers through StringDecoder on every
/// call. Several getters share a number and so return equal strings. The name and label lookups
/// return an enum's numeric value as text. The three byte getters load resources through
/// ResourceLoader2, naming each resource with a decoded string.
/// </summary>
[Tag]
internal sealed class StringTable2 : IDocumentMetadata
{
    /// <summary>
    /// This number is shared with GetSize, GetIdentifyData and GetExtension, so all four getters
    /// return the same string.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public string GetTitle() => StringDecoder.DecodeString(312694656);

    [System.Runtime.CompilerServices.SpecialName] public string GetAuthor() => StringDecoder.DecodeString(312507904);

    [System.Runtime.CompilerServices.SpecialName] public string GetSubject() => StringDecoder.DecodeString(312890868);

    [System.Runtime.CompilerServices.SpecialName] public string GetKeywords() => StringDecoder.DecodeString(312890759);

    /// <summary>
    /// Uses the same number as GetColorSpace and GetDirectory.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public string GetReport() => StringDecoder.DecodeString(312690894);

    [System.Runtime.CompilerServices.SpecialName] public string GetCreator() => StringDecoder.DecodeString(312477370);

    [System.Runtime.CompilerServices.SpecialName] public string GetRuleData() => StringDecoder.DecodeString(312890779);

    /// <summary>
    /// Uses the same number as GetVersion and GetFileName.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public string GetCreationDate() => StringDecoder.DecodeString(312960638);

    [System.Runtime.CompilerServices.SpecialName] public string GetPacket() => StringDecoder.DecodeString(312890769);

    [System.Runtime.CompilerServices.SpecialName] public string GetFormat() => StringDecoder.DecodeString(312890789);

    [System.Runtime.CompilerServices.SpecialName] public string GetCompression() => StringDecoder.DecodeString(312890809);

    [System.Runtime.CompilerServices.SpecialName] public string GetVersion() => StringDecoder.DecodeString(312960638);

    /// <summary>
    /// Uses the same number as GetPath.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public string GetLayerName() => StringDecoder.DecodeString(312890702);

    [System.Runtime.CompilerServices.SpecialName] public string GetSize() => StringDecoder.DecodeString(312694656);

    [System.Runtime.CompilerServices.SpecialName] public string GetIdentifyData() => StringDecoder.DecodeString(312694656);

    [System.Runtime.CompilerServices.SpecialName] public string GetMimeType() => StringDecoder.DecodeString(312890690);

    [System.Runtime.CompilerServices.SpecialName] public string GetColorSpace() => StringDecoder.DecodeString(312690894);

    [System.Runtime.CompilerServices.SpecialName] public string GetPath() => StringDecoder.DecodeString(312890702);

    [System.Runtime.CompilerServices.SpecialName] public string GetFileName() => StringDecoder.DecodeString(312960638);

    [System.Runtime.CompilerServices.SpecialName] public string GetDirectory() => StringDecoder.DecodeString(312690894);

    [System.Runtime.CompilerServices.SpecialName] public string GetExtension() => StringDecoder.DecodeString(312694656);

    [System.Runtime.CompilerServices.SpecialName] public string GetLocale() => StringDecoder.DecodeString(312890710);

    [System.Runtime.CompilerServices.SpecialName] public string GetCaption() => StringDecoder.DecodeString(312890732);

    public string GetNameFor(ParagraphProperty a)
    {
        // Returns the enum's underlying number rather than its name. For example, a member with
        // value 3 gives "3".
        return ((int) a).ToString();
    }

    public string GetLabelFor(TextProperty a)
    {
        return ((int) a).ToString();
    }

    /// <summary>
    /// ResourceLoader2 is called again on every call, because this class keeps no cached copy.
    /// </summary>
    public byte[] GetHeaderBytes() => ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312890722));

    public byte[] GetPayloadBytes() => ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312890652));

    public byte[] GetChecksumBytes() => ResourceLoader2.ReadBytes(StringDecoder.DecodeString(312890674));
}
