/*
 * Builds guide entries by resolving a name to a style through a replaceable style locator, then
 * pairing that style with a path and a hide flag. Lookup checks its arguments, asks the current
 * locator for the style and wraps the result in a new GuideEntry. CreateDefaultEntry and LookupAll
 * both go through Lookup, so whichever locator is set at the time of the call decides the styles
 * in every entry. The locator starts as a ParserFactory and can be swapped through SetCatalog.
 */
using System;
using System.Collections.Generic;

internal sealed class LocalizedStringList : IFieldQuery
{
    /// <summary>
    /// Shared by every lookup; replacing it through SetCatalog changes the styles resolved by later
    /// calls, including each entry LookupAll builds.
    /// </summary>
    private IStyleLocator catalog = new ParserFactory();

    public LocalizedStringList()
    {
    }

    /// <summary>
    /// Both string arguments are checked before the locator is consulted, so a null argument throws
    /// and never reaches FindStyle. The style returned by FindStyle is passed to the entry as it
    /// is, with no check of its own.
    /// </summary>
    public GuideEntry Lookup(string name, string localPath, bool hideDueToCompatibility)
    {
        if (name == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076791899));

        if (localPath == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076791854));

        ExpressionBase2 themeWorker = GetCatalog().FindStyle(name);

        return new GuideEntry(localPath, themeWorker, hideDueToCompatibility);
    }

    /// <summary>
    /// Fixes the hide flag to false, so every entry built this way is visible by default.
    /// </summary>
    internal GuideEntry CreateDefaultEntry(string name, string path)
    {
        return Lookup(name, path, false);
    }

    /// <summary>
    /// Builds a new list of 36 entries on each call, in a fixed order, all with the hide flag
    /// false. Some names repeat with different paths; each pair becomes a separate entry, so two
    /// entries can share one style.
    /// </summary>
    public IList<GuideEntry> LookupAll()
    {
        return new List<GuideEntry>
        {
            CreateDefaultEntry(StringTable2.Lookup(-2076791857), StringTable2.Lookup(-2076791812)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791831), StringTable2.Lookup(-2076792289)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792300), StringTable2.Lookup(-2076792263)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792266), StringTable2.Lookup(-2076792229)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792240), StringTable2.Lookup(-2076792251)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792205), StringTable2.Lookup(-2076792223)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792161), StringTable2.Lookup(-2076792179)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792133), StringTable2.Lookup(-2076873746)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076887522)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076887458)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792157), StringTable2.Lookup(-2076887506)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792097), StringTable2.Lookup(-2076792116)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792069), StringTable2.Lookup(-2076792088)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792090), StringTable2.Lookup(-2076791541)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791551), StringTable2.Lookup(-2076791498)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791508), StringTable2.Lookup(-2076791471)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791473), StringTable2.Lookup(-2076791428)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791446), StringTable2.Lookup(-2076791393)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792069), StringTable2.Lookup(-2076791403)),
            CreateDefaultEntry(StringTable2.Lookup(-2076792097), StringTable2.Lookup(-2076791412)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791366), StringTable2.Lookup(-2076791377)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791387), StringTable2.Lookup(-2076791350)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791360), StringTable2.Lookup(-2076791307)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791325), StringTable2.Lookup(-2076791792)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791794), StringTable2.Lookup(-2076791757)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791767), StringTable2.Lookup(-2076791715)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791734), StringTable2.Lookup(-2076791682)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791701), StringTable2.Lookup(-2076791649)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791660), StringTable2.Lookup(-2076791674)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791619), StringTable2.Lookup(-2076956510)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791633), StringTable2.Lookup(-2076791597)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791608), StringTable2.Lookup(-2076791556)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791575), StringTable2.Lookup(-2076791011)),
            CreateDefaultEntry(StringTable2.Lookup(-2076791030), StringTable2.Lookup(-2076790978)),
            CreateDefaultEntry(StringTable2.Lookup(-2076790997), StringTable2.Lookup(-2076790946)),
            CreateDefaultEntry(StringTable2.Lookup(-2076790966), StringTable2.Lookup(-2076790915)),
        };
    }

    internal IStyleLocator GetCatalog()
    {
        return catalog;
    }

    /// <summary>
    /// No null check is made here; the value is used as it stands by the next lookup.
    /// </summary>
    internal void SetCatalog(IStyleLocator value)
    {
        catalog = value;
    }
}
