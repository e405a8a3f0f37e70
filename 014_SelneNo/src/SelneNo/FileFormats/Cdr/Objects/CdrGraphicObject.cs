using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Definition of a GraphicObject Object
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract class CdrGraphicObject : CdrObject
{
    /// <summary>
    /// Width and Height are stored apart from BoundsInPixels. Nothing in this class keeps them in
    /// step, so a change to one must be mirrored by the caller.
    /// </summary>
    private double width;
    private double height;
    private RectangleF boundsInPixels;
    private short clipId;

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>
    /// The width.
    /// </value>
    [JsonProperty]
    public double Width
    {
        get { return this.width; }
        set { this.width = value; }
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
        get { return this.height; }
        set { this.height = value; }
    }

    /// <summary>
    /// Gets or sets the bounds in pixels.
    /// </summary>
    /// <value>
    /// The bounds in pixels.
    /// </value>
    [JsonProperty]
    public RectangleF BoundsInPixels
    {
        get { return this.boundsInPixels; }
        set { this.boundsInPixels = value; }
    }

    /// <summary>
    /// Gets or sets the clip id.
    /// </summary>
    /// <value>
    /// The clip id.
    /// </value>
    [JsonProperty]
    public short ClipId
    {
        // ClipId is not checked against any clip here, and it is limited to the short range.
        get { return this.clipId; }
        set { this.clipId = value; }
    }
}
