/*
 * Stores a rotation angle and a pivot point, serialized as three opted-in JSON fields, and builds
 * a GDI+ Matrix that rotates about that pivot.
 */
using Newtonsoft.Json;
using System.Drawing.Drawing2D;

///<summary>
/// Helper class for rotation in graphics paths and regions.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RotationTransform : TransformBase
{
    [JsonProperty]
    private float angle;

    [JsonProperty]
    private float middleX;

    [JsonProperty]
    private float middleY;


    /// <summary>
    /// The pivot keeps its default of (0, 0), so this form rotates about the origin.
    /// </summary>
    public RotationTransform(float angle)
    {
        SetAngle(angle);
    }

    public RotationTransform(float angle, float middleX, float middleY) : this(angle)
    {
        SetMiddleX(middleX);
        SetMiddleY(middleY);
    }

    public float GetAngle()
    {
        return angle;
    }

    public void SetAngle(float value)
    {
        angle = value;
    }

    public float GetMiddleX()
    {
        return middleX;
    }

    public void SetMiddleX(float value)
    {
        middleX = value;
    }

    public float GetMiddleY()
    {
        return middleY;
    }

    public void SetMiddleY(float value)
    {
        middleY = value;
    }

    /// <summary>
    /// Each call prepends by default, so a point is moved by minus the pivot, rotated by angle
    /// degrees and moved back; e.g. 90 about (10, 0) maps (20, 0) to (10, 10).
    /// </summary>
    internal override Matrix __ncf1ffad7c7cde0edaa8ba6a1()
    {
        var matrix = new Matrix();
        matrix.Translate(GetMiddleX(), GetMiddleY());
        matrix.Rotate(GetAngle());
        matrix.Translate(-GetMiddleX(), -GetMiddleY());
        return matrix;
    }
}
