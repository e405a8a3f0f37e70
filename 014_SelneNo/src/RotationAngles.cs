/// <summary>
/// Keeps three optional rotation angles and caches the matrix built from them; each setter clears
/// the cache, so the next BuildRotation rebuilds it.
/// </summary>
[Label]
internal sealed class RotationAngles
{
    /// <summary>
    /// Nullable, so BuildRotation can tell angles that were never set from zero; the getters still
    /// report an unset angle as 0.
    /// </summary>
    private float? xAngle;
    private float? yAngle;
    private float? zAngle;
    private TransformMatrix rotation;

    public RotationAngles() {}

    public RotationAngles(float a, float b, float c)
    {
        SetX(a);
        SetY(b);
        SetZ(c);
    }

    public float GetX()
    {
        return xAngle.GetValueOrDefault();
    }

    public void SetX(float a)
    {
        xAngle = a;
        rotation = null;
    }

    public float GetY()
    {
        return yAngle.GetValueOrDefault();
    }

    public void SetY(float a)
    {
        yAngle = a;
        rotation = null;
    }

    public float GetZ()
    {
        return zAngle.GetValueOrDefault();
    }

    public void SetZ(float a)
    {
        zAngle = a;
        rotation = null;
    }

    internal TransformMatrix BuildRotation()
    {
        // Returns null only when no angle was ever set; otherwise unset axes count as 0, and the
        // product is taken as Z times Y times X.
        if (!xAngle.HasValue && !yAngle.HasValue && !zAngle.HasValue)
        {
            return null;
        }

        return rotation ?? (rotation = TransformMatrix.CreateRotationZ(zAngle.GetValueOrDefault())
            * TransformMatrix.CreateRotationY(yAngle.GetValueOrDefault())
            * TransformMatrix.CreateRotationX(xAngle.GetValueOrDefault()));
    }
}
