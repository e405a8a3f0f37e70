/*
 * Keeps a process-wide, ordered list of image exporters and picks one per export. Handlers enter
 * through RegisterHandler and leave through UnregisterHandler. FindHandler matches the target
 * format and CanExport2, and ExportImage then checks the licence for that handler's segments and
 * exports through it.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.ImageOptions;

internal static class ImageHandlerRegistry
{
    private static readonly List<IImageExporter3> handlers;

    static ImageHandlerRegistry()
    {
        // The list is created before the assembly load, so RegisterHandler already has a list if
        // it is called during loading.
        handlers = new List<IImageExporter3>();
        Bootstrapper.LoadAssembly(ConfigKey.ImageExporters);
    }

    internal static IImageExporter3[] GetHandlers()
    {
        return handlers.ToArray();
    }

    /// <summary>
    /// Builds a union of all handlers' formats in first-seen order, dropping duplicates.
    /// </summary>
    internal static FileFormat[] GetSupportedFormats()
    {
        List<FileFormat> formats = new List<FileFormat>();
        foreach (IImageExporter3 handler in handlers)
        {
            foreach (FileFormat format in handler.GetSupportedFormats())
            {
                if (!formats.Contains(format))
                {
                    formats.Add(format);
                }
            }
        }
        return formats.ToArray();
    }

    internal static IImageExporter3 FindHandler(Image image, ImageOptionsBase options)
    {
        // Searches from the end, so the most recently registered handler wins. If A and then B
        // both support PNG and accept the image, B is returned. With no match the result is null.
        for (int i = handlers.Count - 1; i >= 0; i--)
        {
            IImageExporter3 handler = handlers[i];
            foreach (FileFormat format in handler.GetSupportedFormats())
            {
                if (format == options.TargetFormat && handler.CanExport2(image, options))
                {
                    return handler;
                }
            }
        }
        return null;
    }

    internal static IImageExporter ExportImage(Image image, ImageOptionsBase options, out bool converted)
    {
        IImageExporter result = null;
        converted = false;
        IImageExporter3 handler = FindHandler(image, options);
        if (handler != null)
        {
            LicenseMeter.EnsureLicensed(handler.GetSegments());
            IExporter2 exporter = handler as IExporter2;
            // The IExporter2 path is taken only in Convert output mode, when the handler also
            // implements IExporter2 and that exporter accepts the image. In every other case
            // Export2 is used and converted stays false.
            converted = options.OutputMode == CadOutputMode.Convert && exporter != null && exporter.CanExport(image, options);
            if (converted)
            {
                result = exporter.Export(image, options);
            }
            else
            {
                result = handler.Export2(image, options);
            }
        }
        return result;
    }

    internal static void RegisterHandler(IImageExporter3 handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923425559));
        }
        // Duplicates are allowed; Remove below drops only the first matching entry.
        handlers.Add(handler);
    }

    internal static void UnregisterHandler(IImageExporter3 handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923425538));
        }
        handlers.Remove(handler);
    }
}
