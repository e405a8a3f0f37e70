/// <summary>
/// Gives read-only, typed access to a PropertyStore2: each method fetches one PropertyKey2 entry
/// through the base GetValue and casts it to bool, double, int or an enum type. Nothing here writes
/// to the store, so each call returns whatever the store holds at that moment. Every key must hold
/// a value of the type its method casts to, or the cast fails at the call. Several methods return
/// enum types unrelated to their names, such as GetFill returning CurveInterpolation and
/// GetTransform returning GridAxis, so go by the return type.
/// </summary>
internal sealed class DrawingPropertyReader : SettingsAccessorBase
{
    public DrawingPropertyReader(PropertyStore2 data)
        : base(data)
    {
    }

    internal double GetOffset()
    {
        return (double)GetValue(PropertyKey2.Offset);
    }

    internal bool IsVisible()
    {
        return (bool)GetValue(PropertyKey2.Visible);
    }

    internal bool IsLocked()
    {
        return (bool)GetValue(PropertyKey2.Locked);
    }

    internal bool IsHidden()
    {
        return (bool)GetValue(PropertyKey2.Hidden);
    }

    internal bool IsSelected()
    {
        return (bool)GetValue(PropertyKey2.Selected);
    }

    internal bool IsEnabled()
    {
        return (bool)GetValue(PropertyKey2.Enabled);
    }

    internal double GetOpacity()
    {
        return (double)GetValue(PropertyKey2.Opacity);
    }

    internal bool IsRotated()
    {
        return (bool)GetValue(PropertyKey2.Rotated);
    }

    internal CurveInterpolation GetFill()
    {
        return (CurveInterpolation)GetValue(PropertyKey2.Fill);
    }

    internal bool IsShadowed()
    {
        return (bool)GetValue(PropertyKey2.Shadowed);
    }

    internal bool IsFlipped()
    {
        return (bool)GetValue(PropertyKey2.Flipped);
    }

    internal bool IsOutline()
    {
        return (bool)GetValue(PropertyKey2.Outline);
    }

    internal TrendlineType GetGeometry()
    {
        return (TrendlineType)GetValue(PropertyKey2.Geometry);
    }

    internal bool IsAnimated()
    {
        return (bool)GetValue(PropertyKey2.Animated);
    }

    internal GridAxis GetTransform()
    {
        return (GridAxis)GetValue(PropertyKey2.Transform);
    }

    internal bool IsClipped()
    {
        return (bool)GetValue(PropertyKey2.Clipped);
    }

    /// <summary>
    /// Layer and ZOrder are read as int, while Offset, Opacity and Weight are read as double.
    /// </summary>
    internal int GetLayer()
    {
        return (int)GetValue(PropertyKey2.Layer);
    }

    internal int GetZOrder()
    {
        return (int)GetValue(PropertyKey2.ZOrder);
    }

    internal bool IsGrouped()
    {
        return (bool)GetValue(PropertyKey2.Grouped);
    }

    internal bool IsLinked()
    {
        return (bool)GetValue(PropertyKey2.Linked);
    }

    internal DisplayBlanksMode GetStyleRef()
    {
        return (DisplayBlanksMode)GetValue(PropertyKey2.StyleRef);
    }

    internal bool IsDecorative()
    {
        return (bool)GetValue(PropertyKey2.Decorative);
    }

    internal double GetWeight()
    {
        return (double)GetValue(PropertyKey2.Weight);
    }
}
