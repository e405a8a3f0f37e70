/*
 * Holds a rectangle and two colors for a brush node whose base is built with
 * BrushKind.LinearGradient. The constructor checks the rectangle and then goes through each
 * setter, so the null checks in SetAnchor and SetAlignment also guard construction. Accept lets a
 * transform replace both colors before the base class handles the rest.
 */
using System;
using System.Drawing;

sealed class BoundedElement2 : SampledNodeBase
{
    private ArgbColor3 alignment = ArgbColor3.Empty;
    private RectangleF bounds = RectangleF.Empty;
    private ArgbColor3 anchor = ArgbColor3.Empty;

    public BoundedElement2(RectangleF bounds, ArgbColor3 anchor, ArgbColor3 alignment)
        : base(BrushKind.LinearGradient)
    {
        // Only an exact zero width or height is rejected. A 0 by 5 rectangle throws, while
        // negative sizes pass.
        if (bounds.Width == 0 || bounds.Height == 0)
        {
            throw new ArgumentException(string.Format("Rectangle '{0}' cannot have a width or height equal to 0.", bounds));
        }
        SetBounds(bounds);
        SetAnchor(anchor);
        SetAlignment(alignment);
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public ArgbColor3 GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        anchor = value;
    }

    public ArgbColor3 GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        alignment = value;
    }

    public override void Accept(IBinaryTransform imageExporter)
    {
        // Both colors are overwritten with the transform's results before base.Accept runs, so the
        // base sees the transformed values.
        anchor = imageExporter.Transform(anchor);
        alignment = imageExporter.Transform(alignment);
        base.Accept(imageExporter);
    }
}
