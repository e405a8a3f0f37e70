/*
 * Builds a tree of layout items from a tree of LayoutNode10 contexts, then runs ordered resolution
 * passes over it. CreateItem picks the item class from each context's format kind and recurses
 * through AddChildren. InitItem links each context to its item through context.Parent and records
 * the pair in the items map, while paragraph and leaf contexts are kept in lists for later passes.
 * Build depends on its order: creating the tree fills those lists, options are applied to the
 * root, paragraph items receive their children, and only then are references resolved. The result
 * is the item built for the root context.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeGraphBuilder
{
    public NodeGraphBuilder(DrawingContext document)
    {
        this.document = document;
    }

    public ILayoutInfo Build()
    {
        LayoutNode10 root = LayoutTreeFactory.CreateRoot(this.document);
        // The returned item is not kept here; Build reaches it afterwards through root.Parent,
        // which InitItem sets.
        this.CreateItem(root);
        this.document.GetOptions().Apply(root);
        this.AttachParagraphChildren();
        this.ResolveReferences(root);

        return root.Parent;
    }

    private void AttachParagraphChildren()
    {
        // Paragraph containers are filled only after the whole tree exists, using the Parent items
        // of each paragraph context's container children.
        foreach (LayoutNode10 context in this.paragraphContexts)
        {
            ((ContainerNode3)context.Parent).AddItems(CollectItems(context));
        }
    }

    private static List<ILayoutInfo> CollectItems(LayoutNode10 context)
    {
        List<ILayoutInfo> paragraphs = new List<ILayoutInfo>();

        foreach (LayoutNode10 simpleParagraphContext in context.Container.CollectChildren(false))
        {
            paragraphs.Add(simpleParagraphContext.Parent);
        }
        return paragraphs;
    }

    private void ResolveReferences(LayoutNode10 root)
    {
        // Every pass runs over all contexts before the next begins: Prepare, bookmark then
        // hyperlink resolution at the root, per-context Resolve, leaf Link with the item map,
        // Resolve with the map, Link, and finally Complete.
        foreach (LayoutNode10 context in root.CollectDescendants(false))
        {
            context.Parent.Prepare();
        }

        root.Layout.Resolve(FormatCode.Bookmark);
        root.Layout.Resolve(FormatCode.Hyperlink);

        foreach (LayoutNode10 context in root.CollectDescendants(false))
        {
            context.Layout.Resolve();
        }

        foreach (LayoutNode10 leafContext in this.leafContexts)
        {
            leafContext.Layout.Link(this.items);
        }

        foreach (LayoutNode10 context in root.CollectDescendants(true))
        {
            context.Layout.Resolve(this.items);
        }

        foreach (LayoutNode10 context in root.CollectDescendants(true))
        {
            context.Layout.Link();
        }

        foreach (LayoutNode10 context in root.CollectDescendants(true))
        {
            context.Layout.Complete();
        }
    }

    private ILayoutInfo CreateItem(LayoutNode10 context)
    {
        // A context without a format is rejected; the First, Last, Equal and Inline kinds and any
        // unknown kind throw with separate messages.
        if (context.Format == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1247153723));
        }

        switch (context.Format.GetKind())
        {
            case ColorKind2.Document:
                return this.CreateGroup(context);
            case ColorKind2.Section:
                return this.CreateSequence(context);
            case ColorKind2.Paragraph:
                return this.CreateContainer(context);
            case ColorKind2.Selection:
                return this.CreateSelection(context);
            case ColorKind2.Block:
                return this.CreateRepeat(context);
            case ColorKind2.Run:
                return this.CreateLeaf(context);

            case ColorKind2.First:
            case ColorKind2.Last:
            case ColorKind2.Equal:
            case ColorKind2.Inline:
                throw new InvalidOperationException(StringTable.GetString(1247153701));

            default:
                throw new InvalidOperationException(StringTable.GetString(1247153657));
        }
    }

    private void AddChildren(LayoutBlock parent, LayoutNode10 context)
    {
        // Builds each child recursively, so the whole subtree exists before the parent's creator
        // returns; ParentItem is set after the child is added.
        foreach (LayoutNode10 nodeContext in context.Children)
        {
            ILayoutInfo child = this.CreateItem(nodeContext);

            parent.GetChildren().Add(child);
            child.ParentItem = parent;
        }
    }

    private ILayoutInfo CreateGroup(LayoutNode10 context)
    {
        GroupNode group = new GroupNode(this.document);
        this.InitItem(group, context);
        NodeConsumer.AddDefaultKeys(context);
        this.AddChildren(group, context);
        return group;
    }

    private ILayoutInfo CreateSequence(LayoutNode10 context)
    {
        SequenceNode section = new SequenceNode(this.document);
        this.InitItem(section, context);
        NodeConsumer.AddFullTrack(context);
        this.AddChildren(section, context);
        return section;
    }

    private ILayoutInfo CreateContainer(LayoutNode10 context)
    {
        // Paragraph containers do not build their children here; only a leading Section child
        // becomes a NestedNode now, and other items are attached later by AttachParagraphChildren.
        ContainerNode3 paragraph = new ContainerNode3(this.document);
        this.InitItem(paragraph, context);
        paragraph.Initialize();

        paragraph.AssignExtra(
            this.FormatTypeName(
                paragraph.GetHeadItem(),
                context.Metrics.GetText(),
                paragraph.IsAfterDot()));

        NodeConsumer.AddExtendedTrack(context);
        this.AddLeadingNested(context.Children, paragraph);

        this.paragraphContexts.Add(context);

        return paragraph;
    }

    private void AddLeadingNested(List<LayoutNode10> children, ContainerNode3 paragraph)
    {
        // Does nothing when there are no children or the first child is not a Section; otherwise
        // that child becomes a NestedNode whose extra value is the container's tail item.
        if (children == null || children.Count == 0)
        {
            return;
        }

        LayoutNode10 child = children[0];
        if (child.Format.GetKind() != ColorKind2.Section)
        {
            return;
        }

        NestedNode run = new NestedNode(this.document);
        this.InitItem(run, child);
        NodeConsumer.AddFullTrack(child);

        run.AssignExtra(paragraph.GetTailItem());

        paragraph.AddItem(run);
        run.ParentItem = paragraph;
    }

    private ILayoutInfo CreateSelection(LayoutNode10 context)
    {
        SelectionNode run = new SelectionNode(this.document);

        this.InitItem(run, context);
        NodeConsumer.AddBasicTrack(context);

        this.AddChildren(run, context);
        return run;
    }

    private ILayoutInfo CreateRepeat(LayoutNode10 context)
    {
        RepeatNode block = new RepeatNode(this.document);

        this.InitItem(block, context);
        NodeConsumer.AddOverflowTrack(context);

        this.AddChildren(block, context);
        return block;
    }

    private ILayoutInfo CreateLeaf(LayoutNode10 context)
    {
        LeafNode inline = new LeafNode(this.document);

        this.InitItem(inline, context);
        this.AddChildren(inline, context);

        // Leaf contexts are kept so ResolveReferences can link them against the item map.
        this.leafContexts.Add(context);

        return inline;
    }

    private void InitItem(ILayoutInfo item, LayoutNode10 context)
    {
        // Head, tail, metrics, style and items are copied to the item; with no context items, the
        // head alone is wrapped in a one-element list. Setting context.Parent is how Build and the
        // later passes reach the item, and the map entry is overwritten if the same item is
        // initialized twice.
        item.Assign(context.Head);
        item.AssignExtra(context.Tail);
        item.Assign(context.Metrics.GetPrimary());
        item.AssignExtra(this.FormatTypeName(context.Head, context.Metrics.GetText(), false));
        item.Assign(context.Style);

        item.Assign(context.Items != null ? context.Items : WrapItem(context.Head));

        item.ApplyLayoutPass(context.Format.GetPass());

        context.Parent = item;

        this.items[item] = context;
    }

    private static List<ChildItem> WrapItem(ChildItem child)
    {
        return new List<ChildItem>() { child };
    }

    public string FormatTypeName(ChildItem element, string text, bool afterDot)
    {
        // Non-empty metrics text takes priority. Otherwise the font-metrics level is capped at 4
        // (level 7 formats as 4) and the style kind picks a table format: bullets ignore level and
        // prefix, numbers use the level, and formal and mixed kinds also use a prefix chosen by
        // afterDot; other kinds give an empty string.
        if (StringHelper.HasText(text))
        {
            return text;
        }

        int index = this.document.GetFontMetrics().GetLevel(element);
        if (index > 4)
        {
            index = 4;
        }

        string prefix = afterDot ? StringTable.GetString(1247160135) : StringTable.GetString(1247160126);

        switch (element.GetStyleKind())
        {
            case StyleKind.Bullet:
                return StringTable.GetString(1247158899);
            case StyleKind.Number:
                return string.Format(StringTable.GetString(1247153617), index);
            case StyleKind.FormalNumber:
                return string.Format(StringTable.GetString(1247153603), prefix, index);
            case StyleKind.MixedBulletNumber:
                return string.Format(StringTable.GetString(1247153590), prefix, index);
            default:
                return string.Empty;
        }
    }

    private readonly DrawingContext document;

    /// <summary>
    /// Maps each built item to its context; passed to the leaf Link pass and to Resolve.
    /// </summary>
    private readonly Dictionary<ILayoutInfo, LayoutNode10> items =
        new Dictionary<ILayoutInfo, LayoutNode10>();

    private readonly List<LayoutNode10> paragraphContexts = new List<LayoutNode10>();

    private readonly List<LayoutNode10> leafContexts = new List<LayoutNode10>();
}
