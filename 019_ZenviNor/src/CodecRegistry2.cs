/*
 * Keeps one process-wide list of ICadFilterWithCriteria exporters and picks one for a given format
 * and image. The static constructor creates the list and the lock object, then calls
 * PluginLoader.Initialize for exporters, and it runs once before the class is first used. Every
 * method that changes or walks the list does so under syncRoot, but HasEntries reads Count without
 * it. Find scans from the newest entry backwards, so a later registration takes priority over an
 * earlier one, and CreateExporter builds on Find.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Exporters static class
/// </summary>
internal static class CodecRegistry2
{
    /// <summary>
    /// Order of registration matters because Find searches from the last index down; duplicates are
    /// possible because Register and RegisterChecked do not check for them.
    /// </summary>
    internal static readonly List<ICadFilterWithCriteria> Registered;
    private static readonly Object syncRoot;

    static CodecRegistry2()
    {
        CodecRegistry2.Registered = new List<ICadFilterWithCriteria>();
        CodecRegistry2.syncRoot = new Object();
        PluginLoader.Initialize(ComponentKind.Exporters);
    }

    /// <summary>
    /// Get supported formats
    /// </summary>
    public static ImageFormat5 GetCombinedFormats()
    {
        // Starts at Undefined and ORs in each exporter's format flags, so the result is their
        // union; with no exporters it stays Undefined. For example, exporters reporting bits 1 and
        // 4 yield 5.
        var result = ImageFormat5.Undefined;
        lock (syncRoot)
        {
            foreach (var exporter in CodecRegistry2.Registered)
                result |= exporter.__ncde017aced82d2518ce1bf7a();
        }
        return result;
    }

    /// <summary>
    /// Получить поддерживаемые экспортёры
    /// </summary>
    /// <returns>List of supported exporters.</returns>
    public static ICadFilterWithCriteria[] GetAll()
    {
        lock (syncRoot)
        {
            // ToArray returns a snapshot, so the caller can iterate it after the lock is released
            // and later registrations do not change it.
            return CodecRegistry2.Registered.ToArray();
        }
    }

    /// <summary>
    /// Add exporter
    /// </summary>
    public static void Register(ICadFilterWithCriteria exporterToAdd)
    {
        lock (syncRoot)
        {
            // Unlike RegisterChecked, this adds the exporter with no null or single-format check.
            CodecRegistry2.Registered.Add(exporterToAdd);
        }
    }

    /// <summary>
    /// Get exporter for such format
    /// </summary>
    public static ICadFilterWithCriteria Find(CadRasterImage2 format, ImageBase image)
    {
        lock (syncRoot)
        {
            // The reverse loop returns the most recently added match: if entries 0 and 2 both
            // match, entry 2 is returned. Matches is called while the lock is held.
            for (int i = CodecRegistry2.Registered.Count - 1; i >= 0; i--)
            {
                ICadFilterWithCriteria exporter = CodecRegistry2.Registered[i];
                if (exporter.Matches(format, image))
                    return exporter;
            }
        }

        // Null is returned both for an empty list and when no exporter matches.
        return null;
    }

    /// <summary>
    /// Создаёт экспортёр для заданного формата изображения.
    /// Create exporter for such format
    /// </summary>
    /// <returns><see cref="IExporter"/> exporter or null</returns>
    public static IExporter CreateExporter(CadRasterImage2 format, ImageBase image)
    {
        IExporter bitmap = null;
        // Find takes and releases the lock, so GetFilterResult runs outside it.
        ICadFilterWithCriteria exporter = CodecRegistry2.Find(format, image);
        if (exporter != null)
                bitmap = exporter.GetFilterResult();
        return bitmap;
    }

    /// <summary>
    /// Добавить экспортёр
    /// Add exporter
    /// </summary>
    public static void RegisterChecked(ICadFilterWithCriteria exporter)
    {
        if (exporter == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750840));

        // The exporter's format value must have exactly one bit set. For example, 4 passes, while
        // 6 (bits 2 and 4) or 0 is rejected.
        if (!PowerOfTwoExtensions.IsPowerOfTwo(exporter.__ncde017aced82d2518ce1bf7a()))
			throw new ArgumentException(ResourceStrings2.GetString(-923750819), ResourceStrings2.GetString(-923750890));

        lock (syncRoot)
        {
            CodecRegistry2.Registered.Add(exporter);
        }
    }

    /// <summary>
    /// Убирает экспортёр
    /// Remove exporter
    /// </summary>
    public static void Unregister(ICadFilterWithCriteria exporter)
    {
        if (exporter == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750885));

        lock (syncRoot)
        {
            // List.Remove drops only the first equal entry and silently does nothing if the
            // exporter was never registered.
            CodecRegistry2.Registered.Remove(exporter);
        }
    }

    internal static bool HasEntries()
    {
        // Count is read without taking syncRoot.
        return CodecRegistry2.Registered.Count > 0;
    }
}
