using System.Collections.Generic;
using DraneZo.Devices;
using GalnoRas.Watermark.Contents.Pdf;

/// <summary>
/// One device per format, shared by all callers across threads.
/// </summary>
internal sealed class ImageDeviceCache
{
    /// <summary>
    /// Volatile, so a reader outside the lock sees a fully built instance.
    /// </summary>
    private static volatile ImageDeviceCache Instance;

    private readonly IDictionary<PdfImageConversionFormat, ImageDevice> cache;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDeviceCache" /> class.
    /// </summary>
    private ImageDeviceCache()
    {
        this.cache = new Dictionary<PdfImageConversionFormat, ImageDevice>
        {
            { PdfImageConversionFormat.Jpeg, new JpegDevice() },
            { PdfImageConversionFormat.Gif, new GifDevice() },
            { PdfImageConversionFormat.Png, new PngDevice() }
        };
    }

    private static readonly object SyncRootInstance = new object();

    /// <summary>
    /// Gets the image device for the specified format.
    /// </summary>
    /// <param name="format">The format.</param>
    internal static ImageDevice GetDevice(PdfImageConversionFormat format)
    {
        // Double-checked locking creates the cache once without taking the lock on every call.
        if (Instance == null)
        {
            lock (SyncRootInstance)
            {
                if (Instance == null)
                {
                    Instance = new ImageDeviceCache();
                }
            }
        }

        // Formats other than Jpeg, Gif and Png throw KeyNotFoundException.
        return Instance.cache[format];
    }
}
