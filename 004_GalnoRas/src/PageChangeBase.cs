/*
 * Describes one changed page in a comparison result: scalar details such as change type, layout,
 * depth, style changes, formatting, caption and tags live in fields with plain get/set pairs,
 * while each content collection is left to derived classes through abstract getters and setters.
 * GetElementKind always reports "Page", and the source page metrics are reachable only inside the
 * assembly.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal abstract class PageChangeBase : ChangeElement
{
    /// <summary>
    /// Only this field has internal accessors; the other fields are exposed publicly.
    /// </summary>
    private IPageMetrics sourceInfo;
    private ChangeType changeType;
    private ShapeStyleBase layout;
    private int depth;
    private StyleChangeInfo[] styleChanges;
    private ComparisonStateBase formatting;
    private string caption;
    private List<string> tags;

    /// <summary>
    /// The setters for the list collections share the name SetBlocks and differ only in the list's
    /// element type, so the compiler picks the overload from the static type of the list passed; a
    /// null literal argument would be ambiguous among them.
    /// </summary>
    internal abstract List<IDocumentMetrics> GetNotes();

    internal abstract void SetBlocks(List<IDocumentMetrics> value);

    internal abstract List<IMatrixHolder> GetRuns();

    internal abstract void SetBlocks(List<IMatrixHolder> value);

    internal abstract List<IRecordSet> GetTables();

    internal abstract void SetBlocks(List<IRecordSet> value);

    /// <summary>
    /// Header and footer are single metadata lists rather than lists of blocks, so they have their
    /// own named getters and setters instead of SetBlocks overloads.
    /// </summary>
    internal abstract IMetadataList GetHeader();

    internal abstract void SetHeader(IMetadataList value);

    internal abstract IMetadataList GetFooter();

    internal abstract void SetFooter(IMetadataList value);

    internal abstract List<AlignedItem> GetShapes();

    internal abstract void SetBlocks(List<AlignedItem> value);

    internal abstract List<ShapeStyleBase> GetLayouts();

    internal abstract void SetBlocks(List<ShapeStyleBase> value);

    internal abstract List<ComparisonOptionsBase> GetSections();

    internal abstract void SetBlocks(List<ComparisonOptionsBase> value);

    /// <summary>
    /// Unlike the collections, the context has a getter only; derived classes decide where it comes
    /// from.
    /// </summary>
    internal abstract object GetContext();

    internal IPageMetrics GetSourceInfo()
    {
        return sourceInfo;
    }

    internal void SetSourceInfo(IPageMetrics value)
    {
        sourceInfo = value;
    }

    public string GetElementKind()
    {
        return "Page";
    }

    public ChangeType GetChangeType()
    {
        return changeType;
    }

    public void SetChangeType(ChangeType value)
    {
        changeType = value;
    }

    public ShapeStyleBase GetLayout()
    {
        return layout;
    }

    public void SetLayout(ShapeStyleBase value)
    {
        layout = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    /// <summary>
    /// Any int is stored, with no range check.
    /// </summary>
    public void SetDepth(int value)
    {
        depth = value;
    }

    public StyleChangeInfo[] GetStyleChanges()
    {
        return styleChanges;
    }

    /// <summary>
    /// The caller's array itself is kept, so later changes to its elements show through
    /// GetStyleChanges.
    /// </summary>
    public void SetStyleChanges(StyleChangeInfo[] value)
    {
        styleChanges = value;
    }

    public ComparisonStateBase GetFormatting()
    {
        return formatting;
    }

    public void SetFormatting(ComparisonStateBase value)
    {
        formatting = value;
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        caption = value;
    }

    public List<string> GetTags()
    {
        return tags;
    }

    /// <summary>
    /// The list reference is stored as given, so the caller and this page share one list.
    /// </summary>
    public void SetTags(List<string> value)
    {
        tags = value;
    }
}
