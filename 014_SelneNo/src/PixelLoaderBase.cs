/*
 * Base class for pixel loaders that report 64 bits per pixel and keep a lazily built cache of
 * 64-bit pixels. The first call to GetPixelCache or GetCacheStream builds the cache through
 * CreatePixelCache. If that yields null, a stream of width * height 8-byte values set to the fill
 * color is made instead, so at most one of the two is non-null. The base class receives the fill
 * color converted to 32-bit ARGB, and both cache objects are disposed with the managed resources.
 */
using SelneNo;

abstract internal partial class PixelLoaderBase : PixelProcessorBase, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader, IPixelSource
{
    private readonly Size size;
    private readonly long fillColor;
    private StreamContainer cacheStream;
    private BufferedList<long> pixelCache;
    private bool cacheInitialized = false;
    
    protected PixelLoaderBase(Size size, long fillColor)
        : base(size, ColorConversion4.ToArgb32(fillColor))
    {
        this.size = size;
        this.fillColor = fillColor;
    }
    
    
    public abstract override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end);
    
    public abstract void Process64(Rectangle pixelsRectangle, long[] pixels, Point start, Point end);
    
    public override int GetBitsPerPixel()
    {
        return 64;
    }
    
    public BufferedList<long> GetPixelCache()
    {
        EnsureCache();
        return this.pixelCache;
    }
    
    public StreamContainer GetCacheStream()
    {
        EnsureCache();
        return this.cacheStream;
    }
    
    public Size GetSize()
    {
        return this.size;
    }
    
    protected override void ReleaseManagedResources()
    {
        if (pixelCache != null)
        {
            pixelCache.Dispose();
        }
        
        if (this.cacheStream != null)
        {
            this.cacheStream.Dispose();
        }
        
        base.ReleaseManagedResources();
    }
    
    private static StreamContainer CreateFilledStream(int pixelCount, long fillValue)
    {
        // The size is computed as a long so 8 bytes per pixel cannot overflow int: 30000 by 30000
        // pixels need 7.2 billion bytes.
        StreamContainer stream = Cache.AllocateStream((long)pixelCount * 8);
        stream.SeekBegin();
        // A zero fill writes nothing and leaves the stream as allocated.
        if (fillValue != 0)
        {
            byte[] bytes = System.BitConverter.GetBytes(fillValue);
            // Each pass writes 8 bytes, and since the length is a multiple of 8 the loop stops
            // exactly at the end; the stream is then rewound for reading.
            while (stream.Position < stream.Length)
            {
                stream.Write(bytes, 0, 8);
            }
            
            stream.SeekBegin();
        }
        
        return stream;
    }
    
    private void EnsureCache()
    {
        if (this.cacheInitialized)
        {
            return;
        }
        
        // The flag is set before the build, so the cache is attempted once and later calls return
        // whatever the first attempt produced.
        cacheInitialized = true;
        pixelCache = CreatePixelCache(this.size, this.fillColor, MemoryMgr);
        
        if (pixelCache == null)
        {
            int pixelCount = size.Width * size.Height;
            this.cacheStream = CreateFilledStream(pixelCount, fillColor);
        }
    }
}
