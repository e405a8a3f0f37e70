/*
 * Two CMX visitors over a spec passed to their base constructors and read through the inherited
 * source and state members. One paints the spec's first raster image into its bounding box with a
 * VectorRenderer, wrapping the draw in a pushed canvas when the spec's matrix is not the identity.
 * The other measures a text block's visible characters, maps the corners of their union through
 * the text matrix, and widens the caller's running box by the outline width.
 */
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxImageRenderer : CmxVisitor<CmxImageSpec>
{
    public CmxImageRenderer(CmxImageSpec spec) : base(spec)
    {
    }

    public override void Paint(VectorRenderer commands)
    {
        RectangleF bounds = this.source.BoundBox;
        float width = bounds.Width;
        // The spec must hold at least one image; only the first is painted.
        CmxRasterImage image = this.source.Images[0];
        image.dksf();
        // When dkqs() holds, the height keeps the image's aspect ratio at the box width: a
        // 100-wide box with a 400 by 200 image gives 50. Otherwise the box height is used.
        float height = this.source.dkqs() ? width * (float)image.Height / (float)image.Width : this.source.BoundBox.Height;
        PointF topLeft = this.source.BoundBox.Location;
        // CMX3 images keep the box location as the top-left; other images start one drawn height
        // above it.
        topLeft = this.source.IsCmx3Image
            ? new PointF(topLeft.X, topLeft.Y)
            : new PointF(topLeft.X, topLeft.Y - height);

        if (this.source.Matrix.ToGdiMatrix().IsIdentity)
        {
            commands.DrawImage(topLeft, new SizeF(width, height), this.source);
        }
        else
        {
            Transform2D paintCommand = MatrixExtensions2.ToMatrixData(this.source.Matrix);
            commands.PushCanvas(paintCommand);
            commands.DrawImage(topLeft, new SizeF(width, height), this.source);
            commands.ApplyStyles();
        }

        if (image.dksb().dqlj)
        {
            image.dksg();
        }
    }
}

internal sealed class TextBlockBoundsCalculator : BoundsCalculator2<CmxTextBlockSpec>
{
    public TextBlockBoundsCalculator(CmxTextBlockSpec spec) : base(spec)
    {
    }

    public override void VisitOutline(CmxOutline o, ref PointF topLeft, ref PointF bottomRight, ref bool anyPointsRegistered)
    {
        Font font = this.state.Font;

        RectangleF bounds = RectangleF.Empty;

        for (int index = 0; index < this.state.Text.Length; index++)
        {
            char currentCharacter = this.state.Text[index];
            // Whitespace and control characters add nothing to the bounds, though their indexes
            // still select entries in CharLocations.
            if (char.IsWhiteSpace(currentCharacter) || char.IsControl(currentCharacter))
            {
                continue;
            }

            string currentCharacterInString = this.state.Text.Substring(index, 1);
            PointF charLocation = this.state.CharLocations[index];
            // Each glyph box is moved up by a quarter of the font size, so a 12-point font shifts
            // it by 3.
            PointF fixedCharLocation = new PointF(charLocation.X, charLocation.Y - font.Size / 4.0f);
            SizeF charDimensions = Graphics.dnzz(font, currentCharacterInString);

            // RectangleF.IsEmpty is also true for zero width or height, so such a box is replaced
            // by the next character's box instead of being merged with it.
            if (bounds.IsEmpty)
            {
                bounds = new RectangleF(fixedCharLocation, charDimensions);
            }
            else
            {
                bounds = bounds.UnionWith(new RectangleF(fixedCharLocation, charDimensions));
            }
        }

        if (bounds.IsEmpty)
        {
            // With no measured characters the ref arguments and anyPointsRegistered are left as
            // they were.
            return;
        }

        PointF[] points = new PointF[4];
        points[0] = new PointF(bounds.X, bounds.Y);
        points[1] = new PointF(bounds.Right, bounds.Y);
        points[2] = new PointF(bounds.Right, bounds.Bottom);
        points[3] = new PointF(bounds.X, bounds.Bottom);

        this.state.Matrix.TransformPoints(points);

        // A null outline adds no line width to the corners.
        float lineWidth = o != null ? o.LineWidth : 0.0f;
        foreach (PointF charPoint in points)
        {
            ClampMaximum(ref topLeft, charPoint.X, charPoint.Y, lineWidth);
            ClampMinimum(ref bottomRight, charPoint.X, charPoint.Y, lineWidth);
        }

        anyPointsRegistered = true;
    }
}
