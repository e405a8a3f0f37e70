/*
 * Indexes styles into three buckets. Every added style goes into allStyles, and, when asked, also
 * into either linkedStyles or primaryStyles. Lookups by name, with an optional style id, try the
 * buckets in an order that differs between the indexer, FindStyle and LookupStyle. Default style,
 * default character style and a separate style list are kept alongside; Reset and AddStyle do not
 * touch them.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed partial class StyleIndex
{
    private LabelValuePair defaultStyle;
    private LabelValuePair defaultCharacterStyle;
    private readonly List<ZenbeMex.Style> styleList;
    private readonly StyleBucket primaryStyles = new StyleBucket();
    private readonly StyleBucket linkedStyles = new StyleBucket();
    private readonly StyleBucket allStyles = new StyleBucket();

    internal StyleIndex()
    {
        styleList = new List<ZenbeMex.Style>();
    }

    internal void Reset()
    {
        // The parameterless bfvl is called on all three buckets; the defaults and styleList keep
        // their values.
        primaryStyles.bfvl();
        linkedStyles.bfvl();
        allStyles.bfvl();
    }

    internal void AddStyle(LabelValuePair style, bool isLinked, bool addToBucket)
    {
        if (addToBucket) {
            if (isLinked) {
                linkedStyles.bfvl(style);
            } else {
                primaryStyles.bfvl(style);
            }
        }
        // allStyles gets the style whether or not addToBucket is set.
        allStyles.bfvl(style);
    }

    internal LabelValuePair this[string name, string styleId, bool preferLinked, bool searchBuckets]
    {
        get {
            // Without bucket search only allStyles is consulted. With it, linked styles come first
            // when preferLinked is set, then primary styles; allStyles is not consulted on this
            // path.
            if (!searchBuckets) {
                return Find(allStyles, name, styleId);
            }
            if (preferLinked) {
                LabelValuePair linked = Find(linkedStyles, name, styleId);
                if (linked != null) {
                    return linked;
                }
            }
            return Find(primaryStyles, name, styleId);
        }
    }

    internal LabelValuePair FindStyle(string name, string styleId, bool preferLinked)
    {
        LabelValuePair style = this[name, styleId, preferLinked, true];
        if (style != null) {
            return style;
        }
        // Falls back to allStyles when the bucket search finds nothing, which the indexer alone
        // does not do.
        return Find(allStyles, name, styleId);
    }

    internal LabelValuePair LookupStyle(string name, string styleId)
    {
        // A null name switches to matching by key alone; otherwise the order is all, then primary,
        // then linked styles.
        if (name == null) {
            return FindByKey(allStyles, styleId);
        }
        LabelValuePair style = Find(allStyles, name, styleId);
        if (style == null) {
            style = Find(primaryStyles, name, styleId);
        }
        if (style == null) {
            style = Find(linkedStyles, name, styleId);
        }
        return style;
    }

    private static LabelValuePair FindByKey(StyleBucket bucket, string key)
    {
        foreach (LabelValuePair item in bucket) {
            NamedStyle style = item as NamedStyle;
            // Only NamedStyle items match: the key must equal cusv and the label must fail
            // StringHelper.IsValid. Items of other types are passed over.
            if (style != null && style.cusv() == key && !StringHelper.IsValid(style.GetLabel())) {
                return style;
            }
        }
        return null;
    }

    private static LabelValuePair Find(StyleBucket bucket, string name, string styleId)
    {
        // A null name never matches here, regardless of styleId.
        if (name == null) {
            return null;
        }
        // With an id, the bucket's name-and-id overload is used; otherwise it is searched by name
        // alone.
        if (styleId != null) {
            return bucket.bfvl(name, styleId);
        }
        return bucket.bfvl(name);
    }

    internal LabelValuePair GetStyleById(int index)
    {
        return allStyles.bfvl(index);
    }

    internal LabelValuePair GetPrimaryStyle(int index)
    {
        return primaryStyles.bfvl(index);
    }

    internal LabelValuePair GetLinkedStyle(int index)
    {
        return linkedStyles.bfvl(index);
    }

    internal int GetStyleCount()
    {
        return allStyles.bfvm();
    }

    internal int GetLinkedCount()
    {
        return linkedStyles.bfvm();
    }

    internal int GetPrimaryCount()
    {
        return primaryStyles.bfvm();
    }

    internal LabelValuePair GetDefaultStyle()
    {
        return defaultStyle;
    }

    internal void SetDefaultStyle(LabelValuePair style)
    {
        defaultStyle = style;
    }

    internal LabelValuePair GetDefaultCharacterStyle()
    {
        return defaultCharacterStyle;
    }

    internal void SetDefaultCharacterStyle(LabelValuePair style)
    {
        defaultCharacterStyle = style;
    }

    internal List<ZenbeMex.Style> GetStyleList()
    {
        // The live list is returned, so changes made by callers show up here.
        return styleList;
    }

    private sealed partial class StyleBucket : IEnumerable<LabelValuePair>, IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly List<LabelValuePair> items = new List<LabelValuePair>();
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly LookupTable2<LabelValuePair> primaryLookup = new LookupTable2<LabelValuePair>();
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly LookupTable2<LabelValuePair> secondaryLookup = new LookupTable2<LabelValuePair>();

        /// <summary>
        /// Enumeration walks only the items list, which is what FindByKey scans; the two lookup
        /// tables are not visited.
        /// </summary>
        public IEnumerator<LabelValuePair> GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
