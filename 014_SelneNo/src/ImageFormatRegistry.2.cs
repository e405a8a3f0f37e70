using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using System.IO;
[Label]
internal static class ImageFormatRegistry
{
    private static readonly System.Collections.Generic.List<ImageLoaderBase> handlers;
    private static readonly ContainerBlockLoader fallbackHandler;
    /// <summary>
    /// Detection walks this list from the end, so handlers added later take priority over earlier
    /// ones.
    /// </summary>
    static ImageFormatRegistry()
    {
        handlers = new System.Collections.Generic.List<ImageLoaderBase>();
        fallbackHandler = new ContainerBlockLoader();
        handlers.Add(new FontFileLoader2());
        handlers.Add(new PngHandler());
        handlers.Add(new SignatureFormatHandler());
        handlers.Add(new ImageHeaderHandler());
        handlers.Add(new PsdLoader3());
        handlers.Add(new PsdLoader2());
        handlers.Add(new RecordHeaderReader());
        handlers.Add(new PsdImageLoader3());
        handlers.Add(new SignatureImageLoader());
        handlers.Add(new ChunkedImageLoader2());
        handlers.Add(new PsdResourceReader());
        handlers.Add(new DjvuHandler());
        handlers.Add(new LinkedLayerFactory());
        handlers.Add(new LinkResourceFactory());
        handlers.Add(new DwgHandler());
        handlers.Add(new EmfPlusImageHandler());
        handlers.Add(new SignatureLoader());
        handlers.Add(new PsdImageHandler());
        handlers.Add(new SignatureFormatHandler3());
        handlers.Add(new ImageFormatHandler());
        handlers.Add(new PsdLoader());
        handlers.Add(new TgaHandler());
        handlers.Add(new BlockImageHandler());
        handlers.Add(new SignatureFormatHandler2());
        handlers.Add(new PsdFormatHandler());
        handlers.Add(new SignedHeaderLoader());
        handlers.Add(new RecordDetector());
        handlers.Add(new HeaderSignatureHandler());
        handlers.Add(new ResourceFormatHandler());
        handlers.Add(new SignedBlockReader());
        // PsdImageLoader3 is registered twice, so it is probed twice during detection.
        handlers.Add(new PsdImageLoader3());
        handlers.Add(new PsdImageLoader2());
        handlers.Add(new SignatureDetector());
        handlers.Add(new DataSignatureReader());
        handlers.Add(new ContainerLoader());
        handlers.Add(new PsdBlockReader3());
        handlers.Add(new PsdImageLoader());
        handlers.Add(new MagicHeaderHandler());
        handlers.Add(new PsdImageLoader5());
        handlers.Add(new PsdHeaderParser());
        handlers.Add(new BinaryHeaderLoader());
        handlers.Add(new BinaryFormatFactory());
        handlers.Add(new SignatureHandler());
        handlers.Add(new ChunkedImageLoader());
        handlers.Add(new SvgzHandler());
        handlers.Add(new ImageSignatureLoader());
    }

    /// <summary>
    /// Gets the registered handlers.
    /// </summary>
    /// <returns>The registered handlers.</returns>
    public static ImageLoaderBase[] GetHandlers()
    {
        return handlers.ToArray();
    }

    /// <summary>
    /// Gets a handler by its class name.
    /// </summary>
    /// <param name="name">The class name.</param>
    /// <returns>Handler instance or Null.</returns>
    public static ImageLoaderBase FindHandlerByName(string name)
    {
        ImageLoaderBase result = null;
        // Scans from the end and stops at the first match. The latest registered match is
        // returned, and null when nothing matches.
        for (int i = handlers.Count - 1; i >= 0; i--)
        {
            ImageLoaderBase handler = handlers[i];
            if (handler.GetType().Name == name)
            {
                result = handler;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the handler that recognizes the given stream.
    /// </summary>
    /// <param name="stream">The stream with the image data.</param>
    /// <param name="length">The data length.</param>
    /// <returns>The matching handler, or the fallback handler when none matches.</returns>
    public static ImageLoaderBase DetectHandler(System.IO.Stream stream, int length)
    {
        ImageLoaderBase result = null;
        var container = new StreamContainer(stream);
        try
        {
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                ImageLoaderBase handler = handlers[i];
                container.SeekBegin();
                if (handler.CanLoad(container, length))
                {
                    result = handler;
                    break;
                }
            }
            // Rewinds again so the caller's following Load starts at the beginning.
            container.SeekBegin();
        }
        finally
        {
            container.Dispose();
        }
        if (result == null)
        {
            result = fallbackHandler;
        }
        return result;
    }

    /// <summary>
    /// Loads the image with the handler that recognizes the stream.
    /// </summary>
    /// <param name="stream">The stream containing the image data.</param>
    /// <param name="length">The data length.</param>
    /// <returns>The loaded image; otherwise, null.</returns>
    public static ImageHeaderBase LoadImage(System.IO.Stream stream, int length)
    {
        // DetectHandler never returns null, so the null check below always passes.
        ImageHeaderBase image = null;
        ImageLoaderBase handler = DetectHandler(stream, length);
        if (handler != null)
        {
            var container = new StreamContainer(stream);
            try
            {
                image = handler.Load(container, length);
            }
            finally
            {
                container.Dispose();
            }
        }
        return image;
    }

    /// <summary>
    /// Registers the specified handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RegisterHandler(ImageLoaderBase handler)
    {
        if (handler == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522742546));
        }
        // Appending places this handler ahead of all existing ones during detection.
        handlers.Add(handler);
    }

    /// <summary>
    /// Unregisters the specified handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void UnregisterHandler(ImageLoaderBase handler)
    {
        if (handler == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522742535));
        }
        handlers.Remove(handler);
    }

    /// <summary>
    /// Removes the optional handler when the default options do not enable it.
    /// </summary>
    internal static void RemoveThumbnailHandler()
    {
        var options = new ExtendedLoadOptions();
        for (int i = 0; i < handlers.Count; i++)
        {
            if (handlers[i] is PsdImageLoader && !options.IsSkipHeader())
            {
                handlers.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Replaces the optional handler according to the given options.
    /// </summary>
    /// <param name="options">The load options.</param>
    internal static void ApplyThumbnailSetting(ExtendedLoadOptions options)
    {
        for (int i = 0; i < handlers.Count; i++)
        {
            if (handlers[i] is PsdImageLoader)
            {
                handlers.RemoveAt(i);
                break;
            }
        }
        if (options.IsSkipHeader())
        {
            var loader = new PsdImageLoader();
            loader.SetDirectStream(options.IsValidateChecksum());
            handlers.Add(loader);
        }
    }
}
