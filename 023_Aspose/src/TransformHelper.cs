/// <summary>
/// Static helpers that compute integer rectangles for image elements. GetShapeBounds takes an
/// element's bounds and, for an IImageElement, moves them to its X/Y. GetAbsoluteBounds unions that
/// with each direct child's shape bounds. GetRelativeBounds clips a rectangle to a container and
/// shifts it to the container's origin.
/// </summary>
[MarkerAttribute2]
internal static class TransformHelper
{
    #region Shared functions

    /// <summary>
    /// Only direct children are unioned; grandchildren are not visited, and a null child array
    /// leaves the element's own bounds.
    /// </summary>
    [MarkerAttribute2]
    public static IntRect GetAbsoluteBounds(ImageBase textureShape)
    {
        IntRect transform = GetShapeBounds(textureShape);

        IChildContainer group = textureShape as IChildContainer;
        if (group != null)
        {
            ImageBase[] subshapes = group.GetChildren();
            if (subshapes != null)
            {
                foreach (ImageBase subshape in subshapes)
                {
                    transform = IntRect.Union(transform, GetShapeBounds(subshape));
                }
            }
        }
        return transform;
    }

    /// <summary>
    /// Clips first, then subtracts the container's left and top, so the result is in the
    /// container's coordinates.
    /// </summary>
    [MarkerAttribute2]
    public static IntRect GetRelativeBounds(IntRect container, IntRect bounds)
    {
        IntRect transform = bounds;
        transform.IntersectWith(container);
        transform.Offset(-container.GetLeft(), -container.GetTop());
        return transform;
    }

    [MarkerAttribute2]
    public static IntRect GetRelativeBounds(ImageBase shape, IntRect transform)
    {
        return TransformHelper.GetRelativeBounds(TransformHelper.GetShapeBounds(shape), transform);
    }

    /// <summary>
    /// The size comes from GetBounds; only the location is replaced for IImageElement instances.
    /// </summary>
    [MarkerAttribute2]
    public static IntRect GetShapeBounds(ImageBase textureShape)
    {
        IntRect transform = textureShape.GetBounds();
        IImageElement ovalShape = textureShape as IImageElement;
        if (ovalShape != null)
        {
            transform.SetLocation(new PackedPoint(ovalShape.GetX(), ovalShape.GetY()));
        }
        return transform;
    }

    #endregion Shared functions
}
