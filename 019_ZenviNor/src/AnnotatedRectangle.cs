/*
 * Extends the rotatable shape with a color-blend table. Every constructor seeds the table from
 * BrushConverter3's default, so it is set from construction on. SetCachedState runs the new table
 * through BrushConverter3.ValidateColorBlend before storing it.
 */
using System;

using ZenviNor;

[Serializable]
internal sealed class AnnotatedRectangle : RotatableShape2
{
    /// <summary>
    /// Each constructor sets this, and only SetCachedState replaces it later.
    /// </summary>
    private ColorWeightTable cachedState;

    public AnnotatedRectangle()
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public AnnotatedRectangle(Point point1, Point point2) : base(point1, point2)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public AnnotatedRectangle(PointF point1, PointF point2) : base(point1, point2)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public AnnotatedRectangle(Rectangle rect, float angle) : base(rect, angle, false)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public AnnotatedRectangle(RectangleF rect, float angle) : base(rect, angle, false)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    /// <summary>
    /// The integer rectangle is cast to RectangleF so the float base constructor receives it, and
    /// the scaleability flag passes through unchanged.
    /// </summary>
    public AnnotatedRectangle(Rectangle rect, float angle, bool isAngleScaleable) : base((RectangleF)rect, angle, isAngleScaleable)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public AnnotatedRectangle(RectangleF rect, float angle, bool isAngleScaleable) : base(rect, angle, isAngleScaleable)
    {
        this.cachedState = BrushConverter3.CreateDefaultColorBlend();
    }

    public ColorWeightTable GetCachedState()
    {
        return this.cachedState;
    }

    public void SetCachedState(ColorWeightTable value)
    {
        // Validation runs before the assignment, so if it throws, the previous table stays in
        // place.
        BrushConverter3.ValidateColorBlend(value, ResourceStrings2.GetString(-923334613));
        this.cachedState = value;
    }
}
