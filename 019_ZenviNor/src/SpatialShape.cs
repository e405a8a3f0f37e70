/*
 * Holds a shape's origin and extent, a Color5 in the field named transform, and a list of
 * BoundsState children on top of Transform4. Clone copies the values, clones the Color5 and shares
 * the child objects. DeepClone also clones each child through its __n42d7d8669ee742fdec15f7dc
 * method.
 */
using System.Collections.Generic;

internal class SpatialShape : Transform4
{
    internal float originX;
    internal float originY;
    internal float extentX;
    internal float extentY;
    internal Color5 transform;
    protected List<BoundsState> children;

    public SpatialShape() : base(default(NodeKind3))
    {
        Initialize();
    }

    private void Initialize()
    {
        transform = new Color5(0, 0, 0);
        children = new List<BoundsState>();
    }

    public virtual float GetOriginX()
    {
        return originX;
    }

    public virtual void SetOriginX(float value)
    {
        originX = value;
    }

    public virtual float GetOriginY()
    {
        return originY;
    }

    public virtual void SetOriginY(float value)
    {
        originY = value;
    }

    public virtual Color5 GetTransform()
    {
        return transform;
    }

    public virtual void SetTransform(Color5 value)
    {
        transform = value;
    }

    internal virtual void CopyChildrenTo(SpatialShape clone)
    {
        CopyPropertiesTo(clone);
        // CopyPropertiesTo has just appended the shared children, so clearing here before adding
        // clones keeps the clone from holding both sets.
        clone.children.Clear();
        for (int i = 0; i < children.Count; i++)
        {
            clone.children.Add((BoundsState)children[i].__n42d7d8669ee742fdec15f7dc());
        }
    }

    internal virtual void CopyPropertiesTo(SpatialShape clone)
    {
        base.CopyTo(clone);
        clone.originX = originX;
        clone.originY = originY;
        clone.extentX = extentX;
        clone.extentY = extentY;
        // With a null Color5, the clone keeps the fresh Color5(0, 0, 0) that its own constructor
        // made.
        if (transform != null)
        {
            clone.transform = (Color5)transform.Clone();
        }

        // Appends the same child objects rather than replacing the list, so a target that already
        // has children ends up with both.
        for (int i = 0; i < children.Count; i++)
        {
            clone.children.Add(children[i]);
        }
    }

    public override object Clone()
    {
        SpatialShape shape = new SpatialShape();
        CopyPropertiesTo(shape);
        return shape;
    }

    public virtual SpatialShape DeepClone()
    {
        SpatialShape shape = new SpatialShape();
        CopyChildrenTo(shape);
        return shape;
    }

    public virtual float GetExtentX()
    {
        return extentX;
    }

    public virtual void SetExtentX(float value)
    {
        extentX = value;
    }

    public virtual float GetExtentY()
    {
        return extentY;
    }

    public virtual void SetExtentY(float value)
    {
        extentY = value;
    }

    public IList<BoundsState> GetChildren()
    {
        return children;
    }

    public void SetChildren(IList<BoundsState> items)
    {
        // Passing the list from GetChildren empties it before the loop, so nothing is added back.
        children.Clear();
        foreach (BoundsState item in items)
        {
            children.Add(item);
        }
    }
}
