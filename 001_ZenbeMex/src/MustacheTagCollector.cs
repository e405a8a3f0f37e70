/*
 * Collects merge-field items and mustache tags from a document into a single list in visit order.
 * When tags are requested, the constructor groups the tags from MergeFieldConverter by their
 * reference run before the walk starts. During the walk each run first adds its own tags, then the
 * base visitor handles it, and the base reports merge fields through AddCurrentTag.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.MailMerging;

using Document = ZenbeMex.Document;

internal sealed class MustacheTagCollector: DocumentVisitor2
{
    /// <summary>
    /// Null when tags were not requested. Several tags can share a run and keep their original
    /// order.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IDictionary<Run, IList<MustacheTag>> tagsByRun;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<object> items = new List<object>();

    /// <summary>
    /// The four merge field types handed to the base visitor.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly FieldType[] MergeFieldTypes = new FieldType[4]
    {
        FieldType.FieldMergeBarcode,
        FieldType.FieldMergeField,
        FieldType.FieldMergeRec,
        FieldType.FieldMergeSeq
    };

    private MustacheTagCollector(Document d, bool e)
        : base(MergeFieldTypes)
    {
        // With e false the map stays null, so GetTags gives null for every run and only
        // AddCurrentTag items are collected.
        if (!e)
        {
            return;
        }

        tagsByRun = new Dictionary<Run, IList<MustacheTag>>();
        foreach (MustacheTag item in MergeFieldConverter.GetMustacheTags(d))
        {
            GetOrCreateTags(item.ReferenceRun).Add(item);
        }
    }

    internal static IList<object> Collect(Document d, bool e)
    {
        MustacheTagCollector obj = new MustacheTagCollector(d, e);
        // The walk fills items, and the list is returned as it stands.
        obj.akeh(d);
        return obj.items;
    }

    public override VisitorAction VisitRun(Run d)
    {
        IList<MustacheTag> list = this.GetTags(d);
        if (list != null)
        {
            // A run's tags are added before base.VisitRun, so they come ahead of anything the base
            // reports for that run.
            foreach (MustacheTag item in list)
            {
                items.Add(item);
            }
        }

        return base.VisitRun(d);
    }

    protected override void AddCurrentTag()
    {
        items.Add(this.akeg());
    }

    private IList<MustacheTag> GetTags(Run d)
    {
        if (tagsByRun == null)
        {
            return null;
        }

        tagsByRun.TryGetValue(d, out IList<MustacheTag> value);
        return value;
    }

    private IList<MustacheTag> GetOrCreateTags(Run d)
    {
        IList<MustacheTag> list = this.GetTags(d);
        if (list == null)
        {
            list = new List<MustacheTag>();
            // Only reached from the constructor after tagsByRun is created, so the map is never
            // null here.
            tagsByRun.Add(d, list);
        }

        return list;
    }
}
