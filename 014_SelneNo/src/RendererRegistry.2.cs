using System;
using System.Collections.Generic;

/// <summary>
///     Keeps the renderers registered per image type.
/// </summary>
[Label]
internal static class RendererRegistry
{
    /// <summary>
    /// The renderers
    /// </summary>
    private static readonly Dictionary<Type, RenderHandler> Renderers = new Dictionary<Type, RenderHandler>();

    /// <summary>
    /// Loads the companion renderers.
    /// </summary>
    static RendererRegistry()
    {
        CompanionLoader.InvokeCompanionInitializer(CodecKind.Renderers);
    }

    /// <summary>
    /// Render a given image.
    /// </summary>
    /// <param name="item">The image to render.</param>
    /// <param name="mode">The export mode.</param>
    /// <param name="path">The target path.</param>
    /// <returns>
    /// The rendered result, or <c>null</c> if no renderer is registered for the image type.
    /// </returns>
    public static eps Render(ImageBase item, ExportMode mode, string path)
    {
        var type = item.GetType();

        RenderHandler renderer = null;
        if (!Renderers.TryGetValue(type, out renderer))
        {
            return null;
        }

        return renderer(item, mode, path);
    }

    /// <summary>
    /// Add another renderer.
    /// </summary>
    /// <param name="type">The type this renderer should render.</param>
    /// <param name="renderer">The renderer to be used for the above type.</param>
    public static void Register(Type type, RenderHandler renderer)
    {
        if (renderer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522683387));
        }

        if (type == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522683372));
        }

        Renderers.Add(type, renderer);
    }

    /// <summary>
    /// Remove a renderer.
    /// </summary>
    /// <param name="type">The type which's renderer should be removed.</param>
    public static void Unregister(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522683345));
        }

        Renderers.Remove(type);
    }

    /// <summary>Rendering delegate</summary>
    /// <param name="item">The image.</param>
    /// <param name="mode">The export mode.</param>
    /// <param name="path">The target path.</param>
    /// <returns>The rendered result.</returns>
    internal delegate eps RenderHandler(ImageBase item, ExportMode mode, string path);
}
