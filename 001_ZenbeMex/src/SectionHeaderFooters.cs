/*
 * Merges the header and footer content of a set of sections into one map keyed by type, built once
 * in the constructor. It then answers whether the merged map holds even-page or first-page
 * variants.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class SectionHeaderFooters
{
    private readonly Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterContent> headerFooters;
    private readonly IReadOnlyCollection<ContentSource2> sections;

    public SectionHeaderFooters(IReadOnlyCollection<ContentSource2> sections)
    {
        this.sections = sections;
        headerFooters = BuildMap(sections);
    }

    public Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterContent> HeaderFooterMap()
    {
        return headerFooters;
    }

    public IReadOnlyCollection<ContentSource2> Sections()
    {
        return sections;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true when both even and primary headers exist,
    /// or when both even and primary footers exist. An even header with only a primary footer gives
    /// false.
    /// </summary>
    public bool HasEvenOddHeaders()
    {
        return HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderEven)
            && HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderPrimary)
            || HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterEven)
            && HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterPrimary);
    }

    public bool HasFirstPageHeaders()
    {
        return HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderFirst)
            || HeaderFooterMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterFirst);
    }

    private static Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterContent> BuildMap(IEnumerable<ContentSource2> sources)
    {
        Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterContent> map = new Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterContent>();
        foreach (ContentSource2 source in sources)
        {
            foreach (KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent> pair in source.erwa())
            {
                // The first section in enumeration order that has a given type keeps it. Later
                // duplicates are ignored, so section order decides the content.
                if (!map.ContainsKey(pair.Key))
                {
                    map.Add(pair.Key, pair.Value);
                }
            }
        }
        return map;
    }
}
