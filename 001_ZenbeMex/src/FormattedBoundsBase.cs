/*
 * Holds a required item collection, an optional loader and a layout state, and computes a
 * transform and then bounds at construction. Bounds are read only when a loader is present and the
 * collection has a four-item provider under a looked-up key. Those bounds are mapped through the
 * transform when one exists. The scale helpers multiply by an entry of the scales array, or by
 * 0.001 when there is no transform.
 */
using System;
using System.Drawing;

internal abstract partial class FormattedBoundsBase
{
    private float[] scales;

    private TransformMatrix transform;

    private bool hasTransform;

    private RectangleF bounds;

    private readonly NamedItemCollection context;

    private readonly DocumentLoader settings;

    private readonly LayoutState2 parent;

    internal FormattedBoundsBase(NamedItemCollection items, DocumentLoader loader, LayoutState2 state)
    {
        // A null collection throws at once. The loader and the state may be null.
        context = items ?? throw new ArgumentNullException(StringTable2.Lookup(-2077086736));
        settings = loader;
        parent = state;
        // The transform must be loaded first, because ReadBounds checks hasTransform to decide
        // whether to map the rectangle.
        LoadTransform();
        ReadBounds();
    }

    protected NamedItemCollection GetContext()
    {
        return context;
    }

    protected DocumentLoader GetSettings()
    {
        return settings;
    }

    protected LayoutState2 GetParent()
    {
        return parent;
    }

    protected bool HasSettings()
    {
        return GetSettings() != null;
    }

    protected float[] GetScales()
    {
        return scales;
    }

    protected TransformMatrix GetTransform()
    {
        return transform;
    }

    protected RectangleF GetBounds()
    {
        return bounds;
    }

    protected float ScaleWidth(float value)
    {
        // Width uses scale entry 3 and height uses entry 0. Without a transform both are 0.001, so
        // ScaleWidth(500) returns 0.5.
        float num = GetScale(3);
        return value * num;
    }

    protected float ScaleHeight(float value)
    {
        float num = GetScale(0);
        return value * num;
    }

    private void ReadBounds()
    {
        // All three conditions must hold. Otherwise bounds stays the default empty rectangle.
        if (HasSettings() && GetContext().TryGetItem<CollectionProvider>(StringTable2.Lookup(-2077087296), out var provider) && provider.GetCollection().GetCount() == 4)
        {
            RenderTarget2 target = new RenderTarget2(provider, GetSettings());
            bounds = (hasTransform ? transform.TransformRectangle(target.GetRectangle()) : target.GetRectangle());
        }
    }

    private float GetScale(int index)
    {
        if (!hasTransform)
        {
            return 0.001f;
        }
        return scales[index];
    }
}
