/*
 * Detects and loads CF2 images from a StreamContainer: CanLoad probes the header, and Load reads a
 * full CF2Image with Cf2ImageReader.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.CF2;

internal sealed class Cf2ImageLoader : IImageLoader2
{
    /// <summary>
    /// Runs once before first use and registers this loader's entry with HandlerRegistry2.
    /// </summary>
    static Cf2ImageLoader()
    {
        HandlerRegistry2.RegisterEntry(5, 666, 666, 358072190);
    }

    public bool CanLoad(StreamContainer container, LoadOptions options)
    {
        bool result = false;
        // The stream is rewound before and after probing, so Load reads from the start; any
        // exception during the probe counts as not loadable.
        container.SeekBegin();
        try
        {
            var reader = new Cf2ImageReader(container.Stream);
            result = reader.IsValidHeader();
        }
        catch (Exception)
        {
        }

        container.SeekBegin();
        return result;
    }

    public Image Load(StreamContainer container, LoadOptions options)
    {
        try
        {
            HandlerRegistry2.DisposeStream<CF2Image>(container, 5);
            var image = new CF2Image();
            var reader = new Cf2ImageReader(container.Stream);
            reader.ReadImage(image);
            return image;
        }
        catch (Exception ex)
        {
            // A CadException passes through unchanged, and any other failure becomes an
            // invalid-format error for Cf2.
            if (ex is CadException)
            {
                throw;
            }

            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }
    }
}
