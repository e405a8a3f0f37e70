/*
 * A fill that holds a Margins value, created on first access by Fill(), and uses it to reposition
 * a drawing object's bounds when painting. ApplyTransform sets clamp wrapping, applies the margins
 * to the object's bounding rectangle, and appends a transform built from that rectangle to the
 * context's matrix. WriteTo emits the margins, wrapped in a named element, through the visitor's
 * writer.
 */
using ZenbeMex.Math;
using System;

internal sealed class ShapeFill : IFill
{
    public ShapeFill()
    {
    }

    /// <summary>
    /// Margins are cloned only when set, so a copy of an untouched fill also starts with none.
    /// </summary>
    public IFill Clone()
    {
        ShapeFill second = new ShapeFill();
        if (this.fill != null)
        {
            second.fill = this.fill.Clone();
        }
        return second;
    }

    public override bool Equals(object other)
    {
        if (other == this)
        {
            return true;
        }
        if (!ObjectComparer.byjo(this, other))
        {
            return false;
        }
        return object.Equals(((ShapeFill)other).Fill(), this.Fill());
    }

    /// <summary>
    /// Fill() creates an empty Margins when none exists, so Equals and GetHashCode may allocate,
    /// and untouched fills compare and hash by their fresh empty margins.
    /// </summary>
    public override int GetHashCode()
    {
        return this.Fill().GetHashCode();
    }

    public void ApplyTransform(GraphicsContext context, DrawingObject drawingObject, ImageInfo3 imageInfo)
    {
        context.ecdp(System.Drawing.Drawing2D.WrapMode.Clamp);
        System.Drawing.RectangleF rectangle = PointConverter.dorx(drawingObject.fbbk());
        System.Drawing.RectangleF rectangleF = this.Fill().ApplyTo(rectangle);
        // With non-zero margins, the rectangle's origin is passed through PointConverter.dosw
        // before use.
        if (!this.Fill().IsZero())
        {
            int num = PointConverter.dosw(rectangleF.X);
            int num1 = PointConverter.dosw(rectangleF.Y);
            rectangleF = new System.Drawing.RectangleF((float)num, (float)num1, rectangleF.Width, rectangleF.Height);
        }
        // When MathUtil.adyg reports true for the width or height, the context's matrix is left
        // unchanged.
        if (MathUtil.adyg(rectangleF.Width) || MathUtil.adyg(rectangleF.Height))
        {
            return;
        }
        TransformMatrix matrix = TransformMatrix.cdov(context.cwpr(), rectangleF);
        context.ecdp().cdov(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    public void WriteTo(ElementVisitor visitor)
    {
        IElementWriter2 stream = visitor.bluf();
        bool flag = visitor.bluh() == ContentKind.dbkd;
        stream.brdo(StringTable.cgza(1247250717));
        XmlHelper2.epnw(this.Fill(), StringTable.cgza(1247024265), StringTable.cgza(1247250701), true, stream, flag);
        stream.brdp(StringTable.cgza(1247250717));
    }

    public FillKind Kind
    {
        get { return FillKind.bnvk; }
    }

    internal Margins Fill()
    {
        if (this.fill == null)
        {
            this.fill = new Margins();
        }

        return this.fill;
    }

    internal void SetFill(Margins value)
    {
        this.fill = value;
    }

    bool IFill.aqfv()
    {
        // Reads the field directly so the check does not create Margins; the result is true only
        // when margins are set and not zero.
        return this.fill != null && !this.fill.IsZero();
    }

    private Margins fill;
}
