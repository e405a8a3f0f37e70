/*
 * Serializable transform that shifts by X and Y offsets stored in serialized fields; the
 * one-argument constructor leaves Y at zero.
 */
using System.Drawing.Drawing2D;

[Configuration(FormatKind.OptIn)]
internal sealed class Translation : TransformBase3
{
    [Serialized]
    private float offsetX;

    [Serialized]
    private float offsetY;

    [DefaultConstructor]
    private Translation()
    {
    }

    public Translation(float offsetX, float offsetY)
    {
        this.offsetX = offsetX;
        this.offsetY = offsetY;
    }

    public Translation(float offsetX) : this(offsetX, 0f)
    {
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    /// <summary>
    /// Builds a new disposable Matrix on each call, so later offset changes don't alter matrices
    /// already returned; offsets (5, -2) move point (0, 0) to (5, -2).
    /// </summary>
    internal override Matrix GetTransform()
    {
        Matrix matrix = new Matrix();
        matrix.Translate(GetOffsetX(), GetOffsetY());
        return matrix;
    }
}
