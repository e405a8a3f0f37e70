using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Definition of an FillTransform Object
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrFillTransform : CdrObjectContainer
{
    /// <summary>
    /// Transformation.
    /// </summary>
    private Matrix transform;

    /// <summary>
    /// Gets or sets the transform.
    /// </summary>
    /// <value>
    /// The transform.
    /// </value>
    [JsonProperty]
    public Matrix Transform
    {
        // The setter stores the value as given, with no validation.
        get { return this.transform; }
        set { this.transform = value; }
    }
}
