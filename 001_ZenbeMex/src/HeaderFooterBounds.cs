/*
 * Collects a section's header and footer layout elements, one body per header/footer type, and
 * reports their bounds. AddPart creates a type's body on first use, adds the element, passes the
 * owning section to it and, for header types, grows the stored area by union with the element's
 * bounds. HasHeaders reads that stored area, while header and footer bounds are recomputed as
 * unions over the parts on each call, using filter and selector delegates cached in static fields
 * on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using HeaderFooterType = ZenbeMex.HeaderFooterType;

/// <internal/>
internal sealed partial class HeaderFooterBounds
{
    private readonly SectionItem section;
    private RectangleF area;
    private readonly Dictionary<HeaderFooterType, HeaderFooterBody> parts;

    //----------------------------------------------------------------------

    /// <internal/>
    public HeaderFooterBounds(SectionItem parentSection)
    {
        this.parts = new Dictionary<HeaderFooterType, HeaderFooterBody>();
        this.section = parentSection;

        // Starts empty, so HasHeaders reports false until AddPart grows the area.
        this.SetArea(RectangleF.Empty);
    }

    //----------------------------------------------------------------------

    public static readonly HeaderFooterType[] HeaderTypes = new HeaderFooterType[]
    {
        HeaderFooterType.HeaderPrimary,
        HeaderFooterType.HeaderFirst,
        HeaderFooterType.HeaderEven
    };

    public static readonly HeaderFooterType[] FooterTypes = new HeaderFooterType[]
    {
        HeaderFooterType.FooterPrimary,
        HeaderFooterType.FooterFirst,
        HeaderFooterType.FooterEven
    };

    //----------------------------------------------------------------------

    /// <internal/>
    public bool HasHeaders()
    {
        return this.GetArea().IsEmpty == false;
    }

    /// <internal/>
    public bool HasFooters()
    {
        // Unlike HasHeaders, this recomputes the footer union from the parts on every call instead
        // of reading a stored area.
        return this.GetFooterBounds().IsEmpty == false;
    }

    /// <internal/>
    public RectangleF GetArea()
    {
        return this.area;
    }

    /// <internal/>
    private void SetArea(RectangleF value)
    {
        this.area = value;
    }

    /// <internal/>
    public RectangleF GetHeaderBounds()
    {
        // Each ?? assignment creates its delegate once, from an instance method of the shared
        // DelegateCache.Instance, and stores it in a static field that later calls reuse.
        return RectangleHelper.Union(
            this.GetParts().Where(DelegateCache.HeaderFilter ?? (DelegateCache.HeaderFilter = DelegateCache.Instance.IsHeaderEntry)),
            DelegateCache.HeaderSelector ?? (DelegateCache.HeaderSelector = DelegateCache.Instance.GetHeaderEntryBounds));
    }

    /// <internal/>
    public RectangleF GetFooterBounds()
    {
        return RectangleHelper.Union(
            this.GetParts().Where(DelegateCache.FooterFilter ?? (DelegateCache.FooterFilter = DelegateCache.Instance.IsFooterEntry)),
            DelegateCache.FooterSelector ?? (DelegateCache.FooterSelector = DelegateCache.Instance.GetFooterEntryBounds));
    }

    /// <internal/>
    public Dictionary<HeaderFooterType, HeaderFooterBody> GetParts()
    {
        return this.parts;
    }

    //----------------------------------------------------------------------

    /// <summary>
    /// Checks if header footer of specified type is header.
    /// </summary>
    /// <param name="type"></param>
    public static bool IsHeaderType(HeaderFooterType type)
    {
        // Linear search of the three header types; any type not in that array gives false.
        return HeaderTypes.Contains(type);
    }

    /// <summary>
    /// Add specified child to header or footer.
    /// </summary>
    public void AddPart(HeaderFooterType headerFooterType, LayoutElement element)
    {
        // Repeated calls with the same type add to the one existing body rather than replacing it.
        if (!this.GetParts().ContainsKey(headerFooterType))
        {
            this.GetParts().Add(headerFooterType, new HeaderFooterBody());
        }
        this.GetParts()[headerFooterType].Add(element);

        element.SetStyle(this.section);

        // Footer elements leave the stored area unchanged.
        if (HeaderTypes.Contains(headerFooterType))
        {
            this.SetArea(RectangleHelper.Union(this.GetArea(), element.GetBounds()));
        }
    }

    //----------------------------------------------------------------------

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Static, so the cached delegates are shared by all instances and stay null until first
        /// used.
        /// </summary>
        public static Func<KeyValuePair<HeaderFooterType, HeaderFooterBody>, bool> HeaderFilter;
        public static Func<KeyValuePair<HeaderFooterType, HeaderFooterBody>, RectangleF> HeaderSelector;
        public static Func<KeyValuePair<HeaderFooterType, HeaderFooterBody>, bool> FooterFilter;
        public static Func<KeyValuePair<HeaderFooterType, HeaderFooterBody>, RectangleF> FooterSelector;
        public static readonly DelegateCache Instance = new DelegateCache();

        public DelegateCache()
        {
        }
    }

}
