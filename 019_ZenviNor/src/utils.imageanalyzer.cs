/*
 * Static registry of image handlers. The static constructor starts with an empty list and asks the
 * bootstrapper to load an assembly under the image-handler key. Lookups scan from the last
 * registration back, so a later handler that can decode an image wins over earlier ones. LoadImage
 * converts with the handler it finds and returns null when none matches.
 */
using System;
using System.Collections.Generic;

internal static class ImageHandlerRegistry3
{
    private static readonly List<ImageHandlerBase> handlers;

    static ImageHandlerRegistry3()
    {
        handlers = new List<ImageHandlerBase>();
        Bootstrapper.LoadAssembly(ConfigKey.ImageHandlers);
    }

    public static List<ZenviNor.FileFormat> GetSupportedFormats()
    {
        List<ZenviNor.FileFormat> list = new List<ZenviNor.FileFormat>();
        foreach (ImageHandlerBase item in handlers)
        {
            // Formats are joined in registration order, and a format listed by several handlers
            // appears more than once.
            list.AddRange(item.GetSupportedFormats());
        }

        return list;
    }

    public static ImageHandlerBase[] GetHandlers()
    {
        return handlers.ToArray();
    }

    public static ImageHandlerBase FindHandler(ZenviNor.Image image)
    {
        for (int num = handlers.Count - 1; num >= 0; num--)
        {
            ImageHandlerBase handler = handlers[num];
            if (handler.CanDecode(image))
            {
                return handler;
            }
        }

        return null;
    }

    public static IRangeSet LoadImage(ZenviNor.Image image, int index)
    {
        IRangeSet result = null;
        ImageHandlerBase handler = FindHandler(image);
        if (handler != null)
        {
            result = handler.Convert(image, index);
        }

        return result;
    }

    public static void RegisterHandler(ImageHandlerBase imageHandler)
    {
        if (imageHandler == null)
        {
            throw new ArgumentNullException("imageHandler");
        }
        handlers.Add(imageHandler);
    }

    public static void UnregisterHandler(ImageHandlerBase imageHandler)
    {
        if (imageHandler == null)
        {
            throw new ArgumentNullException("imageHandler");
        }
        // Removes only the first matching entry; a handler that was never registered is ignored
        // without error.
        handlers.Remove(imageHandler);
    }
}
