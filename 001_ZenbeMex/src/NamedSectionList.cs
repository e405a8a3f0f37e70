/*
 * Keeps sections in insertion order and looks them up by label with a linear scan that returns the
 * first match or null. Duplicate labels are allowed, but lookup only ever finds the first one.
 * GetOrCreateDefault returns the section with the default label or builds one. To build it,
 * CreateDefault registers a new render context with empty section properties in the context's
 * style manager, then wraps a new section of the context's document under that label and appends
 * it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;

#pragma warning disable 1591

internal sealed class NamedSectionList : IEnumerable<SectionInfo>
{
    /// <exclude/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DocumentContext9 mContext;

    /// <exclude/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<SectionInfo> mSections = new List<SectionInfo>();

    /// <exclude/>
    internal NamedSectionList(DocumentContext9 context)
    {
        mContext = context;
    }

    /// <exclude/>
    internal void Add(SectionInfo section)
    {
        mSections.Add(section);
    }

    /// <exclude/>
    internal void Clear()
    {
        mSections.Clear();
    }

    /// <exclude/>
    public IEnumerator<SectionInfo> GetEnumerator()
    {
        return mSections.GetEnumerator();
    }

    /// <exclude/>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Returns an element of the collection with the specified name.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal SectionInfo this[string name]
    {
        get
        {
            foreach (SectionInfo section in mSections)
            {
                // String equality is ordinal, so labels differing only in case do not match.
                if (section.GetLabel() == name)
                    return section;
            } // for each
            return null; // element not found
        } // get
    } // this

    internal SectionInfo GetOrCreateDefault()
    {
        // Creation runs only when lookup misses; once added, later calls return that same section.
        return this[StringTable2.Lookup(-2077113310)] ?? CreateDefault();
    }

    private SectionInfo CreateDefault()
    {
        // Register a new context with empty section properties and wrap it into the default section.
        RenderContext7 context = new RenderContext7();
        context.SetLabel(StringTable2.Lookup(-2076301338));
        context.SetProperties(new SectionProperties());
        // The context is registered before the section refers to its label.
        mContext.GetStyleManager().Register((LabelValuePair)context, false, true);

        SectionInfo section = new SectionInfo();
        section.SetLabel(StringTable2.Lookup(-2077113310));
        // The header text is read back from the context after SetLabel, so it matches the
        // registered context.
        section.SetHeaderText(context.GetLabel());
        section.SetSection(new Section((DocumentBase)mContext.GetDocument()));
        // Appending makes the next lookup find this section instead of building another.
        Add(section);

        return section;
    }
}
