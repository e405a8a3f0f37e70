using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Image extender list
/// </summary>
[Label]
internal static class ImageExporterList
{
    private static readonly List<IImageSaver> _imageExporters = new List<IImageSaver>();

    /// <summary>
    /// Runs the exporter companion initializer once, before first use of the list, so registrations
    /// happen before any lookup.
    /// </summary>
    static ImageExporterList()
    {
        CompanionLoader.InvokeCompanionInitializer(CodecKind.Exporters);
    }

    /// <summary>
    /// Retrieves extended formats
    /// </summary>
    /// <returns>Extended formats</returns>
    public static List<FileFormat> GetFormats()
    {
        List<FileFormat> list = new List<FileFormat>();
        foreach (IImageSaver imageExtension in _imageExporters)
        {
            list.AddRange(imageExtension.GetFormats());
        }

        return list;
    }

    /// <summary>
    /// Gets all extentions.
    /// </summary>
    public static IImageSaver[] GetExtenders()
    {
        return _imageExporters.ToArray();
    }

    /// <summary>
    /// Retreives the export instance
    /// </summary>
    /// <param name="image">The image</param>
    /// <param name="options">The export options</param>
    public static IImageSaver GetExportInstance(ImageBase image, ImageOptionsBase options)
    {
        // Walks newest registrations first, so an exporter registered later takes precedence over
        // earlier ones for the same image and options.
        for (int i = _imageExporters.Count - 1; i >= 0; i--)
        {
            IImageSaver imageExtension = _imageExporters[i];
            // The first exporter whose Save returns true wins; the rest are not tried.
            if (imageExtension.Save(image, options))
            {
                return imageExtension;
            }
        }

        // Null means no registered exporter accepted this image and option pair.
        return null;
    }

    /// <summary>
    /// Retrieves the exporter of the matching export instance
    /// </summary>
    /// <param name="image">The image</param>
    /// <param name="options">The export options</param>
    public static IImageExporter GetExporter(ImageBase image, ImageOptionsBase options)
    {
        // Stays null when no exporter instance matches, so callers must check for null.
        IImageExporter exporter = null;
        IImageSaver imageExtension = GetExportInstance(image, options);
        if (imageExtension != null)
        {
            exporter = imageExtension.GetExporter();
        }

        return exporter;
    }

    /// <summary>
    /// Registers input stream and image extension iteratively
    /// </summary>
    public static void Register(IImageSaver extender)
    {
        if (extender == null)
        {
            throw new ArgumentNullException("extender");
        }

        // Duplicates are not rejected; registering the same exporter twice makes it appear twice
        // in GetFormats.
        _imageExporters.Add(extender);
    }

    /// <summary>
    /// Unregisters input stream  and image extension
    /// </summary>
    /// <param name="extender">The extender.</param>
    public static void Unregister(IImageSaver extender)
    {
        if (extender == null)
        {
            throw new ArgumentNullException("extender");
        }

        // Removes only the first occurrence, so a twice-registered exporter stays listed once.
        _imageExporters.Remove(extender);
    }
}
