/*
 * Collects the pieces of a structured record through setters and then assembles them in a fixed
 * order into one ValueCollection2. Segments are added one at a time: each gets an optional
 * OrderedMap2 built from an ordinal label and a format marker, and is wrapped into an ArgumentList
 * in the shared parts list. Build and BuildWrapped differ only in which fields must be set. Both
 * run BuildCore, which reads all the stored fields. BuildWrapped also passes the result through
 * CompositeNode3.FromObject.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class DocumentBuilder3
{
    public DocumentBuilder3() { }

    public void SetHeaderTable(CertificateChain value) => headerTable = value;

    public void SetContentTable(CertificateChain2 value) => contentTable = value;

    /// <summary>
    /// The primary stream is always wrapped in Expression2, whatever the argument; unlike the
    /// secondary setter, there is no null check here.
    /// </summary>
    public void SetPrimaryStream(RawContent value) => primaryStream = new Expression2(value);

    /// <summary>
    /// A null argument clears the secondary stream, so BuildCore then leaves it out through
    /// AddOptional.
    /// </summary>
    public void SetSecondaryStream(RawContent value) => secondaryStream = value == null ? null : new Expression2(value);

    public void SetPrimaryStreamWrapper(Expression2 value) => primaryStream = value;

    public void SetSecondaryStreamWrapper(Expression2 value) => secondaryStream = value;

    /// <summary>
    /// The list is created on the first call, so parts stays null until something is added;
    /// BuildCore checks for both null and empty.
    /// </summary>
    public void AddPart(ArgumentList part)
    {
        if (parts == null)
            parts = new List<ArgumentList>();
        parts.Add(part);
    }

    public void AddSegment(HeaderBlock header, RawContent content, int ordinal) => AddSegmentStream(header, new Expression2(content), ordinal);

    public void AddSegmentStream(HeaderBlock header, Expression2 content, int ordinal) => AddSegmentWithFormat(header, content, ordinal, null);

    /// <summary>
    /// An ordinal of zero means no label entry. If there is no label and no marker, options stays
    /// null. For example, ordinal 3 with a null marker gives a one-entry map keyed by ConstantKey9.
    /// </summary>
    public void AddSegmentWithFormat(HeaderBlock header, Expression2 content, int ordinal, Marker marker)
    {
        var keys = new List<ResourceKey2>();
        var values = new List<CacheKey>();
        if (ordinal != 0)
        {
            var label = new OrdinalLabel(ordinal);
            try
            {
                keys.Add(OrderedMap2.ConstantKey9);
                values.Add(new CacheKey(false, new ByteSequence(label.GetEncoded())));
            }
            catch (IOException ex)
            {
                // An encoding failure becomes an ArgumentException whose message is the looked-up
                // text followed by the exception's string form.
                throw new ArgumentException(StringTable2.Lookup(-2077955731) + ex);
            }
        }

        if (marker != null)
        {
            try
            {
                keys.Add(OrderedMap2.ConstantKey11);
                values.Add(new CacheKey(false, new ByteSequence(marker.GetEncoded())));
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077955697) + ex);
            }
        }

        // The keys and values lists are filled in step, so they always have the same length when
        // the map is built.
        var options = keys.Count < 1 ? null : new OrderedMap2(keys, values);
        AddSegmentWithOptions(header, content, options);
    }

    public void AddSegmentWithOptions(HeaderBlock header, Expression2 content, OrderedMap2 options)
    {
        var segment = new ItemList5(header, content);
        segment.AddOptional(options);
        AddPart(new ValueCollection2(segment));
    }

    public void SetSectionOptions(OrderedMap2 value) => sectionOptions = value;

    /// <summary>
    /// Build requires the header table to be unset, and the content table and primary stream to be
    /// set. BuildWrapped requires all three to be set.
    /// </summary>
    public ArgumentList Build()
    {
        if (headerTable != null)
            throw new InvalidOperationException(StringTable2.Lookup(-2077955679));
        if (contentTable == null || primaryStream == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2077955613));
        return BuildCore();
    }

    public CompositeNode3 BuildWrapped()
    {
        if (headerTable == null || contentTable == null || primaryStream == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2077956063));
        return CompositeNode3.FromObject(BuildCore());
    }

    private ArgumentList BuildCore()
    {
        // A capacity of 7 matches the largest number of items BuildCore can add: header, header
        // table, content table, two streams, parts and section options.
        var items = new ItemList5(7);
        items.Add(header);
        items.AddOptional(headerTable);
        items.Add(contentTable);
        items.Add(primaryStream);
        items.AddOptional(secondaryStream);
        // Parts are written as one nested collection, and only when at least one part was added.
        if (parts != null && parts.Count > 0)
            items.Add(new ValueCollection2(parts.ToArray()));
        // Section options always go last, tagged with 0.
        items.AddTagged(true, 0, sectionOptions);
        return new ValueCollection2(items);
    }

    /// <summary>
    /// The header is preset to HeaderBlock.Default, so BuildCore always has a value for the first
    /// item.
    /// </summary>
    private HeaderBlock header = HeaderBlock.Default;
    private CertificateChain headerTable;
    private CertificateChain2 contentTable;
    private Expression2 primaryStream;
    private Expression2 secondaryStream;
    private OrderedMap2 sectionOptions;
    private List<ArgumentList> parts;
}
