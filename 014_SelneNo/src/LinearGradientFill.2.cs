/*
 * Describes a linear gradient loaded from numeric parameters: an owner point, start and end colour
 * vectors, and start and end widths. Load fills these values, then derives a rotation matrix from
 * the start colour vector through UpdateRotation. Equals compares the gradient values on top of
 * the base equality check.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class LinearGradientFill : RouteShapeBase
{
    private Vector4 startColor;

    private Vector4 endColor;

    private float startWidth;

    private float endWidth;

    private DefaultEntity fill;

    private TransformMatrix rotation;

    public DefaultEntity GetFill()
    {
        return fill;
    }

    public void SetFill(DefaultEntity value)
    {
        fill = value;
    }

    public Vector4 GetStartColor()
    {
        return startColor;
    }

    public void SetStartColor(Vector4 value)
    {
        startColor = value;
    }

    public Vector4 GetEndColor()
    {
        return endColor;
    }

    public void SetEndColor(Vector4 value)
    {
        endColor = value;
    }

    public float GetStartWidth()
    {
        return startWidth;
    }

    public void SetStartWidth(float value)
    {
        startWidth = value;
    }

    public float GetEndWidth()
    {
        return endWidth;
    }

    public void SetEndWidth(float value)
    {
        endWidth = value;
    }

    public TransformMatrix GetRotation()
    {
        return rotation;
    }

    public void SetRotation(TransformMatrix value)
    {
        rotation = value;
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522679079);
    }

    /// <summary>
    /// Initializes properties of this instance
    /// </summary>
    /// <param name="recName">record name</param>
    /// <param name="headerElements">headers</param>
    /// <param name="floatParams">float parameters</param>
    /// <param name="strParams">string parameters</param>
    public override void Load(string recName, List<int> headerElements, List<float> floatParams, List<string> strParams)
    {
        // The base runs first. floatParams needs at least 11 values, or the indexing throws
        // ArgumentOutOfRangeException.
        base.Load(recName, headerElements, floatParams, strParams);
        // Indexes 0 to 2 give the owner, 3 to 5 the start colour, 6 and 7 the widths and 8 to 10
        // the end colour. Each vector gets a fourth component of 1.
        SetOwner(new Vector4(floatParams[0], floatParams[1], floatParams[2], 1d));
        startWidth = floatParams[6];
        endWidth = floatParams[7];
        startColor = new Vector4(floatParams[3], floatParams[4], floatParams[5], 1d);
        endColor = new Vector4(floatParams[8], floatParams[9], floatParams[10], 1d);

        // Must follow the startColor assignment, because the rotation is computed from it.
        UpdateRotation();
    }

    /// <summary>
    /// Because dx is 0 and dy is 1, length is 1 and firAngle is pi/2, so angle = acos(y) - pi/2 and
    /// secAngle = acos(x / |cos(angle)|) - pi/2. For example, (0.6, 0, 0.8) gives angle 0 and
    /// secAngle about -0.644 rad, which is a Y rotation of about 36.87 degrees.
    /// </summary>
    private void UpdateRotation()
    {
        TransformMatrix mat = new TransformMatrix();
        float angle, secAngle, length, dy, dx;
        const float p1x = 0;
        dx = 0;
        dy = 1;
        double p2x = startColor.GetX();
        double p2y = startColor.GetY();

        length = (float)Math.Sqrt(dx * dx + dy * dy);
        // When |y| is greater than 1, acos is undefined, so the freshly constructed matrix is
        // kept.
        if (Math.Abs(p2y) <= length && Math.Abs(length) > 0.0001f)
        {
            float firAngle = (float)(Math.Sign(dy) * Math.Acos(dx / length));
            angle = (float)(Math.Acos(p2y / length) - firAngle);

            float secSecPoint = p1x;
            float secSecPointy = (float)(dx * Math.Sin(angle) + dy * Math.Cos(angle));

            float secFirAnle = (float)Math.Acos(secSecPoint / Math.Sqrt(secSecPoint * secSecPoint + secSecPointy * secSecPointy));
            secAngle = (float)Math.Acos(p2x / Math.Sqrt(secSecPoint * secSecPoint + secSecPointy * secSecPointy)) - secFirAnle;

            // A negative z mirrors both angles.
            if (startColor.GetZ() < 0)
            {
                angle *= -1;
                secAngle *= -1;
            }

            float i = AngleMath.ToDegrees(angle);
            mat = TransformMatrix.CreateRotationY(-AngleMath.ToDegrees(secAngle)) * TransformMatrix.CreateRotationX(i);
        }

        rotation = mat;
    }

    /// <summary>
    /// Compare the current instance with the reference
    /// </summary>
    /// <param name="obj">the source object</param>
    /// <returns>true if equals</returns>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
            return false;

        var brush = obj as LinearGradientFill;
        if (brush == null)
            return false;

        // Fill and rotation are not compared, so gradients that differ only in those count as
        // equal.
        return startColor == brush.startColor
               && endColor == brush.endColor
               && startWidth == brush.startWidth
               && endWidth == brush.endWidth;
    }
    /// <summary>
    /// use <see cref="object.GetHashCode"/>
    /// </summary>
    /// <returns>hash</returns>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
