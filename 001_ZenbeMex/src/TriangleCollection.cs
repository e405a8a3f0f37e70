/*
 * Keeps a list of fma triangles that can be drawn, transformed and cloned. BuildGeometry turns
 * each triangle into a three-point path with an effect colored from its vertices, grouped under
 * one GradientBrush. Transform swaps in a new list of transformed triangles. Clone copies the list
 * but shares the triangle objects.
 */
using ZenbeMex.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TriangleCollection : ReferenceElement
{
    private List<fma> items;

    public TriangleCollection()
    {
        this.items = new List<fma>();
    }

    public TriangleCollection(int capacity)
    {
        this.items = new List<fma>(capacity);
    }

    public override void Accept(ivo visitor)
    {
        visitor.buse(this);
    }

    protected override DrawingElement BuildGeometry()
    {
        GradientBrush group = new GradientBrush(null);
        foreach (fma triangle in this.GetItems())
        {
            PathGroup path = PathGroup.cmcr(new PointF[] { triangle.bjqz().ehgf(), triangle.bjra().ehgf(), triangle.bjrb().ehgf() }, false, true);
            // The effect is anchored at the first vertex's point; bkew receives that vertex's
            // color, then all three colors.
            EffectElement effect = new EffectElement(path.cmcs(), triangle.bjqz().ehgf());
            effect.bkew(triangle.bjqz().ehgg());
            effect.bkew(new ColorValue[] { triangle.bjqz().ehgg(), triangle.bjra().ehgg(), triangle.bjrb().ehgg() });
            Shape2 shape = new Shape2(path);
            shape.ciot(effect);
            group.bwow(shape);
        }
        return group;
    }

    protected override void Transform(TransformMatrix matrix)
    {
        List<fma> transformed = new List<fma>(this.GetItems().Count);
        foreach (fma triangle in this.GetItems())
        {
            transformed.Add(triangle.bjqy(matrix));
        }
        // The list is replaced rather than edited, so a list taken earlier from GetItems keeps the
        // old triangles.
        this.items = transformed;
    }

    public override ReferenceElement Clone()
    {
        TriangleCollection copy = new TriangleCollection(this.GetItems().Count);
        foreach (fma triangle in this.GetItems())
        {
            copy.GetItems().Add(triangle);
        }
        return copy;
    }

    public List<fma> GetItems()
    {
        return this.items;
    }
}
