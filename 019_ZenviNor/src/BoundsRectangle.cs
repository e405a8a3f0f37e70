/// <summary>
/// Describes a perspective view as a SegmentDescriptor plus a field-of-view angle, aspect ratio and
/// near/far distances; CreateBase builds the matrix from them, and CreateFromAngle fits the view
/// around a drawing group's bounds.
/// </summary>
[System.Serializable]
internal sealed class BoundsRectangle : SegmentDescriptor
{
    public float Angle;

    public float AspectRatio;

    public float Lower;

    public float Upper;

    public BoundsRectangle(Vector33 target, Vector33 viewDirectionFromTarget, Vector33 upVector, float lensLength, float nearClippingPlaneDistance, float frontClippingPlaneDistance, float farClippingPlaneDistance)
        : base(target, viewDirectionFromTarget, upVector)
    {
        this.Angle = lensLength;
        this.AspectRatio = nearClippingPlaneDistance;
        this.Lower = frontClippingPlaneDistance;
        this.Upper = farClippingPlaneDistance;
    }

    public override Matrix42 CreateBase()
    {
        return Matrix42.PerspectiveFov(this.Angle, this.AspectRatio, this.Lower, this.Upper);
    }

    public static BoundsRectangle CreateFromAngle(DrawingGroup viewport, float viewportAspectRatio, float verticalFieldOfView)
    {
        // aspectRatio holds the bounds radius here; a radius below float.Epsilon becomes 1 so the
        // distance and clip planes don't collapse to zero.
        var aspectRatio = viewport.GetBounds().GetRadius();
        if (aspectRatio < float.Epsilon)
        {
            aspectRatio = 1.0f;
        }

        // Half the vertical angle, narrowed to atan(aspect·tan(half)) when aspect < 1; e.g. radius
        // 2, half-angle π/4 and aspect 1 give a distance of about 2.83.
        var tanFov = verticalFieldOfView * 0.5f;
        if (viewportAspectRatio < 1.0)
        {
            tanFov = (float)System.Math.Atan(viewportAspectRatio * System.Math.Tan(tanFov));
        }

        var distance = System.Math.Abs(viewportAspectRatio * aspectRatio / (float)System.Math.Sin(tanFov));
        var target = viewport.GetBounds().GetCenter() + 1.01f * Vector33.UnitZ() * distance;
        var dir = viewport.GetBounds().GetCenter();
        var up = Vector33.UnitY();
        var diff = (target - dir).Length();
        // Near and far planes sit one radius either side of the target-to-centre distance.
        var front = diff - aspectRatio;
        var back = diff + aspectRatio;
        return new BoundsRectangle(target, dir, up, verticalFieldOfView, viewportAspectRatio, front, back);
    }
}
