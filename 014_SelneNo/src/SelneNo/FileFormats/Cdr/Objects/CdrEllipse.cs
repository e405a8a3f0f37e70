using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// CorelDRAW Ellipse representation structure.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrEllipse : CdrGraphicObject
{
    /// <summary>
    /// Under OptIn only members marked JsonProperty are serialized, so these fields travel through
    /// their properties and the JSON keys follow the property names.
    /// </summary>
    private double angle1;
    private double angle2;
    private bool isPie;

    /// <summary>
    /// Gets or sets the angle1.
    /// </summary>
    /// <value>
    /// The angle1.
    /// </value>
    [JsonProperty]
    public double Angle1
    {
        get { return this.angle1; }
        set { this.angle1 = value; }
    }

    /// <summary>
    /// Gets or sets the angle2.
    /// </summary>
    /// <value>
    /// The angle2.
    /// </value>
    [JsonProperty]
    public double Angle2
    {
        get { return this.angle2; }
        set { this.angle2 = value; }
    }

    /// <summary>
    /// Gets or sets the pie.
    /// </summary>
    /// <value>
    /// The pie.
    /// </value>
    [JsonProperty]
    public bool Pie
    {
        // The JSON key is Pie, the property name, not the field name isPie.
        get { return this.isPie; }
        set { this.isPie = value; }
    }
}
