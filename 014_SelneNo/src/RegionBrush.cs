/*
 * Fills a Region with a brush through GDI+. Both GetClipBounds and RenderRaster convert the stored
 * region into a System.Drawing.Region on every call and dispose it afterwards. Equality requires
 * the same runtime type, equal base state and equal regions, and the hash code combines the base
 * hash with the region's.
 */
using System;
using SelneNo;
using SelneNo.Extensions;


internal sealed class RegionBrush : BrushedDrawOperation
{
    private Region region;


    public RegionBrush()
    {
    } //end RegionBrush.RegionBrush()


    public Region GetRegion()
    {
        return region;
    } //end RegionBrush.GetRegion()


    public void SetRegion(Region value)
    {
        region = value;
    } //end RegionBrush.SetRegion(Region value)


    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // Objects of any other runtime type are never equal, even when their base state matches.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((RegionBrush)obj);
    } //end RegionBrush.Equals(object obj)


    public override int GetHashCode()
    {
        // Multiplying by 397 before the XOR mixes the base hash; a null region contributes 0.
        int num = base.GetHashCode() * 397;
        Region region = this.region;
        return num ^ ((region != null) ? region.GetHashCode() : 0);
    } //end RegionBrush.GetHashCode()


    public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
    {
        System.Drawing.RectangleF bounds;
        // The converted region is disposed once its bounds, in the graphics' units, have been
        // read.
        using (System.Drawing.Region gdiRegion = RegionExtensions.ToGdiRegion(region))
        {
            bounds = gdiRegion.GetBounds(graphics);
        }

        return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
    } //end RegionBrush.GetClipBounds(Graphics graphics)


    protected override void RenderRaster(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
    {
        // The local name hides the field, so the field is reached through this.
        using (System.Drawing.Region region = RegionExtensions.ToGdiRegion(this.region))
        {
            graphics.FillRegion(brush, region);
        }
    } //end RegionBrush.RenderRaster(RasterImage image, Bitmap bitmap, Graphics graphics, Brush brush)


    private bool EqualsCore(RegionBrush other)
    {
        // The static object.Equals treats two null regions as equal and one null region as
        // unequal.
        return base.Equals(other) && Equals(region, other.region);
    } //end RegionBrush.EqualsCore(RegionBrush other)
} //end class RegionBrush
