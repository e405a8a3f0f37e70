/*
 * Wraps a source of start, end and text nodes and cuts the output off at a maximum number of items
 * per container, of top-level sections and of total text characters. ReadNext passes nodes through
 * while counting them and tracks the open element labels on a stack. When a limit is hit, it
 * drains or skips the source and substitutes synthetic nodes. A queue of notice nodes, built at
 * construction, is emitted once the source runs dry. After a text cut-off, that queue is rebuilt
 * to first close the elements that are still open.
 */
using System.Collections.Generic;

using GalnoRas.Parser.Data;

internal sealed partial class LimitingReader : ArchiveEntryBase, System.IDisposable
{
    private readonly int maxItems;

    private readonly int maxSections;

    private readonly int maxTextLength;
    
    /// <summary>
    /// Holds the nodes that ReadNext returns one per call after the source returns null.
    /// </summary>
    private readonly Queue<MetadataGroup> pendingNodes;

    /// <summary>
    /// Holds the labels of the start nodes not yet closed. Count 1 means only the outermost element
    /// is open.
    /// </summary>
    private readonly Stack<string> openElements;

    private ArchiveEntryBase source;

    private int itemCount;

    private int sectionCount;

    private int textLength;

    public LimitingReader(ArchiveEntryBase source, int maxItems, int maxSections, int maxTextLength)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.azv(844083642));
        }

        this.source = source;
        this.maxItems = maxItems;
        this.maxSections = maxSections;
        this.maxTextLength = maxTextLength;
        this.pendingNodes = new Queue<MetadataGroup>();
        this.EnqueueNotice();
        this.openElements = new Stack<string>();

        this.itemCount = 0;
        this.sectionCount = 0;
        this.textLength = 0;
    }

    public override bool IsLimited
    {
        get { return true; }
    }

    public static ArchiveEntryBase Wrap(ArchiveEntryBase source)
    {
        // Wrapping happens only when a source is given and CapacityLimits.IsLicensed returns
        // false. Otherwise the source is returned unchanged.
        if (source != null && !CapacityLimits.IsLicensed())
        {
            ArchiveEntryBase reader = new LimitingReader(source);
            return reader;
        }

        return source;
    }

    public new void Dispose()
    {
        this.ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }

    public override MetadataGroup ReadNext()
    {
        var node = this.source.ReadNext();
        if (node == null)
        {
            if (this.pendingNodes.Count > 0)
            {
                return this.pendingNodes.Dequeue();
            }
            
            return null;
        }

        // The source's end node with this label is dropped. The last queued notice node carries
        // the same label, so that queued node closes the output instead.
        if (node.GetKind() == ElementKind.in_end_node && node.GetLabel() == ResourceStrings.azv(844076642))
        {
            return this.ReadNext();
        }
        
        var metadata = new List<MetadataItem>();
        if (this.IsTextLimitExceeded(node, metadata))
        {
            // The truncation keeps the total at exactly maxTextLength. Example: with a limit of
            // 100, 90 characters earlier and a 30-character node, textLength is 120, so 100 - (120
            // - 30) = 10 characters are kept.
            var text = node.GetDetail().Substring(0, this.maxTextLength - (this.textLength - node.GetDetail().Length));
            return new MetadataGroup(ElementKind.in_text_node, ResourceStrings.azv(844076558), text, metadata);
        }
        
        // A container start node resets the item count, so maxItems applies to each container
        // separately.
        if (node.GetKind() == ElementKind.in_start_node && node.GetLabel() == ResourceStrings.azv(844076943))
        {
            this.itemCount = 0;
        }

        // Depth is tracked before the limit checks, because both checks read the stack as it
        // stands with this node already pushed.
        this.TrackDepth(node);

        if (this.IsSectionLimitExceeded(node))
        {
            // The source was just drained, so this call finds it empty and begins returning the
            // queued nodes.
            return this.ReadNext();
        }

        if (this.IsItemLimitExceeded(node))
        {
            // A synthetic end node replaces the container's own end node, which SkipToContainerEnd
            // has already consumed.
            return new MetadataGroup(ElementKind.in_end_node, ResourceStrings.azv(844076943));
        }

        return node;
    }

    private bool IsItemLimitExceeded(MetadataGroup node)
    {
        if (node.GetKind() == ElementKind.in_start_node && node.GetLabel() == ResourceStrings.azv(844075248))
        {
            this.itemCount++;
            if (this.itemCount > this.maxItems)
            {
                this.SkipToContainerEnd();
                return true;
            }
        }

        return false;
    }

    private bool IsSectionLimitExceeded(MetadataGroup node)
    {
        // The count of 2 is taken after the push, so only sections directly under the outermost
        // element are counted.
        if (node.GetKind() == ElementKind.in_start_node && node.GetLabel() == ResourceStrings.azv(844075171) && this.openElements.Count == 2)
        {
            this.sectionCount++;
            if (this.sectionCount > this.maxSections)
            {
                this.SkipRemaining();
                return true;
            }
        }

        return false;
    }

    private bool IsTextLimitExceeded(MetadataGroup node, IList<MetadataItem> metadata)
    {
        if (node.GetKind() == ElementKind.in_text_node && node.GetLabel() == ResourceStrings.azv(844076558) && !string.IsNullOrEmpty(node.GetDetail()))
        {
            this.textLength += node.GetDetail().Length;
            if (this.textLength > this.maxTextLength)
            {
                this.SkipRemaining();

                // Build a queue to write
                this.pendingNodes.Clear();
                // End nodes close every open element except the outermost one, innermost first,
                // before the notice is queued again.
                while (this.openElements.Count > 1)
                {
                    this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_end_node, this.openElements.Pop()));
                }

                this.EnqueueNotice();
                // The truncated text node keeps the metadata items of the original node.
                for (int i = 0; i < node.GetCount(); i++)
                {
                    metadata.Add(node[i]);
                }

                return true;
            }
        }
        
        return false;
    }

    private void SkipToContainerEnd()
    {
        // On entry, the item and its container are both on the stack. Example: [root, container,
        // item] gives level 1, which the stack reaches when the container's end node is popped.
        var level = this.openElements.Count - 2;
        var node = this.source.ReadNext();
        
        while (node != null )
        {
            this.TrackDepth(node);

            if (node.GetKind() == ElementKind.in_end_node)
            {
                if (node.GetLabel() == ResourceStrings.azv(844076943) && this.openElements.Count == level)
                {
                    return;
                }
            }
            
            node = this.source.ReadNext();
        }
    }

    private void SkipRemaining()
    {
        // The loop reads and discards every remaining node until the source returns null.
        for (var node = this.source.ReadNext(); node != null; node = this.source.ReadNext())
        {
        }
    }

    public override void Reset()
    {
        this.itemCount = 0;
        this.sectionCount = 0;
        this.textLength = 0;
        // The pending queue is not touched here. Only the counters, the depth stack and the source
        // are reset.
        this.openElements.Clear();
        this.source.Reset();
    }

    private void TrackDepth(MetadataGroup node)
    {
        if (node.GetKind() == ElementKind.in_start_node)
        {
            this.openElements.Push(node.GetLabel());
        }

        if (node.GetKind() == ElementKind.in_end_node)
        {
            // Text nodes leave the stack unchanged. Each end node pops one label without comparing
            // it to its own.
            this.openElements.Pop();
        }
    }

    private void EnqueueNotice()
    {
        // The notice is one section holding one inner element with a log path as its text,
        // followed by the closing node that ReadNext suppresses from the source.
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_start_node, ResourceStrings.azv(844075171)));
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_start_node, ResourceStrings.azv(844075222)));
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_text_node, ResourceStrings.azv(844076558), ResourcePaths.GetLogPath()));
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_end_node, ResourceStrings.azv(844075222)));
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_end_node, ResourceStrings.azv(844075171)));
        this.pendingNodes.Enqueue(new MetadataGroup(ElementKind.in_end_node, ResourceStrings.azv(844076642)));
    }

    private void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (this.source != null)
            {
                this.source.Dispose();
                this.source = null;
            }
        }
    }
}
