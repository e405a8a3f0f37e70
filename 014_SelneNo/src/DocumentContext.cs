/*
 * Tracks parse state in lists whose last element counts as current: the newest entry, that entry's
 * newest section and block, and the section's newest anchor. Every getter reads a tail element, so
 * an empty inner list throws ArgumentOutOfRangeException.
 */
using System.Collections.Generic;

internal sealed class DocumentContext
{
    /// <summary>
    /// Seeded with one entry so GetCurrentEntry works before anything is added.
    /// </summary>
    public readonly List<Element3> entries = new List<Element3> {new Element3()};

    public DocumentContext()
    {
    }

    internal Element3 GetCurrentEntry()
    {
        return entries[entries.Count - 1];
    }

    internal NodeCollector GetCurrentSection()
    {
        return GetCurrentEntry().bkkw[GetCurrentEntry().bkkw.Count - 1];
    }

    internal EncodedBlock GetCurrentBlock()
    {
        return GetCurrentEntry().bkkx[GetCurrentEntry().bkkx.Count - 1];
    }

    internal LinkedNode GetCurrentMetadata()
    {
        return GetCurrentSection().Build();
    }

    internal StateBlock2 GetCurrentStyle()
    {
        return GetCurrentEntry().bkky;
    }

    internal GridTable GetCurrentAnchor()
    {
        return GetCurrentSection().abya[GetCurrentSection().abya.Count - 1];
    }
}
