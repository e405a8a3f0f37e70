/*
 * Holds a shape's style on top of the inherited bounds: offsets, brush state, an effect, child
 * values and brush stops. Both constructors create a fresh brush state, and the second also sets
 * the right and bottom edges. CreateSnapshot and DeepClone return a copy that clones the brush and
 * each stop, and copies the effect and children through their payloads. The list setters copy
 * elements into the existing lists, so lists returned by the getters stay the same objects.
 */
using System.Collections.Generic;

internal sealed class ShapeStyle : BoundsState, IDataSource
{
    internal float offsetX;
    internal float offsetY;
    internal DrawingState2 brush;
    private CloneableCollection effect;
    private List<IEquatableValue> children = new List<IEquatableValue>();
    private List<BrushBuilder> stops = new List<BrushBuilder>();

    public ShapeStyle()
    {
        Initialize();
    }

    public ShapeStyle(float right, float bottom)
    {
        Initialize();
        this.right = right;
        this.bottom = bottom;
    }

    private void Initialize()
    {
        brush = new DrawingState2();
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    public DrawingState2 GetBrush()
    {
        return brush;
    }

    public void SetBrush(DrawingState2 value)
    {
        brush = value;
    }

    public CloneableCollection GetEffect()
    {
        return effect;
    }

    public void SetEffect(CloneableCollection value)
    {
        effect = value;
    }

    public override object CreateSnapshot()
    {
        return DeepClone();
    }

    public override object DeepClone()
    {
        // The constructor sets right and bottom; left and top are copied further down.
        ShapeStyle copy = new ShapeStyle(right, bottom);
        if (GetBrush() != null)
        {
            copy.SetBrush((DrawingState2)GetBrush().Clone());
        }

        if (stops != null)
        {
            foreach (BrushBuilder stop in stops)
            {
                copy.GetStops().Add((BrushBuilder)stop.Clone());
            }
        }

        copy.left = left;
        copy.top = top;
        // The effect is copied through GetPayload, and a null effect stays null.
        copy.effect = effect != null ? (CloneableCollection)effect.GetPayload() : null;
        if (children != null)
        {
            // Iterating as PayloadHolderBase casts each child, so every child must be of that type
            // or the copy throws.
            foreach (PayloadHolderBase child in children)
            {
                copy.GetChildList().Add((IEquatableValue)(PayloadHolderBase)child.GetValue());
            }
        }

        return copy;
    }

    public IList<IEquatableValue> GetChildList()
    {
        return children;
    }

    public void SetChildList(IList<IEquatableValue> value)
    {
        children.Clear();
        // Each element is cast to PayloadHolderBase, then stored as IEquatableValue.
        foreach (PayloadHolderBase child in value)
        {
            children.Add((IEquatableValue)child);
        }
    }

    public IList<BrushBuilder> GetStops()
    {
        return stops;
    }

    public void SetStops(IList<BrushBuilder> value)
    {
        // Clearing comes first, so passing the list returned by GetStops empties it.
        stops.Clear();
        foreach (BrushBuilder stop in value)
        {
            stops.Add(stop);
        }
    }
}
