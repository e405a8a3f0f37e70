using System;
using System.Collections.Generic;

[TagAttribute]
internal static class RendererRegistry
{
    internal delegate IImageCodec RenderHandler(ImageBase2 image, RasterMode rasterMode, string format);

    /// <summary>
    /// Keyed by exact runtime type. It is a plain Dictionary with no locking.
    /// </summary>
    static readonly Dictionary<Type, RenderHandler> RenderingDictionary;

    /// <summary>
    /// Initializes static members of the <see cref="RendererRegistry"/> class.
    /// </summary>
    static RendererRegistry()
    {
        // The dictionary has to exist before the initializer runs, because anything it registers
        // goes through Register.
        RenderingDictionary = new Dictionary<Type, RenderHandler>();
        ReflectiveLoader.InvokeInitializer(ProviderKind.Renderers);
    }

    /// <summary>
    ///  Creates renderer for an object
    /// </summary>
    /// <param name="image">Object to create renderer for</param>
    /// <param name="rasterMode">Raster mode</param>
    /// <param name="format">String representation of image format</param>
    /// <returns>Returns a new instance of renderer class, or null when none is registered</returns>
    public static IImageCodec Render(ImageBase2 image, RasterMode rasterMode, string format)
    {
        // Only the exact runtime type is looked up, so a subclass of a registered type finds no
        // renderer. A null image throws here.
        var recordType = image.GetType();
        RenderHandler creator = null;
        if (!RenderingDictionary.TryGetValue(recordType, out creator))
        {
            // An unregistered type gives null rather than an exception, so callers must check for
            // it.
            return null;
        }

        return creator(image, rasterMode, format);
    }

    /// <summary>
    /// Registers renderers for known types
    /// </summary>
    /// <param name="type">Type to relate a renderer</param>
    /// <param name="factoryMethod">Pointer to the renderer creator function</param>
    public static void Register(Type type, RenderHandler factoryMethod)
    {
        if (factoryMethod == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937563));
        }

        if (type == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937582));
        }
        // Registering the same type twice throws ArgumentException from Add; call Unregister first
        // to replace a renderer.
        RenderingDictionary.Add(type, factoryMethod);
    }

    /// <summary>
    ///  Unregisters renderers for known types
    /// </summary>
    /// <param name="type">Type to relate a renderer</param>
    public static void Unregister(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937573));
        }
        // Removing a type that was never registered does nothing.
        RenderingDictionary.Remove(type);
    }
}
