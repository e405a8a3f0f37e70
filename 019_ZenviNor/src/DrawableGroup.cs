/*
 * Groups child drawables under one node, with lazily computed extents and a lazily built
 * vertical-flip transform. When the group has no drawable source, MinPoint and MaxPoint are the
 * componentwise union of the children's extents; otherwise they come from the base class. Both
 * values are cached in the inherited fields, so children added after the first read do not change
 * them. Cloning copies the base state, hands over this group's transform and deep-clones every
 * child.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed class DrawableGroup : WhipDrawableBase
{
    private Transform2 transform;
    private List<DwfWhipDrawable> children = new List<DwfWhipDrawable>();

    public DrawableGroup(ElementBase2 source) : base(source)
    {
        // Clears the cached extents so that the first read of MinPoint or MaxPoint computes them.
        minPoint = null;
        maxPoint = null;
    }

    public override Cad3DPoint MinPoint
    {
        get
        {
            if (minPoint == null)
            {
                // Both getters call ComputeBounds, which fills min and max together; with no
                // children both stay null and null is returned.
                if (GetDrawableSource() == null)
                {
                    ComputeBounds();
                }
                else
                {
                    minPoint = base.MinPoint;
                }
            }
            return minPoint;
        }
    }

    public override Cad3DPoint MaxPoint
    {
        get
        {
            if (maxPoint == null)
            {
                if (GetDrawableSource() == null)
                {
                    ComputeBounds();
                }
                else
                {
                    maxPoint = base.MaxPoint;
                }
            }
            return maxPoint;
        }
    }

    internal Transform2 GetBounds()
    {
        if (transform == null)
        {
            // This is a Y-flip matrix; the translation works out to -(MinY + MaxY), e.g. MinY 2
            // and MaxY 10 give (2 - 10) - 4 = -12.
            transform = new Transform2(1.0, 0.0, 0.0, -1.0, 0.0, 0.0);
            transform.Translate(0.0, (MinPoint.Y - MaxPoint.Y) - (MinPoint.Y * 2.0));
        }
        return transform;
    }

    internal void SetBounds(Transform2 value)
    {
        transform = value;
    }

    internal IEnumerable<DwfWhipDrawable> GetChildren()
    {
        // Returns a snapshot array, so callers, FillClone included, cannot change the child list
        // through it.
        DwfWhipDrawable[] result = children.ToArray();
        return result;
    }

    internal override IDwfDrawableVisitor CreateRenderer()
    {
        return new PageDrawableConverter();
    }

    internal void AddChild(DwfWhipDrawable child)
    {
        if (child == null)
            return;
        children.Add(child);
    }

    internal override void Accept(WhipVisitor visitor)
    {
        if (visitor == null)
            return;
        visitor.Visit(this);
    }

    internal override DwfWhipDrawable CreateClone()
    {
        DrawableGroup clone = new DrawableGroup(GetDrawableSource());
        FillClone(clone);
        return clone;
    }

    protected override void FillClone(DwfWhipDrawable target) {
		base.FillClone(target);
		DrawableGroup group = target as DrawableGroup;
		if (group == null)
			return;
		// Calling GetBounds here also builds and caches this group's transform if it was not built
		// yet.
		group.SetBounds(GetBounds());
		foreach (DwfWhipDrawable item in GetChildren()) {
			group.AddChild(item.CreateClone());
		}
	}

    private void ComputeBounds()
    {
        // Folds each child's extents with componentwise Max and Min, seeding both from the first
        // child.
        foreach (DwfWhipDrawable item in children)
        {
            if (maxPoint == null)
            {
                maxPoint = item.MaxPoint;
            }
            else
            {
                maxPoint = Vector3Math2.Max(maxPoint, item.MaxPoint);
            }
            if (minPoint == null)
            {
                minPoint = item.MinPoint;
            }
            else
            {
                minPoint = Vector3Math2.Min(minPoint, item.MinPoint);
            }
        }
    }
}
