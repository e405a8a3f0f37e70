/*
 * Adds a stored brush to a raster rendering step: derived classes supply RenderRaster, and the
 * sealed RenderOnGraphics turns the brush into a GDI+ brush on each call and hands it over.
 * Equality and hashing fold the brush into the base comparison.
 */
using SelneNo;
using SelneNo.Extensions;
using System;
using System.Drawing;

internal abstract class BrushedDrawOperation : RasterRenderer
{
    private SelneNo.Brush brush;

    /// <summary>
    /// The brush passed in is disposed as soon as this call returns, so implementations must not
    /// keep it.
    /// </summary>
    protected abstract void RenderRaster(RasterImage rasterImage, Bitmap targetBitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush);

    protected BrushedDrawOperation()
    {
    }

    public SelneNo.Brush GetBrush()
    {
        return this.brush;
    }

    public void SetBrush(SelneNo.Brush value)
    {
        this.brush = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requires identical runtime types, so two different subclasses never compare equal even
        // when their brushes match.
        if (obj.GetType() != base.GetType())
        {
            return false;
        }
        return this.IsEqualTo((BrushedDrawOperation)obj);
    }

    public override int GetHashCode()
    {
        // A null brush contributes 0, so a brushless operation hashes as the base hash times 397.
        return base.GetHashCode() * 397 ^ (!(this.brush != null) ? 0 : this.brush.GetHashCode());
    }

    protected sealed override void RenderOnGraphics(RasterImage rasterImage, Bitmap targetBitmap, System.Drawing.Graphics graphics)
    {
        // A fresh GDI+ brush is made for every render and disposed afterwards; the stored brush
        // goes to ToGdiBrush with no null check.
        using (System.Drawing.Brush drawingBrush = this.brush.ToGdiBrush())
        {
            this.RenderRaster(rasterImage, targetBitmap, graphics, drawingBrush);
        }
    }

    private bool IsEqualTo(BrushedDrawOperation other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        return object.Equals(this.brush, other.brush);
    }
}
