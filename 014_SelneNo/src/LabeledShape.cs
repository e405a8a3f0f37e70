/*
 * A text annotation with a size. Its bounding box is a square of side Size at its origin, and it
 * is passed to a visitor only while IsDisplayed returns true.
 */
using System;
using System.Drawing;

[Serializable]
internal class LabeledShape : Annotation
{
    private bool value;
    private float size;

    public LabeledShape(PointF origin, string text, float size) : base(origin, text)
    {
        this.size = size;
    }

    public override void Accept(ElementVisitor visitor)
    {
        if (IsDisplayed())
        {
            visitor.Visit(this);
        }
    }

    public override RectangleF BoundingBox
    {
        // For example, origin (2,3) with size 10 gives the rectangle (2,3,10,10).
        get { return new RectangleF(Origin, new SizeF(Size, Size)); }
    }

    public bool Value
    {
        get { return this.value; }
        set { this.value = value; }
    }

    public float Size
    {
        get { return this.size; }
        set { this.size = value; }
    }
}
