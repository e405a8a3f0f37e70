/*
 * Holds a light's position as three floats alongside the color kept by RgbColorBase, and turns
 * that position into a unit direction from a given point toward the light.
 */
using System;
using System.Drawing;

[ConfigurationAttribute(FormatKind.Json)]
internal sealed class PositionalLight : RgbColorBase
{
    [Serialized]
    private float positionX;
    [Serialized]
    private float positionY;
    [Serialized]
    private float positionZ;

    [DefaultConstructor]
    private PositionalLight()
    {
    }

    public PositionalLight(float x, float y, float z, Color color) : base(color)
    {
        positionX = x;
        positionY = y;
        positionZ = z;
    }

    public override bool IsEmpty
    {
        get { return false; }
    }

    public float GetPositionX()
    {
        return positionX;
    }

    public float GetPositionY()
    {
        return positionY;
    }

    public float GetPositionZ()
    {
        return positionZ;
    }

    /// <summary>
    /// Writes into direction[0..2], so the array needs at least three slots. A light at (0,0,5) and
    /// a point at (0,0,1) give distance 4 and the result (0,0,1); a point at the light gives
    /// (0,0,0).
    /// </summary>
    public void ComputeDirectionTo(float x, float y, float z, float[] direction)
    {
        float dx = positionX - x, dy = positionY - y, dz = positionZ - z, distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        if (distance > 0)
        {
            float invDistance = 1.0f / distance;
            dx *= invDistance;
            dy *= invDistance;
            dz *= invDistance;
        }
        direction[0] = dx;
        direction[1] = dy;
        direction[2] = dz;
    }
}
