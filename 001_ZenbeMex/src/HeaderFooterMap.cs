/// <summary>
/// Collects one header or footer body per HeaderFooterType across a sequence of sections, keeping
/// the body from the earliest section in iteration order. It then answers whether even-page or
/// first-page variants exist. The map is built once in the constructor and never rebuilt, so the
/// query methods do not see later changes to the sections' header sets.
/// </summary>
internal sealed class HeaderFooterMap
{
    private readonly System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterBody> headerMap;
    private readonly System.Collections.Generic.IReadOnlyCollection<SectionItem> sections;

    public HeaderFooterMap(System.Collections.Generic.IReadOnlyCollection<SectionItem> sections)
    {
        this.sections = sections;
        headerMap = BuildHeaderMap((System.Collections.Generic.IEnumerable<SectionItem>) sections);
    }

    public System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterBody> GetHeaderMap()
    {
        return headerMap;
    }

    public System.Collections.Generic.IReadOnlyCollection<SectionItem> GetSections()
    {
        return sections;
    }

    public bool HasEvenPages()
    {
        // && binds tighter than ||, so this needs either both an even and a primary header, or
        // both an even and a primary footer. HeaderEven with only FooterPrimary gives false.
        return GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderEven) &&
               GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderPrimary) ||
               GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterEven) &&
               GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterPrimary);
    }

    public bool HasFirstPageHeaderOrFooter()
    {
        // True if either kind of first-page body exists, with no need for a matching primary one.
        return GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.HeaderFirst) ||
               GetHeaderMap().ContainsKey(ZenbeMex.HeaderFooterType.FooterFirst);
    }

    private static System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterBody> BuildHeaderMap(
        System.Collections.Generic.IEnumerable<SectionItem> sections)
    {
        System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterBody> map =
            new System.Collections.Generic.Dictionary<ZenbeMex.HeaderFooterType, HeaderFooterBody>();
        foreach (SectionItem section in sections)
        {
            foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterBody> entry in section.GetHeadersFooters())
            {
                // The first entry wins. A type already taken from an earlier section is skipped,
                // so a later section never replaces it and duplicate types raise no exception.
                if (!map.ContainsKey(entry.Key)) map.Add(entry.Key, entry.Value);
            }
        }

        return map;
    }
}
