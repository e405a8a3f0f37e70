/*
 * Spot light that works out, for a point, the unit vector toward the light and an intensity. The
 * intensity is zero outside the cone and otherwise shaped by a soft edge and a power of the
 * angle's cosine. The other public methods all build on Illuminate, either scaling the direction
 * by the intensity or storing the intensity in a fourth slot.
 */
using System;

internal sealed class SpotLight : RgbColorSource
{
    private float _positionX;
    private float _positionY;
    private float _positionZ;
    private float _targetX;
    private float _targetY;
    private float _targetZ;
    private float _exponent;
    private float _coneAngle;
    private float _cosConeAngle;
    private readonly float[] _direction = new float[3];

    public SpotLight(
        float positionX,
        float positionY,
        float positionZ,
        float targetX,
        float targetY,
        float targetZ,
        float exponent,
        float coneAngle,
        Color2 color)
        : base(color)
    {
        _positionX = positionX;
        _positionY = positionY;
        _positionZ = positionZ;
        _targetX = targetX;
        _targetY = targetY;
        _targetZ = targetZ;
        _exponent = exponent;
        _coneAngle = coneAngle;
        // The cone angle is given in degrees and converted to radians before taking the cosine.
        // Only the cosine is used in the cone test.
        _cosConeAngle = (float)Math.Cos(0.017453292519943295 * coneAngle);
        _direction[0] = targetX - positionX;
        _direction[1] = targetY - positionY;
        _direction[2] = targetZ - positionZ;
        // The axis is normalised from position to target. If the position equals the target, the
        // length is zero and the axis holds non-finite values.
        float invLength = 1f / (float)Math.Sqrt(_direction[0] * _direction[0] + _direction[1] * _direction[1] + _direction[2] * _direction[2]);
        _direction[0] *= invLength;
        _direction[1] *= invLength;
        _direction[2] *= invLength;
    }

    public override bool IsClosed()
    {
        return false;
    }

    public float PositionX() => _positionX;

    public float PositionY() => _positionY;

    public float PositionZ() => _positionZ;

    public float TargetX() => _targetX;

    public float TargetY() => _targetY;

    public float TargetZ() => _targetZ;

    public float Exponent() => _exponent;

    public float ConeAngle() => _coneAngle;

    public float Illuminate(float x, float y, float z, float[] result)
    {
        float dx = _positionX - x;
        float dy = _positionY - y;
        float dz = _positionZ - z;
        float invLength = 1f / (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        dx *= invLength;
        dy *= invLength;
        dz *= invLength;
        // The sign is negated because (dx, dy, dz) points from the surface point toward the light.
        // The axis points away from the light, so this gives the cosine between the axis and the
        // light-to-point direction.
        float cosAngle = -(dx * _direction[0] + dy * _direction[1] + dz * _direction[2]);
        result[0] = dx;
        result[1] = dy;
        result[2] = dz;
        if (cosAngle <= _cosConeAngle)
        {
            return 0f;
        }

        // Six squarings give (cosCone/cosAngle)^64, and 1 minus that is near 0 at the cone edge
        // and rises toward 1 inside. For a 30° cone on the axis, 0.866^64 ≈ 0.0001, giving about
        // 0.9999.
        float falloff = _cosConeAngle / cosAngle;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff = 1f - falloff;
        return falloff * (float)Math.Pow(cosAngle, _exponent);
    }

    public void ApplyIllumination(float x, float y, float z, float[] result)
    {
        float intensity = Illuminate(x, y, z, result);
        result[0] *= intensity;
        result[1] *= intensity;
        result[2] *= intensity;
    }

    public void FillIllumination(float x, float y, float z, float[] result)
    {
        // The result array needs at least four slots: 0 to 2 get the direction and 3 gets the
        // intensity.
        result[3] = Illuminate(x, y, z, result);
    }

    /// <summary>
    /// This takes count samples along x from the start, moving by step each time, with y held fixed
    /// and z read from source[index][3]. When target is null, a count×4 array is allocated.
    /// </summary>
    public float[][] SampleIllumination(float x, float y, float step, int count, float[][] source, float[][] target)
    {
        float[][] result = target;
        if (result == null)
        {
            result = JaggedArrayFactory.CreateJagged(count, 4);
        }

        for (int index = 0; index < count; index++)
        {
            FillIllumination(x, y, source[index][3], result[index]);
            x += step;
        }

        return result;
    }
}
