/*
 * Keeps a process-wide, ordered list of format catalogs that callers register and unregister. It
 * answers which formats are supported, which catalog handles a given format, and which raster
 * options that catalog builds. The static constructor creates the list and then triggers the
 * file-formats assembly load before any member is used. Lookups search from the most recently
 * registered catalog backwards.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.ImageOptions;

internal static class FormatHandlerRegistry2
{
    private static readonly List<IFormatCatalog> listOfLoaders;

    static FormatHandlerRegistry2()
    {
        listOfLoaders = new List<IFormatCatalog>();
        Bootstrapper.LoadAssembly(ConfigKey.FileFormats);
    }

    /// <summary>
    /// Returns a snapshot array, so later registrations do not change an array that was already
    /// handed out.
    /// </summary>
    internal static IFormatCatalog[] GetHandlers()
    {
        return listOfLoaders.ToArray();
    }

    internal static FileFormat[] GetSupportedFormats()
    {
        List<FileFormat> list = new List<FileFormat>();
        // Formats are merged across catalogs in registration order. A format offered by several
        // catalogs appears only once, at its first position.
        foreach (IFormatCatalog catalog in listOfLoaders)
        {
            FileFormat[] formats = catalog.GetSupportedFormats();
            for (int j = 0; j < formats.Length; j++)
            {
                FileFormat item = formats[j];
                if (!list.Contains(item))
                {
                    list.Add(item);
                }
            }
        }
        return list.ToArray();
    }

    internal static IFormatCatalog FindHandler(FileFormat fileFormat)
    {
        // Searches newest first, so the latest registered catalog wins: if A and then B both
        // support a format, B is returned. Null means that no catalog supports it.
        for (int num = listOfLoaders.Count - 1; num >= 0; num--)
        {
            IFormatCatalog catalog = listOfLoaders[num];
            FileFormat[] array = catalog.GetSupportedFormats();
            for (int j = 0; j < array.Length; j++)
            {
                if (array[j] == fileFormat)
                {
                    return catalog;
                }
            }
        }
        return null;
    }

    internal static ImageOptionsBase CreateOptions(FileFormat fileFormat, VectorRasterizationOptions options)
    {
        IFormatCatalog catalog = FindHandler(fileFormat);
        // Returns null instead of throwing when no catalog handles the format.
        if (catalog != null)
        {
            return catalog.GetRasterOptions(options);
        }
        return null;
    }

    internal static void Register(IFormatCatalog catalog)
    {
        if (catalog == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923418993));
        }
        // Duplicates are not checked, so the same catalog can be added twice.
        listOfLoaders.Add(catalog);
    }

    internal static void Unregister(IFormatCatalog catalog)
    {
        if (catalog == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923418988));
        }
        // List.Remove removes only the first match and ignores a catalog that was never
        // registered.
        listOfLoaders.Remove(catalog);
    }
}
