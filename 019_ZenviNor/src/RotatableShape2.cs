/*
 * Keeps a serializable shape's rectangle bounds, a rotation angle, and mirrored and hidden flags,
 * and builds a six-value path matrix from the bounds. Every constructor except the default one,
 * and SetBounds as well, passes the bounds through ApplyBounds before CreatePath runs. The
 * two-point constructors also derive the angle from the corner where the first point sits. Later
 * changes to the angle, mirror or hidden flag leave the path as it is.
 */
#nullable disable
using System;
using ZenviNor;

#nullable enable

[Serializable]
internal abstract class RotatableShape2 : PathEntity
{
    private RectangleF bounds;
    private float angle;
    private bool mirrored;
    private bool hidden;

    /// <summary>
    /// The default shape is a unit square at the origin with a 45-degree angle.
    /// </summary>
    protected RotatableShape2()
    {
        this.angle = 45f;
        this.bounds = new RectangleF(0.0f, 0.0f, 1f, 1f);
        this.SetPath(RotatableShape2.CreatePath(this.bounds));
    }

    protected RotatableShape2(Point point1, Point point2)
    {
        // Identical points give no rectangle, so they are rejected. Points that share only X or
        // only Y still pass, and ApplyBounds widens the flat side to 1.
        if (point1.X == point2.X && point1.Y == point2.Y)
            throw new ArgumentException(ResourceStrings2.GetString(-923698245));
        Rectangle rectangle = Rectangle.FromPoints(point1, point2);
        this.ApplyBounds((RectangleF) rectangle);
        this.angle = RotatableShape2.ComputeAngle(this.bounds, (PointF) point1);
        this.SetPath(RotatableShape2.CreatePath(this.bounds));
    }

    protected RotatableShape2(PointF point1, PointF point2)
    {
        if ((double) point1.X == (double) point2.X && (double) point1.Y == (double) point2.Y)
            throw new ArgumentException(ResourceStrings2.GetString(-923698245));
        this.ApplyBounds(RectangleF.FromPoints(point1, point2));
        this.angle = RotatableShape2.ComputeAngle(this.bounds, point1);
        this.SetPath(RotatableShape2.CreatePath(this.bounds));
    }

    protected RotatableShape2(RectangleF rectangle, float angle, bool mirrored)
    {
        this.ApplyBounds(rectangle);
        this.angle = angle;
        this.mirrored = mirrored;
        this.SetPath(RotatableShape2.CreatePath(this.bounds));
    }

    public RectangleF GetBounds() => this.bounds;

    public void SetBounds(RectangleF value)
    {
        this.ApplyBounds(value);
        this.SetPath(RotatableShape2.CreatePath(this.bounds));
    }

    public float GetAngle() => this.angle;

    /// <summary>
    /// The angle and mirror flag do not feed CreatePath, so changing them does not rebuild the
    /// path.
    /// </summary>
    public void SetAngle(float value) => this.angle = value;

    public bool GetMirrored() => this.mirrored;

    public void SetMirrored(bool value) => this.mirrored = value;

    public bool GetHidden() => this.hidden;

    public void SetHidden(bool value) => this.hidden = value;

    /// <summary>
    /// Builds a ShapePath from (left, top + height) to (left + width, top) and copies the first six
    /// floats of its transform into the matrix. A zero-width or zero-height rectangle gives a
    /// default matrix instead.
    /// </summary>
    private static AffineMatrix7 CreatePath(RectangleF rect)
    {
        if ((double) rect.Width == 0.0 || (double) rect.Height == 0.0)
            return new AffineMatrix7();
        float left1 = rect.Left;
        float num1 = rect.Left + rect.Width;
        float top1 = rect.Top;
        float num2 = rect.Top + rect.Height;
        Offset2D point1 = new Offset2D(left1, num2);
        Offset2D point2 = new Offset2D(num1, top1);
        float[] array = new ShapePath(point1, point2, Color2.fghq(), Color2.fghq()).Transform().eujn();
        return new AffineMatrix7(array[0], array[1], array[2], array[3], array[4], array[5]);
    }

    private static AffineMatrix7 CreatePath(Rectangle rect) => RotatableShape2.CreatePath(new RectangleF((float) rect.X, (float) rect.Y, (float) rect.Width, (float) rect.Height));

    /// <summary>
    /// Only equality with Left and Top is tested. With Left 0 and Top 0, the point (0, 0) gives 45,
    /// (0, 5) gives 315, (10, 0) gives 135 and (10, 5) gives 225.
    /// </summary>
    private static float ComputeAngle(RectangleF rect, PointF labelside)
    {
        float num;
        if ((double) labelside.X == (double) rect.Left)
            num = (double) labelside.Y != (double) rect.Top ? 315f : 45f;
        else
            num = (double) labelside.Y != (double) rect.Top ? 225f : 135f;
        return num;
    }

    private static float ComputeAngle(Rectangle rect, Point labelside)
    {
        float num;
        if (labelside.X == rect.Left)
            num = labelside.Y != rect.Top ? 315f : 45f;
        else
            num = labelside.Y != rect.Top ? 225f : 135f;
        return num;
    }

    /// <summary>
    /// For example, the points (0, 0) and (10, 0) give a height of 0, which is stored as 1.
    /// </summary>
    private void ApplyBounds(RectangleF value)
    {
        if ((double) value.Width == 0.0)
            value.Width = 1f;
        if ((double) value.Height == 0.0)
            value.Height = 1f;
        this.bounds = value;
    }
}
