/*
 * Tile fill settings (alignment, wrap mode, X and Y offset and scale) that can be cloned,
 * compared, written to a document and applied to a brush transform. Render applies four steps to
 * the target in order: it sets the wrap mode, then appends the scale, the alignment shift and the
 * offset to the target's matrix, each with MatrixOrder.Append. Reordering these calls changes the
 * resulting transform. Scale defaults to 1 and the offsets to 0.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TextureFill2 : INodeTree
{
    private GridPosition alignment;
    private double offsetX;
    private ShadingStyle wrapMode;
    private double offsetY;
    private double scaleX = 1.0;
    private double scaleY = 1.0;

    public TextureFill2()
    {
    }

    /// <summary>
    /// Copies all six settings into a new instance.
    /// </summary>
    public INodeTree Clone()
    {
        TextureFill2 clone = new TextureFill2();
        clone.Alignment(this.Alignment());
        clone.OffsetX(this.OffsetX());
        clone.ScaleX(this.ScaleX());
        clone.OffsetY(this.OffsetY());
        clone.ScaleY(this.ScaleY());
        clone.WrapMode(this.WrapMode());
        return clone;
    }

    /// <summary>
    /// Alignment and wrap mode must match exactly, while the four numbers are compared with
    /// MathUtil.efpg. obj is cast only after ArgumentGuard.AreEquivalent accepts it.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        if (!ArgumentGuard.AreEquivalent(this, obj))
        {
            return false;
        }
        TextureFill2 other = (TextureFill2)obj;
        return other.Alignment() == this.Alignment()
            && other.WrapMode() == this.WrapMode()
            && MathUtil.efpg(other.OffsetX(), this.OffsetX())
            && MathUtil.efpg(other.ScaleX(), this.ScaleX())
            && MathUtil.efpg(other.OffsetY(), this.OffsetY())
            && MathUtil.efpg(other.ScaleY(), this.ScaleY());
    }

    public override int GetHashCode()
    {
        return 0
            ^ this.Alignment().GetHashCode()
            ^ this.OffsetX().GetHashCode()
            ^ this.ScaleX().GetHashCode()
            ^ this.OffsetY().GetHashCode()
            ^ this.ScaleY().GetHashCode()
            ^ this.WrapMode().GetHashCode();
    }

    public void Render(BrushTarget target, RenderContext6 context, ImageInfo2 image)
    {
        this.ApplyWrapMode(target);
        this.ApplyScale(target, image);
        this.ApplyAlignment(target, context, image);
        this.ApplyOffset(target);
    }

    /// <summary>
    /// Shifts the tile so its scaled image rectangle sits at the chosen spot in the bounds from
    /// cxze, moved to the origin; only scaleX and scaleY size the image here. Example: bounds
    /// 100x50, image 20x10 and scale 2 give dx 30 and dy 15 for Center (50-20, 25-10), dx 60 for
    /// TopRight (100-40), and no shift for TopLeft. An unknown alignment throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void ApplyAlignment(BrushTarget target, RenderContext6 context, ImageInfo2 image)
    {
        RectangleF imageRect = new RectangleF(0f, 0f, (float)image.bezd(), (float)image.beze());
        TransformMatrix scale = new TransformMatrix();
        scale.elfq((float)this.scaleX, (float)this.scaleY, MatrixOrder.Append);
        imageRect = scale.elfp(imageRect);
        PointF imageCenter = GeometryHelper3.evjb(imageRect);
        RectangleF bounds = context.cxze();
        bounds = new RectangleF(0f, 0f, bounds.Width, bounds.Height);
        PointF boundsCenter = GeometryHelper3.evjb(bounds);
        float dx = 0f;
        float dy = 0f;
        switch (this.Alignment())
        {
            case GridPosition.TopLeft:
                break;
            case GridPosition.Top:
                dx = boundsCenter.X - imageCenter.X;
                break;
            case GridPosition.TopRight:
                dx = bounds.Right - imageRect.Right;
                break;
            case GridPosition.Left:
                dy = boundsCenter.Y - imageCenter.Y;
                break;
            case GridPosition.Center:
                dx = boundsCenter.X - imageCenter.X;
                dy = boundsCenter.Y - imageCenter.Y;
                break;
            case GridPosition.Right:
                dy = boundsCenter.Y - imageCenter.Y;
                dx = bounds.Right - imageRect.Right;
                break;
            case GridPosition.BottomLeft:
                dy = bounds.Bottom - imageRect.Bottom;
                break;
            case GridPosition.Bottom:
                dy = bounds.Bottom - imageRect.Bottom;
                dx = boundsCenter.X - imageCenter.X;
                break;
            case GridPosition.BottomRight:
                dy = bounds.Bottom - imageRect.Bottom;
                dx = bounds.Right - imageRect.Right;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        target.byjt().elfp(dx, dy, MatrixOrder.Append);
    }

    /// <summary>
    /// Scales by scaleX and scaleY, then by the factors UnitConverter.dpqy derives from 1.0 and the
    /// image's beyy and beyz values, and appends the result to the target's matrix.
    /// </summary>
    private void ApplyScale(BrushTarget target, ImageInfo2 image)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.elfq((float)this.scaleX, (float)this.scaleY, MatrixOrder.Append);
        matrix.elfq((float)UnitConverter.dpqy(1.0, image.beyy()), (float)UnitConverter.dpqy(1.0, image.beyz()), MatrixOrder.Append);
        target.byjt().elfp(matrix, MatrixOrder.Append);
    }

    /// <summary>
    /// Maps the four ShadingStyle values to Tile, TileFlipX, TileFlipY and TileFlipXY; any other
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    private void ApplyWrapMode(BrushTarget target)
    {
        switch (this.WrapMode())
        {
            case ShadingStyle.None:
                target.byjt(System.Drawing.Drawing2D.WrapMode.Tile);
                return;
            case ShadingStyle.FlipX:
                target.byjt(System.Drawing.Drawing2D.WrapMode.TileFlipX);
                return;
            case ShadingStyle.FlipY:
                target.byjt(System.Drawing.Drawing2D.WrapMode.TileFlipY);
                return;
            case ShadingStyle.FlipXY:
                target.byjt(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                return;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Called last by Render, so this translation by the offsets is appended after every other
    /// step.
    /// </summary>
    private void ApplyOffset(BrushTarget target)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.elfp((float)this.OffsetX(), (float)this.OffsetY(), MatrixOrder.Append);
        target.byjt().elfp(matrix, MatrixOrder.Append);
    }

    /// <summary>
    /// Writes one element containing the offsets as numbers and the scales through
    /// NumberFormatter2.dehy, which gets a flag set when the resolver is CompatMode.Strict. Wrap
    /// mode and alignment go through DrawingEnumMaps, and the element is closed with the same name
    /// it was opened with.
    /// </summary>
    public void WriteTo(IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        bool strict = context.GetResolver() == CompatMode.Strict;
        writer.efsg(StringTable2.Lookup(-2076789026));
        writer.cmuy(StringTable2.Lookup(-2076766703), this.OffsetX());
        writer.cmuy(StringTable2.Lookup(-2076789047), this.OffsetY());
        writer.cmvb(StringTable2.Lookup(-2076789056), NumberFormatter2.dehy(this.ScaleX(), strict));
        writer.cmvb(StringTable2.Lookup(-2076788993), NumberFormatter2.dehy(this.ScaleY(), strict));
        writer.cmvb(StringTable2.Lookup(-2076789002), DrawingEnumMaps.FormatNhi(this.WrapMode()));
        writer.cmvb(StringTable2.Lookup(-2076789021), DrawingEnumMaps.FormatShapeFillKind(this.Alignment()));
        writer.efsh(StringTable2.Lookup(-2076789026));
    }

    public ChoiceSetFourteen GetRoot()
    {
        return ChoiceSetFourteen.Tile;
    }

    internal GridPosition Alignment()
    {
        return this.alignment;
    }

    internal void Alignment(GridPosition value)
    {
        this.alignment = value;
    }

    internal ShadingStyle WrapMode()
    {
        return this.wrapMode;
    }

    internal void WrapMode(ShadingStyle value)
    {
        this.wrapMode = value;
    }

    internal double ScaleX()
    {
        return this.scaleX;
    }

    internal void ScaleX(double value)
    {
        this.scaleX = value;
    }

    internal double ScaleY()
    {
        return this.scaleY;
    }

    internal void ScaleY(double value)
    {
        this.scaleY = value;
    }

    internal double OffsetX()
    {
        return this.offsetX;
    }

    internal void OffsetX(double value)
    {
        this.offsetX = value;
    }

    internal double OffsetY()
    {
        return this.offsetY;
    }

    internal void OffsetY(double value)
    {
        this.offsetY = value;
    }

    bool INodeTree.IsBalanced()
    {
        return false;
    }
}
