using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Used as a fill definition in Fill-dictionary
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrFill : CdrDictionaryItem
{
    /// <summary>
    /// fill type
    /// </summary>
    private CdrFillType fillType;

    /// <summary>
    /// first color
    /// </summary>
    private CdrColor colour1;

    /// <summary>
    /// second color
    /// </summary>
    private CdrColor colour2;

    /// <summary>
    /// Gradient parameters
    /// </summary>
    private CdrGradient gradient;

    /// <summary>
    /// image fill parameters
    /// </summary>
    private CdrImageFill imageFill;

    /// <summary>
    /// Gets or sets fill type
    /// </summary>
    [JsonProperty]
    public CdrFillType FillType
    {
        // Nothing here keeps FillType consistent with Gradient or ImageFill. Any mix of values can
        // be set or deserialized.
        get { return this.fillType; }
        set { this.fillType = value; }
    }

    /// <summary>
    /// Gets or sets fill first color
    /// </summary>
    [JsonProperty]
    public CdrColor Color1
    {
        get { return this.colour1; }
        set { this.colour1 = value; }
    }

    /// <summary>
    /// Gets or sets fill second color
    /// </summary>
    [JsonProperty]
    public CdrColor Color2
    {
        get { return this.colour2; }
        set { this.colour2 = value; }
    }

    /// <summary>
    /// Gets or sets gradient
    /// </summary>
    [JsonProperty]
    public CdrGradient Gradient
    {
        get { return this.gradient; }
        set { this.gradient = value; }
    }

    /// <summary>
    /// Gets or sets image fill
    /// </summary>
    [JsonProperty]
    public CdrImageFill ImageFill
    {
        get { return this.imageFill; }
        set { this.imageFill = value; }
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Only these two references are dropped. FillType, Color1 and Color2 keep their values
        // after release.
        this.Gradient = null;
        this.ImageFill = null;
    }
}
