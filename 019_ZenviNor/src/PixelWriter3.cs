/*
 * Abstract base for pixel writers that accept int or byte pixel arrays and hold one cache node;
 * Dispose calls Dispose(true) and then suppresses finalization.
 */
using System;

internal abstract partial class PixelWriter3 : TiffRasterBase, IDataHolder, IDisposable
{
    private bool disposed;
    private CacheNode data;
    public abstract void WritePixels(int[] pixels, ZenviNor.Rectangle bounds, IPanelView panel);
    public abstract void WritePixels(byte[] pixels, ZenviNor.Rectangle bounds, IPanelView panel, RenderOptions6 options);
    public CacheNode GetData() => this.data;
    public void SetData(CacheNode pointList) => this.data = pointList;
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize((object)this);
    }

    /// <summary>
    /// Empty hook that subclasses may override.
    /// </summary>
    protected virtual void ReleaseResources()
    {
    }
}
