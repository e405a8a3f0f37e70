/*
 * Tracks field start, separator and end characters as they are visited, keeping a stack of the
 * innermost open field characters and a stack of nesting depths, one depth per scope opened with
 * PushLevel. Hyperlink fields that pass IsProcessableField are turned into OnHyperlink and
 * EndField calls, and their characters are not passed on. Every other field character goes to
 * OnFieldChar with a callout id chosen by its node type. Shapes report their links straight to
 * OnHyperlink through VisitShape.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal abstract partial class FieldVisitor
{
    /// <summary>
    /// Depths of nested field codes, one entry per scope; only the top entry is read or changed.
    /// </summary>
    private readonly Stack<int> levels;

    /// <summary>
    /// Holds one entry per open field: its start, replaced by its separator once that is visited.
    /// </summary>
    private readonly Stack<ZenbeMex.Fields.FieldChar> fieldChars;

    protected FieldVisitor()
    {
        this.fieldChars = new Stack<ZenbeMex.Fields.FieldChar>();
        this.levels = new Stack<int>();
    }

    internal void VisitFieldChar(ZenbeMex.Fields.FieldChar d)
    {
        // Inside a processable hyperlink's start, characters are dropped unless they belong to the
        // field whose Start cglg() returns.
        if (this.IsInsideHyperlinkStart() && (object)this.cglg() != (object)d.GetField().Start)
            return;

        string calloutId;
        switch (d.NodeType)
        {
            case NodeType.FieldStart:
                calloutId = StringTable.cgza(1247786773);
                this.fieldChars.Push(d);
                this.SetCurrentLevel(this.CurrentLevel() + 1);
                break;
            case NodeType.FieldSeparator:
                calloutId = StringTable.cgza(1247738785);
                // The separator replaces its own start, so the field's result counts one level
                // shallower than its code.
                this.fieldChars.Pop();
                this.fieldChars.Push(d);
                this.SetCurrentLevel(this.CurrentLevel() - 1);
                break;
            case NodeType.FieldEnd:
                calloutId = StringTable.cgza(1247105901);
                // Depth drops here only for a field with no separator: start takes depth 0 to 1
                // and end takes it back to 0. With a separator, the drop already happened at the
                // separator.
                if (this.fieldChars.Pop().NodeType == NodeType.FieldStart)
                    this.SetCurrentLevel(this.CurrentLevel() - 1);
                break;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247774975));
        }

        // A processable hyperlink whose result is a single shape makes no call at all.
        if (IsHyperlink(d) && IsProcessableField(d))
        {
            if (!HasShapeResult(d.GetField()))
                this.ProcessHyperlink(d);
        }
        else
            this.OnFieldChar(d, calloutId);
    }

    internal void VisitShape(Shape d) => this.OnHyperlink(d.fevx(), d.fevy(), d.Target, d.ScreenTip, null, true);

    internal void PushLevel() => this.levels.Push(0);

    internal void PopLevel() => this.levels.Pop();

    private static bool IsHyperlink(ZenbeMex.Fields.FieldChar d) => d.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink;

    protected virtual bool IsProcessableField(ZenbeMex.Fields.FieldChar d)
    {
        ZenbeMex.Fields.Field field = d.GetField();

        // The start, separator (if any) and end must share one parent.
        if ((field.Separator != null && (object)field.Start.ParentNode != (object)field.Separator.ParentNode) ||
            (object)field.Start.ParentNode != (object)field.End.ParentNode)
            return false;

        if (field.Start.fgfg().aqxs())
            return false;

        if (UrlHelper.dnil(HyperlinkField.ParseFieldCode(field.GetFieldCode()).GetAddress()))
            return false;

        if (ContainsNestedFields(field))
            return false;

        if (ContainsLinkedLayout(field))
            return false;

        return true;
    }

    private static bool HasShapeResult(ZenbeMex.Fields.Field d)
    {
        ZenbeMex.Node endSibling = d.End.PreviousSibling;
        // True when one shape sits directly between the separator and the end.
        return endSibling is ShapeBase && (object)endSibling.PreviousSibling == (object)d.Separator;
    }

    private void ProcessHyperlink(ZenbeMex.Fields.FieldChar d)
    {
        switch (d.NodeType)
        {
            case NodeType.FieldStart:
                HyperlinkField fieldInfo = HyperlinkField.ParseFieldCode(d.GetField().GetFieldCode());
                this.OnHyperlink(fieldInfo.GetAddress(), fieldInfo.GetSubAddress(),
                                 fieldInfo.GetTarget(), fieldInfo.GetScreenTip(), fieldInfo.GetArguments(),
                                 !fieldInfo.IsOpenInNewWindow());
                break;

            case NodeType.FieldEnd:
                this.EndField();
                break;

            case NodeType.FieldSeparator:
                // A separator makes no call, so the result text falls between OnHyperlink and
                // EndField.
                break;

            default:
                throw new InvalidOperationException(StringTable.cgza(1247774943));
        }
    }

    private static bool ContainsNestedFields(ZenbeMex.Fields.Field d)
    {
        foreach (ZenbeMex.Node c in d.ffcr())
        {
            if (c is ZenbeMex.Fields.FieldChar)
                return true;
        }

        return false;
    }

    private static bool ContainsLinkedLayout(ZenbeMex.Fields.Field d)
    {
        foreach (ZenbeMex.Node c in d.ffcr())
        {
            IBoundedLayout layout = (object)c as IBoundedLayout;
            // A node counts as linked when either its Tail or its Head is set.
            if (layout != null && (layout.Tail() != null || layout.Head() != null))
                return true;
        }

        return false;
    }

    internal bool IsInsideHyperlinkStart()
    {
        return this.IsNested() && IsHyperlink(this.cglg()) && IsProcessableField(this.cglg()) && this.cglg().NodeType == NodeType.FieldStart;
    }

    internal bool IsNested() => this.CurrentLevel() != 0;

    internal bool HasOpenFields() => this.fieldChars.Count > 0;

    /// <summary>
    /// With no scope pushed, the depth reads as 0.
    /// </summary>
    private int CurrentLevel() => this.levels.Count <= 0 ? 0 : this.levels.Peek();

    private void SetCurrentLevel(int d)
    {
        // With no scope pushed, this creates the bottom entry instead of replacing one.
        if (this.levels.Count > 0)
            this.levels.Pop();

        this.levels.Push(d);
    }

    /// <summary>
    /// Arguments arrive as address, sub-address, target, screen tip, arguments, then the flag.
    /// </summary>
    protected abstract void OnHyperlink(string d, string e, string f, string g, string h, bool i);

    internal abstract void EndField();

    protected abstract void OnFieldChar(ZenbeMex.Fields.FieldChar d, string e);
}
