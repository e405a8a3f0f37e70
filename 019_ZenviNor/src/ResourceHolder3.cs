/*
 * Owns a raster image and a render bridge, which subclasses set through the protected setters,
 * plus a pixel point fixed at construction. The point's X and Y are exposed as source start and
 * end.
 */
using System;

internal class ResourceHolder3 : IDisposable
{
    private RasterImage3 primary;
    private RenderBridge secondary;
    private PixelPoint source;
    public ResourceHolder3(PixelPoint value)
    {
        SetSource(value);
    }
    public RasterImage3 GetPrimary()
    {
        return primary;
    }
    protected void SetPrimary(RasterImage3 value)
    {
        primary = value;
    }
    public RenderBridge GetSecondary()
    {
        return secondary;
    }
    protected void SetSecondary(RenderBridge value)
    {
        secondary = value;
    }
    public PixelPoint GetSource()
    {
        return source;
    }
    private void SetSource(PixelPoint value)
    {
        source = value;
    }
    public int GetSourceStart()
    {
        return GetSource().GetX();
    }
    public int GetSourceEnd()
    {
        return GetSource().GetY();
    }
    /// <summary>
    /// Both parts must be set before disposal. The bridge is disposed before the image.
    /// </summary>
    public void Dispose()
    {
        GetSecondary().Dispose();
        GetPrimary().Dispose();
    }
}
