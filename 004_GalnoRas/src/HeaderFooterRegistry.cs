/*
 * Applies a section's header or footer for a given page to an output div. It also keeps a static,
 * lock-guarded map of SectionLists keyed by document Guid; Release drops one document's entry.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal static partial class HeaderFooterRegistry
{
    private static readonly Dictionary<Guid, SectionLists> sectionLists = new Dictionary<Guid, SectionLists>();

    private static readonly object syncRoot = new object();

    internal static void ApplyHeader(Section section, int pageIndex, DivElement2 output, StyleSheet imageResolution)
    {
        HeaderFooter headerFooter = aost(section, pageIndex);
        // A missing header, or one with no child nodes, leaves the output untouched.
        if (headerFooter != null && headerFooter.HasChildNodes)
        {
            aost(output, headerFooter, imageResolution, pageIndex);
        }
    }

    internal static void ApplyFooter(Section section, int pageIndex, DivElement2 output, StyleSheet imageResolution)
    {
        HeaderFooter headerFooter = aosu(section, pageIndex);
        // Footers follow the same rule as headers and go through the same overload that writes
        // into the output.
        if (headerFooter != null && headerFooter.HasChildNodes)
        {
            aost(output, headerFooter, imageResolution, pageIndex);
        }
    }

    internal static void Release(Guid documentId)
    {
        // The dictionary is static and shared across documents, so the check and the removal
        // happen under one lock.
        lock (syncRoot)
        {
            if (sectionLists.ContainsKey(documentId))
            {
                sectionLists.Remove(documentId);
            }
        }
    }

    private sealed partial class SectionLists
    {
        private List<DivElement2> headers;
        private List<DivElement2> footers;

        internal SectionLists()
        {
            aotd(new List<DivElement2>());
            aote(new List<DivElement2>());
        }
    }
}
