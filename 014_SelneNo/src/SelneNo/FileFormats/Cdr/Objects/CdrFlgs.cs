using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// bit mask
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrFlgs : CdrObject
{
    /// <summary>
    /// The value.
    /// </summary>
    private int value;

    /// <summary>
    /// Gets or sets value.
    /// </summary>
    [JsonProperty]
    public int Value
    {
        get { return value; }
        // Inside the setter value is the parameter, so this. is needed to reach the field.
        set { this.value = value; }
    }
}
