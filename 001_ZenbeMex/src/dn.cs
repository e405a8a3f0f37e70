/*
 * Declares a measurer that turns BoxItem values, FrameSet blocks and index ranges into Story2
 * results, returns measured collections read-only, and links Story2 and Section2 in both
 * directions. Also declares a differ over old and new entry collections and a name getter.
 */
using System.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal interface ILayoutMeasurer
{
    Story2 MeasureItem(BoxItem item);

    Story2 MeasureItems(IEnumerable<BoxItem> items);

    Story2 MeasureBlock(FrameSet frames);

    /// <summary>
    /// The IReadOnlyCollection return type gives callers a count and enumeration but no add or
    /// remove members.
    /// </summary>
    IReadOnlyCollection<Story2> GetMeasuredLines();

    IReadOnlyCollection<Story2> GetMeasuredRuns(Section2 section);

    NumberingKind GetMeasureOptions();

    RectangleF GetBoundsOf(IEnumerable<Inline2> inlines);

    Story2 MeasureRange(int start, BoxItem[] items, BoxItem last, NumberingKind kind);

    void SetMeasure(Section2 section, Story2 story);

    void SetMeasureOwner(Story2 story, Section2 section);
}

internal interface IDiffer
{
    IEnumerable<FieldRun> Diff(ICollection<EntryNodeValue> oldItems, ICollection<EntryNodeValue> newItems);
}

internal interface INameProvider
{
    string GetName();
}
