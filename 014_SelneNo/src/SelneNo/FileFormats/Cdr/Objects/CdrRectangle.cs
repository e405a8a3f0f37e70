/*
 * Graphic object for a rectangle, holding four corner radii, an integer corner type and separate X
 * and Y scale factors. All are serialized through plain get/set properties that do no validation.
 */
using SelneNo.FileFormats.Cdr.Objects.ChildChunks.Types;
using Newtonsoft.Json;
namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrRectangle : CdrGraphicObject
{
    /// <summary>
    /// The fields are declared from _r3 down to _r0, but each maps to the property with the same
    /// digit (Radius3 to _r3 and so on), so declaration order does not change the mapping.
    /// </summary>
    private double _r3;
    private double _r2;
    private double _r1;
    private double _r0;
    private int _cornerType;
    /// <summary>
    /// The scale factors are stored apart from the radii; nothing here applies them.
    /// </summary>
    private double _scaleX;
    private double _scaleY;


    [JsonProperty]
    public double Radius3
    {
        get => this._r3;
        set => this._r3 = value;
    }
    [JsonProperty]
    public double Radius2
    {
        get => this._r2;
        set => this._r2 = value;
    }
    [JsonProperty]
    public double Radius1
    {
        get => this._r1;
        set => this._r1 = value;
    }
    [JsonProperty]
    public double Radius0
    {
        get => this._r0;
        set => this._r0 = value;
    }
    [JsonProperty]
    public int CornerType
    {
        get => this._cornerType;
        set => this._cornerType = value;
    }
    [JsonProperty]
    public double ScaleX
    {
        get => this._scaleX;
        set => this._scaleX = value;
    }
    [JsonProperty]
    public double ScaleY
    {
        get => this._scaleY;
        set => this._scaleY = value;
    }
}
