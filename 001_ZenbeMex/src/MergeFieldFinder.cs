/*
 * Finds a merge field by name while a document tree is visited. Field starts, separators and ends
 * are tracked in the finder's fields. When a merge field ends, it is built from its recorded start
 * and separator and compared by name; a match is stored and stops the visit.
 * FindMergeFieldInDocument searches forward from a node first and then the whole document, with
 * one finder for both passes.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Document visitor that looks for the mail merge field with the specified name.
/// </summary>
internal sealed class MergeFieldFinder : DocumentVisitor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fieldName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inMergeField;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldStart fieldStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldSeparator fieldSeparator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FieldMergeField result;

    public MergeFieldFinder()
    {
    }

    internal static FieldMergeField FindMergeField(Node node, string name)
    {
        MergeFieldFinder finder = new MergeFieldFinder();
        finder.fieldName = name;
        node.Accept(finder);
        return finder.result;
    }

    internal static FieldMergeField FindMergeFieldInDocument(Node node, string name)
    {
        MergeFieldFinder finder = new MergeFieldFinder();
        finder.fieldName = name;
        finder.VisitFromNode(node);
        if (finder.result != null)
            return finder.result;
        // A document node was already covered by the forward pass, so no second pass is made.
        if (node is Document)
            return null;
        // The second pass reuses the finder, so the field state left by the first pass carries
        // over into it.
        node.Document.Accept(finder);
        return finder.result;
    }

    private bool VisitFromNode(Node node)
    {
        for (Node current = node; current != null; current = current.NextSibling)
        {
            if (!current.Accept(this))
                return false;
        }

        // After the node's siblings, the walk moves to the parent's next sibling. If the parent
        // has none, the walk ends there without climbing further.
        return node.ParentNode != null && node.ParentNode.NextSibling != null && VisitFromNode(node.ParentNode.NextSibling);
    }

    public override VisitorAction VisitFieldStart(FieldStart start)
    {
        // Nodes for which ffyh(this) is false are skipped without changing any state.
        if (!start.ffyh(this))
            return VisitorAction.Continue;
        // Each field start overwrites the flag, so the start of another field type turns tracking
        // off until the next merge field start.
        inMergeField = start.FieldType == FieldType.FieldMergeField;
        if (inMergeField)
        {
            fieldStart = start;
            fieldSeparator = null;
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator separator)
    {
        if (!separator.ffyh(this))
            return VisitorAction.Continue;
        if (inMergeField)
            fieldSeparator = separator;
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd end)
    {
        if (!end.ffyh(this))
            return VisitorAction.Continue;
        if (inMergeField)
        {
            // The field is built from the most recent start and separator. The separator is null
            // if the current field has none.
            FieldMergeField mergeField = (FieldMergeField)FieldFactory.BuildField(fieldStart, fieldSeparator, end);
            if (StringHelper.brpv(mergeField.FieldNameNoPrefix, fieldName))
            {
                result = mergeField;
                return VisitorAction.Stop;
            }
        }

        return VisitorAction.Continue;
    }

    [SpecialName]
    internal override bool bblu()
    {
        return false;
    }
}
