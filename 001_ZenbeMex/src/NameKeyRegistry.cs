/*
 * Two-way map between names and ResourceKey2 presets, filled once by the static constructor with
 * twelve looked-up names. Each registration first checks that tcz.eddu resolves the key.
 * Definitions fetched by key are returned only for registered keys. The name map compares names
 * case-insensitively.
 */
using System;
using System.Collections.Generic;

internal static partial class NameKeyRegistry
{
    #region Static Constructor

    /// <summary>
    /// Static field initializers run before this body, so both maps exist here. A failing AddEntry
    /// aborts type initialization, and every later use of the class then throws.
    /// </summary>
    static NameKeyRegistry()
    {
        AddEntry(StringTable2.Lookup(-2077771068), StyleKinds.bomd);
        AddEntry(StringTable2.Lookup(-2077771019), StyleKinds.bolw);
        AddEntry(StringTable2.Lookup(-2077771034), StyleKinds.bome);
        AddEntry(StringTable2.Lookup(-2077770473), StyleKinds.bolx);
        AddEntry(StringTable2.Lookup(-2077770496), StyleKinds.boly);
        AddEntry(StringTable2.Lookup(-2077770447), StyleKinds.bolq);
        AddEntry(StringTable2.Lookup(-2077770462), StyleKinds.boma);
        AddEntry(StringTable2.Lookup(-2077770413), StyleKinds.boky);
        AddEntry(StringTable2.Lookup(-2077770420), StyleKinds.bolp);
        AddEntry(StringTable2.Lookup(-2077770371), StyleKinds.bolj);
        AddEntry(StringTable2.Lookup(-2077770386), StyleKinds.bolz);
        AddEntry(StringTable2.Lookup(-2077770337), StyleKinds.bomb);
    }

    #endregion

    #region Public Methods

    private static void AddEntry(string sharedStringName, ResourceKey2 preset)
    {
        // A key that eddu cannot resolve throws instead of being registered. Dictionary.Add also
        // throws for a repeated key, or for a name repeated in any letter case.
        if (GetEnhancedGeometry(preset) == null)
            throw new InvalidOperationException();

        sKeysByName.Add(sharedStringName, preset);
        sNamesByKey.Add(preset, sharedStringName);
    }

    private static DeferredResolverBase GetEnhancedGeometry(ResourceKey2 preset)
    {
        return tcz.eddu(preset);
    }

    public static GradientFill2 FindByName(string strName)
    {
        var preset = cnhn(strName);
        if (preset != null)
        {
            return FindInfoByKey(preset);
        }

        return null;
    }

    public static DeferredResolverBase FindDefinitionByName(string strName)
    {
        var preset = cnhn(strName);
        if (preset != null)
        {
            return FindDefinitionByKey(preset);
        }

        return null;
    }

    public static GradientFill2 FindInfoByKey(ResourceKey2 value)
    {
        // Returns null when the key has no definition; otherwise it returns the definition's
        // arln() result.
        return FindDefinitionByKey(value)?.arln();
    }

    public static DeferredResolverBase FindDefinitionByKey(ResourceKey2 value)
    {
        // Registration is checked before resolving, so a key that eddu could resolve still yields
        // null if it was never added.
        if (!sNamesByKey.ContainsKey(value))
            return null;

        return GetEnhancedGeometry(value);
    }

    #endregion

    #region Private Fields

    static readonly Dictionary<string, ResourceKey2> sKeysByName = new Dictionary<string, ResourceKey2>(System.StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<ResourceKey2, string> sNamesByKey = new Dictionary<ResourceKey2, string>();

    #endregion
}
