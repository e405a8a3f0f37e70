using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Used as a internal instance in Fonts-dictionary object
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrFont : CdrDictionaryItem
{
    /// <summary>
    /// font name
    /// </summary>
    private string fontName;

    /// <summary>
    /// font encoding
    /// </summary>
    private short encoding;

    /// <summary>
    /// Gets or sets Font name
    /// </summary>
    [JsonProperty]
    public string FontName
    {
        // No check is made, so FontName is serialized exactly as it was set.
        get { return this.fontName; }
        set { this.fontName = value; }
    }

    /// <summary>
    /// Gets or sets Font encoding
    /// </summary>
    [JsonProperty]
    public short Encoding
    {
        get { return this.encoding; }
        // Encoding is kept as a raw short, with no range check or interpretation here.
        set { this.encoding = value; }
    }
}
