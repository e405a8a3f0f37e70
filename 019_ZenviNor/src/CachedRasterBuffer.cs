using System;
using System.Runtime.CompilerServices;
using ZenviNor;

/// <summary>
/// Abstract class for all TIFF content managers.
/// 
/// </summary>
internal abstract partial class CachedRasterBuffer : DisposableObject, IRegionFiller, IDataHolder
{
    /// <summary>
    /// The TIFF standart size for the content.
    /// 
    /// </summary>
    private readonly Size standardSize;

    /// <summary>
    /// A necessary number of bits to store one pixel.
    /// 
    /// </summary>
    private readonly int pixelDepth;

    /// <summary>
    /// Binary content stream.
    /// 
    /// </summary>
    private StreamContainer stream;

    /// <summary>
    /// The TIFF normalized content (if the binary content is normalized).
    /// 
    /// </summary>
    private PixelBuffer8<int> normalizedContent;

    /// <summary>
    /// A null value falls back to CacheNode.Root in GetData.
    /// </summary>
    private CacheNode data;

    /// <summary>
    /// Contains a logical value that indicates whether the content was initialized.
    /// 
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Initializes a new instance with specified size and pixel depth.
    /// 
    /// </summary>
    /// <param name="standardSize">The size of image content.
    /// </param><param name="pixelDepth">The size of image pixel in bits.
    /// </param>
    protected CachedRasterBuffer(Size standardSize, int pixelDepth)
    {
        this.standardSize = standardSize;
        this.pixelDepth = pixelDepth;
    }

    public PixelBuffer8<int> GetPixels()
    {
        // The content is built lazily on first access to the pixels or the stream.
        EnsureInitialized();
        return normalizedContent;
    }

    public StreamContainer GetStream()
    {
        EnsureInitialized();
        return stream;
    }

    /// <summary>
    /// Gets the TIFF standart size for the content.
    /// 
    /// </summary>
    public Size GetSize()
    {
        return standardSize;
    }

    [SpecialName]
    public CacheNode GetData()
    {
        CacheNode result2 = data;
        if (result2 == null)
        {
            return CacheNode.Root;
        }
        return result2;
    }

    [SpecialName]
    public void SetData(CacheNode value)
    {
        data = value;
    }

    public abstract void FillRegion(ZenviNor.Rectangle a, int[] b, ZenviNor.Point c, ZenviNor.Point d);

    /// <summary>
    /// Either buffer may still be null if content was never initialised.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (normalizedContent != null)
        {
            normalizedContent.Dispose();
        }
        if (stream != null)
        {
            stream.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private static StreamContainer CreateFilledStream(int count, int fillValue)
    {
        // Allocates 4 bytes per pixel, counted in long.
        StreamContainer result2 = StreamCache.CreateStream((long)count * 4);
        result2.SeekBegin();
        // A zero fill needs no writes, which relies on the new stream starting zeroed. For other
        // values, each 4-byte word is written in machine byte order.
        if (fillValue != 0)
        {
            byte[] bytes = BitConverter.GetBytes(fillValue);
            while (result2.Position < result2.Length)
            {
                result2.Write(bytes, 0, 4);
            }
            result2.SeekBegin();
        }
        return result2;
    }

    private void EnsureInitialized()
    {
        if (initialized)
        {
            return;
        }
        // The flag is set before creation, so a failure will not be retried on the next call.
        initialized = true;
        normalizedContent = CreateNormalizedContent(standardSize, pixelDepth, GetData());
        // When no normalised content is produced, an integer stream is used instead, filled with
        // the pixel depth value.
        if (normalizedContent == null)
        {
            int num2 = standardSize.Width * standardSize.Height;
            stream = CreateFilledStream(num2, pixelDepth);
        }
    }
}
