/// <summary>
/// Helper checks that tell whether a clip state needs isolated rendering
/// and whether a shape has a pen or a brush.
/// </summary>
internal sealed class RenderRequirements
{
    /// <summary>
    /// Determines whether the specified state has a non-identity transform or a clip.
    /// </summary>
    /// <param name="rc">The state.</param>
    /// <returns>The result of the check.</returns>
    public static bool NeedsIsolation(IClipState rc)
    {
        // Either a real transform or a clip with children requires isolated rendering.
        if (HasNonIdentityTransform(rc))
        {
            return true;
        }
        return HasClip(rc);
    }

    /// <summary>
    /// Determines whether the render transform of the specified state is defined and not identity.
    /// </summary>
    /// <param name="rc">The state.</param>
    /// <returns>The result of the check.</returns>
    public static bool HasNonIdentityTransform(IClipState rc)
    {
        // A missing transform counts as identity.
        if (rc.RenderTransform != null)
        {
            return !rc.RenderTransform.IsIdentity();
        }
        return false;
    }

    /// <summary>
    /// Determines whether the specified state has a non-empty clip.
    /// </summary>
    /// <param name="rc">The state.</param>
    /// <returns>The result of the check.</returns>
    public static bool HasClip(IClipState rc)
    {
        // A clip with no children is treated the same as no clip.
        if (rc.Clip == null)
        {
            return false;
        }
        return rc.Clip.ChildCount() != 0;
    }

    /// <summary>
    /// Determines whether the specified shape has a pen or a brush.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <returns>The result of the check.</returns>
    public static bool HasClipPath(CompositeShape shape)
    {
        // A null shape throws here. True when the shape has either a pen or a brush.
        if (shape.GetPen() != null)
        {
            return true;
        }
        return shape.GetBrush() != null;
    }
}
