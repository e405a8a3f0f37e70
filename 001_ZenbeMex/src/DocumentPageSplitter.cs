/*
 * Prepares one page's HTML node tree for chunked output and keeps the resulting index of text
 * spans. The constructor takes the second child of the root as the body and then runs Initialize.
 * Initialize splits oversized note elements into smaller copies, tags the body, stamps ids on the
 * listed element kinds, and measures the byte size of the page rendered with an empty body. It
 * passes that size to HtmlChunker and stores the full render, its byte count and the spans in an
 * EntryIndex. The remaining methods read or adjust that stored index: they number and shift the
 * spans, rename them through the tagger, and publish them.
 */
using System.Collections.Generic;
using System;
using ZenbeMex.Saving;

internal sealed class DocumentPageSplitter
{
    private EntryIndex session;
    private readonly NodeTreeBuilder treeBuilder;
    private readonly HtmlSaveOptions saveOptions;
    private readonly LayoutContext7 layoutContext;
    private readonly int pageIndex;
    private readonly RymListProvider linkTagger;
    private readonly ElementNode4 bodyNode;
    private readonly List<ElementNode4> largeNotes;
    internal DocumentPageSplitter(NodeTreeBuilder builder, HtmlSaveOptions options, LayoutContext7 context, RymListProvider tagger, int index) {
        treeBuilder = builder;
        saveOptions = options;
        layoutContext = context;
        linkTagger = tagger;
        pageIndex = index;
        // The second child of the root is taken as the body, so the root must have at least two
        // children. The cast throws InvalidCastException if that child is not an ElementNode4.
        bodyNode = (ElementNode4)treeBuilder.GetRootNode().GetChildren2()[1];
        if (bodyNode.GetName2() == StringTable2.Lookup(-2076398002)) {
            throw new InvalidOperationException(StringTable2.Lookup(-2076252171));
        }
        largeNotes = new List<ElementNode4>();
        Initialize();
    }
    /// <summary>
    /// Element names that AssignIds stamps with an id attribute. Array.IndexOf compares with exact,
    /// case-sensitive string equality.
    /// </summary>
    private static readonly string[] idElementNames = new string[] {
        StringTable2.Lookup(-2076887082),
        StringTable2.Lookup(-2076432872),
        StringTable2.Lookup(-2076432875),
        StringTable2.Lookup(-2076432889),
        StringTable2.Lookup(-2076432847),
        StringTable2.Lookup(-2076190574),
        StringTable2.Lookup(-2076873746),
        StringTable2.Lookup(-2076849670),
        StringTable2.Lookup(-2076431274),
        StringTable2.Lookup(-2076873809),
        StringTable2.Lookup(-2076244932),
        StringTable2.Lookup(-2076432808),
        StringTable2.Lookup(-2076743103),
        StringTable2.Lookup(-2076956521),
        StringTable2.Lookup(-2076357894),
        StringTable2.Lookup(-2076244501),
        StringTable2.Lookup(-2076432826),
        StringTable2.Lookup(-2076874210),
        StringTable2.Lookup(-2076432772),
        StringTable2.Lookup(-2076432789),
        StringTable2.Lookup(-2076406570),
        StringTable2.Lookup(-2076190535),
        StringTable2.Lookup(-2076432798),
        StringTable2.Lookup(-2076441978),
        StringTable2.Lookup(-2076982213),
        StringTable2.Lookup(-2076431348),
        StringTable2.Lookup(-2076431301),
        StringTable2.Lookup(-2076431310),
        StringTable2.Lookup(-2076431319),
        StringTable2.Lookup(-2076431328),
        StringTable2.Lookup(-2076431265),
        StringTable2.Lookup(-2076982218),
        StringTable2.Lookup(-2076432754),
        StringTable2.Lookup(-2076873754),
        StringTable2.Lookup(-2076357940),
        StringTable2.Lookup(-2076432716),
        StringTable2.Lookup(-2076358316),
        StringTable2.Lookup(-2076325595),
        StringTable2.Lookup(-2076441969),
        StringTable2.Lookup(-2076259602),
        StringTable2.Lookup(-2076432734),
        StringTable2.Lookup(-2076248161),
        StringTable2.Lookup(-2076432673),
        StringTable2.Lookup(-2076441968),
        StringTable2.Lookup(-2076248205),
        StringTable2.Lookup(-2076887490),
        StringTable2.Lookup(-2076936282),
        StringTable2.Lookup(-2076248210),
        StringTable2.Lookup(-2076887498),
        StringTable2.Lookup(-2076244869),
        StringTable2.Lookup(-2076244916),
        StringTable2.Lookup(-2076432683),
        StringTable2.Lookup(-2076890855),
        StringTable2.Lookup(-2076940135),
        StringTable2.Lookup(-2076798995),
        StringTable2.Lookup(-2076940222),
        StringTable2.Lookup(-2076426420),
        StringTable2.Lookup(-2076358169),
        StringTable2.Lookup(-2076432702),
        StringTable2.Lookup(-2076431338),
        StringTable2.Lookup(-2076432664),
        StringTable2.Lookup(-2076248225),
        StringTable2.Lookup(-2076441959),
        StringTable2.Lookup(-2076725846),
        StringTable2.Lookup(-2076190463)
    };
    /// <summary>
    /// Sets the session cursor to delta, then walks the spans in list order. Each span gets a
    /// consecutive count starting at firstCount, a depth equal to the sum of the offsets of the
    /// spans before it, and its size moved by delta. Example: firstCount 5 and spans with offsets
    /// 10 and 20 give counts 5 and 6, depths 0 and 10, and each size grows by delta.
    /// </summary>
    internal void OffsetEntries(int delta, int firstCount) {
        GetSession().SetCursor(delta);
        int depth = 0;
        foreach (TextSpan span in GetEntries()) {
            span.SetCount(firstCount);
            span.SetDepth(depth);
            span.SetSize(span.GetSize() + delta);
            firstCount++;
            depth += span.GetOffset();
        }
    }
    /// <summary>
    /// Sends each span's current name, count and size to the tagger. The values are whatever the
    /// spans hold at that moment, such as those set by OffsetEntries.
    /// </summary>
    internal void PublishEntries() {
        foreach (TextSpan span in GetEntries()) {
            linkTagger.ApplyRanges(span.GetName(), span.GetCount(), span.GetSize());
        }
    }
    internal void ResolveEntries() {
        foreach (TextSpan span in GetEntries()) {
            // Each name is replaced by the tagger's rewritten form, so any later BuildEntryText or
            // PublishEntries sees the rewritten names.
            span.SetName(linkTagger.ApplyAll(span.GetName()));
        }
    }
    internal EntryIndex GetSession() {
        return session;
    }
    private void SetSession(EntryIndex value) {
        session = value;
    }
    internal List<TextSpan> GetEntries() {
        return GetSession().GetEntries();
    }
    /// <summary>
    /// Joins the session name with each span name in list order, with no separator.
    /// </summary>
    internal string BuildEntryText() {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        text.Append(GetSession().GetName());
        foreach (TextSpan span in GetEntries()) {
            text.Append(span.GetName());
        }
        return text.ToString();
    }
    /// <summary>
    /// The session ordinal plus the sum of the span offsets. Example: ordinal 100 and offsets 10
    /// and 20 give 130.
    /// </summary>
    internal int ComputeTotalSize() {
        int total = GetSession().GetOrdinal();
        foreach (TextSpan span in GetEntries()) {
            total += span.GetOffset();
        }
        return total;
    }
    private void CollectLargeNotes(ElementNode4 node) {
        // A node counts as large only when all four tests hold: its name matches, it has exactly
        // one child, that child is a TextNode2, and its rendered HTML is over 8192 characters
        // long. The limit counts characters, not encoded bytes. The search then keeps descending
        // into every element child.
        if (node.GetName2() == StringTable2.Lookup(-2076940222) && node.GetChildren2().GetCount() == 1 && node.GetChildren2()[0] is TextNode2 && ExportHelpers.SaveToHtmlString(node, saveOptions).Length > 8192) {
            largeNotes.Add(node);
        }
        foreach (TreeNode3 child in node.GetChildren2()) {
            if (child is ElementNode4) {
                CollectLargeNotes((ElementNode4)child);
            }
        }
    }
    private void SplitLargeNotes() {
        int offset;
        ElementNode4 parent;
        int position;
        char[] chars;
        System.Byte[] buffer;
        ElementNode4 copy;
        System.Text.Encoder encoder;
        int charsUsed;
        TextNode2 textNode;
        // Each large note is removed from its parent and replaced, at the same index, by a run of
        // clones that each hold one piece of its text. position advances after each insert so the
        // pieces stay in order.
        foreach (ElementNode4 note in largeNotes) {
            parent = note.Data();
            position = parent.GetChildren2().IndexOf(note);
            parent.GetChildren2().Remove(note);
            string html = ExportHelpers.SaveToHtmlString((TextNode2)note.GetChildren2()[0], saveOptions);
            encoder = saveOptions.Encoding.GetEncoder();
            chars = html.ToCharArray();
            offset = 0;
            // Encoder.Convert is called with flush set to true. It converts as many characters as
            // fit in the 4096-byte buffer, reports them in charsUsed, and sets completed only once
            // all the input is consumed. So each piece encodes to at most 4096 bytes. Example:
            // 10000 characters in a one-byte-per-character encoding give pieces of 4096, 4096 and
            // 1808 characters.
            buffer = new byte[4096];
            bool completed;
            do {
                int bytesUsed;
                encoder.Convert(chars, offset, chars.Length - offset, buffer, 0, buffer.Length, true, out charsUsed, out bytesUsed, out completed);
                textNode = new TextNode2(new string(chars, offset, charsUsed));
                copy = (ElementNode4)note.CloneDetached();
                copy.GetChildren2().Add(textNode);
                parent.GetChildren2().Insert(position, copy);
                position++;
                offset += charsUsed;
            } while (!completed);
        }
    }

    /// <summary>
    /// Walks the tree depth-first, handling a node before its children. Each matching element gets
    /// the id Base32Codec.Encode(baseId + counter, 1). counter is passed by ref so the numbering
    /// continues across the whole recursion. Example: on page 2, baseId is 2000000, so the first
    /// match encodes 2000000 and the second encodes 2000001.
    /// </summary>
    private static void AssignIds(ElementNode4 node, long baseId, ref int counter) {
        if (Array.IndexOf(idElementNames, node.GetName2()) != -1) {
            string id = Base32Codec.Encode(baseId + counter, 1);
            NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076252665), id);
            node.GetAttributes().Add(attribute);
            counter = counter + 1;
        }
        foreach (TreeNode3 child in node.GetChildren2()) {
            if (child is ElementNode4) {
                AssignIds((ElementNode4)child, baseId, ref counter);
            }
        }
    }
    private void Initialize() {
        // Large notes are split before tagging and id assignment, so the new pieces are the nodes
        // that get tagged and numbered.
        CollectLargeNotes(bodyNode);
        SplitLargeNotes();
        linkTagger.TagNodes(bodyNode);
        string html;
        // The 1000000L literal makes the multiplication use long, so large page indexes do not
        // overflow int. Pages stay in separate id ranges while a page has fewer than a million
        // matches.
        long baseId = pageIndex * 1000000L;
        int start, end;
        string head;
        int headSize;
        List<TextSpan> spans;
        int counter = 0;
        AssignIds(bodyNode, baseId, ref counter);
        html = RenderWithoutBody();
        // head runs from the start of the empty-body render through the first character of the end
        // marker found after the start marker. If the start marker is missing, start is -1 and the
        // second IndexOf throws ArgumentOutOfRangeException. If only the end marker is missing,
        // end becomes 0 and head is empty.
        start = html.IndexOf(StringTable2.Lookup(-2076252611), StringComparison.Ordinal);
        end = html.IndexOf(StringTable2.Lookup(-2076874239), start, StringComparison.Ordinal) + 1;
        head = html.Substring(0, end);
        // The head is measured in bytes of the output encoding, the same unit that SplitLargeNotes
        // uses to bound the note pieces.
        headSize = saveOptions.Encoding.GetByteCount(head);
        spans = HtmlChunker.SplitDocument(saveOptions, layoutContext, pageIndex, bodyNode, headSize);
        // The full document is rendered after SplitDocument has run, and is stored together with
        // its byte count in the output encoding.
        html = ExportHelpers.SaveToHtmlString(treeBuilder.GetRootNode(), saveOptions);
        SetSession(new EntryIndex(html, saveOptions.Encoding.GetByteCount(html), pageIndex, spans));
    }
    private string RenderWithoutBody() {
        // The children are copied into a list first, because removing them while enumerating the
        // live collection would change it mid-loop.
        List<TreeNode3> children = new List<TreeNode3>();
        foreach (TreeNode3 child in bodyNode.GetChildren2()) {
            children.Add(child);
        }
        foreach (TreeNode3 child in children) {
            bodyNode.GetChildren2().Remove(child);
        }
        string html = ExportHelpers.SaveToHtmlString(treeBuilder.GetRootNode(), saveOptions);
        // Add appends, and the body is empty at this point, so the children return in their
        // original order.
        foreach (TreeNode3 child in children) {
            bodyNode.GetChildren2().Add(child);
        }
        return html;
    }
}
