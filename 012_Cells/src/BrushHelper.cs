/// <summary>
/// Classifies a renderable element for drawing: RequiresTransform is true as soon as one check
/// holds, tested in this order: a transform that exists and is not identity, a non-null clip, a
/// style reported by the element, a ShapeElement4 whose fill is not null, or a DrawingGroup flagged
/// IsOutline or IsHidden. The type-specific checks test the runtime type before casting, so any
/// other element type fails them instead of throwing.
/// </summary>
internal sealed class BrushHelper
{
    internal static bool RequiresTransform(IRenderable element)
    {
        if (BrushHelper.HasNonIdentityMatrix(element) || BrushHelper.HasOuterClip(element) || element.HasStyle() || BrushHelper.HasCustomPayload(element) || BrushHelper.IsSpecialElement(element))
        {
            return true;
        }

        return false;
    }

    internal static bool HasCustomPayload(IRenderable element)
    {
        if (element is ShapeElement4 && ((ShapeElement4)element).GetFill() != null)
        {
            return true;
        }

        return false;
    }

    internal static bool HasNonIdentityMatrix(IRenderable element)
    {
        // A null transform is treated the same as an identity matrix, so it alone never forces
        // true.
        if (element.GetTransform() != null && !element.GetTransform().IsIdentity)
        {
            return true;
        }

        return false;
    }

    internal static bool HasOuterClip(IRenderable element)
    {
        return element.GetClip() != null;
    }

    internal static bool IsSpecialElement(IRenderable element)
    {
        if (BrushHelper.IsOutlineElement(element))
        {
            return true;
        }

        if (BrushHelper.IsHiddenElement(element))
        {
            return true;
        }

        return false;
    }

    internal static bool IsOutlineElement(IRenderable element)
    {
        if (element is DrawingGroup && ((DrawingGroup)element).IsOutline)
        {
            return true;
        }

        return false;
    }

    internal static bool IsHiddenElement(IRenderable element)
    {
        if (element is DrawingGroup && ((DrawingGroup)element).IsHidden)
        {
            return true;
        }

        return false;
    }
}
