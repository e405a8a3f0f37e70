/*
 * Keeps a process-wide list of image export handlers. Callers can list all supported formats, list
 * the handlers, or pick the handler that accepts an image and options and ask it for an exporter.
 * The static constructor creates the list before invoking the reflective initializer for
 * exporters, so any Register call made during that initializer has a list to add to. The list is a
 * plain List with no locking.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal static class ExporterRegistry
{
    private static readonly System.Collections.Generic.List<IImageExportable> exporters;

    static ExporterRegistry()
    {
        exporters = new System.Collections.Generic.List<IImageExportable>();
        ReflectiveLoader.InvokeInitializer(ProviderKind.Exporters);
    }

    // not thread safe
    public static System.Collections.Generic.List<SelneNo.FileFormat> GetAllFormats()
    {
        // Formats are concatenated in registration order, and duplicates across handlers are kept.
        List<FileFormat> formats = new List<FileFormat>();
        foreach (var exporter in exporters)
        {
            formats.AddRange(exporter.GetSupportedFormats());
        }
        return formats;
    }

    // not thread safe
    public static IImageExportable[] GetRegisteredHandlers() => exporters.ToArray();

    public static IImageExportable FindHandler(ImageBase2 image, SelneNo.ImageOptionsBase options)
    {
        // Searches from the newest registration backwards, so a later handler that accepts the
        // image and options wins over an earlier one.
        for (int i = exporters.Count - 1; i >= 0; i--)
        {
            IImageExportable exporter = exporters[i];
            if (exporter.Export(image, options))
            {
                return exporter;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when no handler accepts the image and options.
    /// </summary>
    public static SelneNo.IImageExporter CreateExporter(ImageBase2 image, SelneNo.ImageOptionsBase options)
    {
        SelneNo.IImageExporter result = null;
        IImageExportable handler = FindHandler(image, options);
        if (handler != null)
        {
            result = handler.GetExporter();
        }

        return result;
    }

    // not thread safe
    public static void Register(IImageExportable exporter)
    {
        if (exporter == null)
        {
            throw new System.ArgumentNullException(nameof(exporter));
        }
        exporters.Add(exporter);
    }

    // not thread safe
    public static void Unregister(IImageExportable exporter)
    {
        if (exporter == null)
        {
            throw new System.ArgumentNullException(nameof(exporter));
        }
        // Remove drops only the first matching entry, so a handler registered twice stays in the
        // list once.
        exporters.Remove(exporter);
    }
}
