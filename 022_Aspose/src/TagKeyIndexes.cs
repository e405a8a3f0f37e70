/*
 * Sixteen static string-to-Int32 dictionaries, one for each key category, covering categories from
 * loaders and exporters through fonts, styles and blend modes. Each is null until assigned and is
 * shared by all code.
 */
using System;
using System.Collections.Generic;

internal sealed class TagKeyIndexes {
    /// <summary>
    /// The first three fields line up by name with the three ComponentKind members: Loaders,
    /// Exporters and Creators.
    /// </summary>
    internal static Dictionary<String, Int32> LoaderKeys;
    internal static Dictionary<String, Int32> ExporterKeys;
    internal static Dictionary<String, Int32> CreatorKeys;
    internal static Dictionary<String, Int32> ColorKeys;
    internal static Dictionary<String, Int32> ProfileKeys;
    internal static Dictionary<String, Int32> TextKeys;
    internal static Dictionary<String, Int32> LayerKeys;
    internal static Dictionary<String, Int32> EffectKeys;
    internal static Dictionary<String, Int32> ResourceKeys;
    internal static Dictionary<String, Int32> TiffKeys;
    internal static Dictionary<String, Int32> XmpKeys;
    internal static Dictionary<String, Int32> PathKeys;
    internal static Dictionary<String, Int32> FontKeys;
    internal static Dictionary<String, Int32> StyleKeys;
    internal static Dictionary<String, Int32> BlendKeys;
    /// <summary>
    /// ExportKeys is a separate table from ExporterKeys, even though the names are close.
    /// </summary>
    internal static Dictionary<String, Int32> ExportKeys;
}
