/// <summary>
/// Describes how to get a point from a DrawingModel2, in one of three ways chosen by which optional
/// values are set. Resolve returns a literal vector as it is if one is set. Otherwise a list index
/// together with a scale asks that loop for the point at that fraction. Otherwise a face index
/// together with bounds asks that face to create a point from the bounds' min and max. A list index
/// without a scale, or a face index without bounds, falls through. When nothing applies, Resolve
/// throws InvalidOperationException.
/// </summary>
internal sealed class ValueReference
{
    private readonly int index;

    private readonly Vector3D2 literal;

    private readonly int? listIndex;

    private readonly double? scale;

    private readonly int? fallbackIndex;

    private readonly Bounds? transform;

    internal ValueReference(int index, Vector3D2 literal = null, int? listIndex = null, double? scale = null, int? fallbackIndex = null, Bounds? transform = null)
    {
        this.index = index;
        this.literal = literal;
        this.listIndex = listIndex;
        this.scale = scale;
        this.fallbackIndex = fallbackIndex;
        this.transform = transform;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal Vector3D2 GetLiteral()
    {
        return literal;
    }

    internal int? GetListIndex()
    {
        return listIndex;
    }

    internal double? GetScale()
    {
        return scale;
    }

    internal int? GetFallbackIndex()
    {
        return fallbackIndex;
    }

    internal Bounds? GetTransform()
    {
        return transform;
    }

    internal Vector3D2 Resolve(DrawingModel2 model)
    {
        if (GetLiteral() != null)
        {
            return GetLiteral();
        }
        if (GetListIndex().HasValue)
        {
            if (GetScale().HasValue)
            {
                int? number = GetListIndex();
                return model.GetLoops()[number.Value].InterpolateFraction(GetScale().Value, model);
            }
        }
        if (GetFallbackIndex().HasValue)
        {
            if (GetTransform().HasValue)
            {
                SizedBase face = model.GetFaces()[GetFallbackIndex().Value];
                Bounds bounds = GetTransform().Value;
                return face.CreatePoint(bounds.GetMin(), bounds.GetMax());
            }
        }
        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923331840));
    }
}
