/// <summary>
/// Draws the owner rectangle centred on CenterX/CenterY, with equal corner radii when Radius is
/// positive, rotated about its centre when Angle is non-zero.
/// </summary>
internal sealed class RectangleSpecWriter : CmxVisitor<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec>
{
    public override void Visit(CmxRenderContext context)
    {
        // Top-left is centre minus half the size: centre (10, 20), size 4 by 6 gives (8, 17).
        SelneNo.RectangleF rectangle = new SelneNo.RectangleF(this.owner.CenterX - this.owner.Width / 2.0F, this.owner.CenterY - this.owner.Height / 2.0F, this.owner.Width, this.owner.Height);
        SelneNo.SizeF radius = this.owner.Radius > 0.0F ? new SelneNo.SizeF(this.owner.Radius, this.owner.Radius) : SelneNo.SizeF.Empty;
        context.yac(rectangle);

        if (this.owner.Angle == 0.0F)
        {
            context.bpmw(rectangle, radius);
            return;
        }

        TransformMatrix matrix = new TransformMatrix();
        matrix.bont((float)AngleConverter.bpcz(this.owner.Angle), new System.Drawing.PointF(this.owner.CenterX, this.owner.CenterY), System.Drawing.Drawing2D.MatrixOrder.Append);
        context.xzw(matrix);
        context.bpmw(rectangle, radius);
        context.xzx();
    }
}
