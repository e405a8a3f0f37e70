/*
 * Draws an image as a tiling pattern cell whose size and content follow the brush's WrapMode. Tile
 * and Clamp draw the image once. TileFlipX and TileFlipY add a mirrored copy in a second column or
 * row, doubling the cell in that direction, and TileFlipXY draws four copies in a two-by-two cell.
 * For Clamp, the cell is sized to cover the brush bounds mapped through transform.aqcd().aqce,
 * computed once and then cached.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Drawing;

internal sealed class TileBrush : PdfTilingPatternBase
{
    private readonly byte[] imageData;
    private readonly int imageWidth;
    private readonly int imageHeight;
    private readonly TransformMatrix transform;
    private readonly System.Drawing.Drawing2D.WrapMode wrapMode;
    private readonly System.Drawing.RectangleF bounds;
    /// <summary>
    /// Guards clampSize so ComputeClampSize runs at most once.
    /// </summary>
    private bool clampSizeComputed;

    private System.Drawing.Size clampSize = System.Drawing.Size.Empty;

    public TileBrush(FormFieldContext context, ElementNode5 element, System.Drawing.RectangleF bounds, TransformMatrix matrix)
     : base(context, matrix)
    {
        this.transform = element.bwhe();
        this.wrapMode = element.bwhf();
        this.bounds = bounds;
        this.imageData = element.bfec();
        // Width and height come from decoding the same bytes stored in imageData.
        var metrics = ImageDecoder.bywc(element.bfec());
        this.imageWidth = metrics.GetWidth();
        this.imageHeight = metrics.GetHeight();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int PatternWidth()
    {
        // The cell is twice the image width when the image is mirrored horizontally, and one image
        // width otherwise.
        switch (wrapMode)
        {
            case System.Drawing.Drawing2D.WrapMode.Tile:
            case System.Drawing.Drawing2D.WrapMode.TileFlipY:
                return imageWidth;

            case System.Drawing.Drawing2D.WrapMode.TileFlipX:
            case System.Drawing.Drawing2D.WrapMode.TileFlipXY:
                return imageWidth * 2;

            case System.Drawing.Drawing2D.WrapMode.Clamp:
                // Clamp uses the cached size that covers the transformed bounds instead of the
                // image size.
                return this.GetClampSize().Width;

            default:
                throw new System.InvalidOperationException("Not supported brush wrap mode.");
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int PatternHeight()
    {
        switch (wrapMode)
        {
            case System.Drawing.Drawing2D.WrapMode.Tile:
            case System.Drawing.Drawing2D.WrapMode.TileFlipX:
                return imageHeight;

            case System.Drawing.Drawing2D.WrapMode.TileFlipY:
            case System.Drawing.Drawing2D.WrapMode.TileFlipXY:
                return imageHeight * 2;

            case System.Drawing.Drawing2D.WrapMode.Clamp:
                return this.GetClampSize().Height;

            default:
                throw new System.InvalidOperationException("Not supported brush wrap mode.");
        }
    }

    /// <summary>
    /// The number and placement of DrawTile calls match the cell size reported by PatternWidth and
    /// PatternHeight for the same mode.
    /// </summary>
    protected override void __n991375e5dabef477e2e3aa8a()
    {
        switch (wrapMode)
        {
            case System.Drawing.Drawing2D.WrapMode.Tile:
            case System.Drawing.Drawing2D.WrapMode.Clamp:
                DrawTile(this.CreateBaseTransform());
                break;

            case System.Drawing.Drawing2D.WrapMode.TileFlipX:
                DrawTile(this.CreateBaseTransform());
                DrawTile(this.CreateFlipXTransform());
                break;

            case System.Drawing.Drawing2D.WrapMode.TileFlipY:
                DrawTile(this.CreateBaseTransform());
                DrawTile(this.CreateFlipYTransform());
                break;

            case System.Drawing.Drawing2D.WrapMode.TileFlipXY:
                DrawTile(this.CreateBaseTransform());
                DrawTile(this.CreateFlipXTransform());
                DrawTile(this.CreateFlipYTransform());
                DrawTile(this.CreateFlipXYTransform());
                break;

            default:
                throw new System.InvalidOperationException("Not supported brush wrap mode.");
        }
    }

    private void DrawTile(TransformMatrix tileTransform)
    {
        // Each call draws the full image bytes, placed by tileTransform and combined with the
        // pattern's matrix.
        this.GetWriter2().bhac(this.imageData, tileTransform, null, this.GetMatrix());
    }

    private System.Drawing.Size ComputeClampSize()
    {
        // Example with a 100-pixel-wide image: a box with Left -20 and Right 60 gives a width of
        // max(20 + 100, 60) = 120, plus 5 = 125. A Left of 10 gives max(10, 60) = 60, plus 5 = 65.
        var box = GeometryHelpers.GetBoundingBox(transform.aqcd().aqce(this.bounds));

        var width = System.Math.Max(box.Left < 0 ? -box.Left + imageWidth : box.Left, box.Right);
        var height = System.Math.Max(box.Top < 0 ? -box.Top + imageHeight : box.Top, box.Bottom);

        return new System.Drawing.Size((int)(width + 5), (int)(height + 5));
    }

    private TransformMatrix CreateBaseTransform()
    {
        // Maps the unit image square onto x 0..w and y h..0. For a 100 by 50 image, unit point
        // (1,1) lands at (100,0).
        return new TransformMatrix(
            this.imageWidth, 0, 0,
            -this.imageHeight, 0, this.imageHeight
        );
    }

    private TransformMatrix CreateFlipXTransform()
    {
        // Mirrors into the second column: unit x 0 maps to 2w and unit x 1 maps to w.
        return new TransformMatrix(
            -this.imageWidth, 0, 0,
            -this.imageHeight, 2 * this.imageWidth, this.imageHeight
        );
    }

    private TransformMatrix CreateFlipYTransform()
    {
        // A positive vertical scale with offset h fills the second row, from h to 2h, mirrored
        // against the base tile.
        return new TransformMatrix(
            this.imageWidth, 0, 0,
            this.imageHeight, 0, this.imageHeight
        );
    }

    private TransformMatrix CreateFlipXYTransform()
    {
        // Combines both mirrors: x runs from 2w down to w and y from h to 2h.
        return new TransformMatrix(
            -this.imageWidth, 0, 0,
            this.imageHeight, 2 * this.imageWidth, this.imageHeight
        );
    }

    private System.Drawing.Size GetClampSize()
    {
        // clampSize starts as Size.Empty and is replaced on first use. The flag is set on every
        // call after the check.
        if (!clampSizeComputed)
        {
            clampSize = ComputeClampSize();
        }
        clampSizeComputed = true;
        return clampSize;
    }
}
