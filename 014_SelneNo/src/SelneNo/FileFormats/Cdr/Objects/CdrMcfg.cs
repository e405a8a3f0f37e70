using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Defined a CorelMCFG-section object
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrMcfg : CdrObject
{
    /// <summary>
    /// Width and Height are kept as raw doubles. Unlike CdrListObjects, this class does no unit
    /// conversion and passes no size to a page.
    /// </summary>
    private double width;
    private double height;

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>
    /// The width.
    /// </value>
    [JsonProperty]
    public double Width
    {
        get { return width; }
        set { width = value; }
    }
    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    /// <value>
    /// The height.
    /// </value>
    [JsonProperty]
    public double Height
    {
        get { return height; }
        set { height = value; }
    }
}
