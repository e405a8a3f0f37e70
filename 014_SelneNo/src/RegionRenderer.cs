/// <summary>
/// Delegates region rendering to a Resources invoker, passing itself and every argument.
/// </summary>
internal sealed class RegionRenderer : RasterRegionEditor
{
    public override void RenderRegion(SelneNo.Rectangle a, System.Drawing.Bitmap b, int[] c)
    {
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "\\hu<%1,CVl", new object[] { this, a, b, c });
    }
}
