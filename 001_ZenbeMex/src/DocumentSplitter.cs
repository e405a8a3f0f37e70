/*
 * Prepares one part of an HTML export for page splitting, and does all of this work inside the
 * constructor. It splits oversized text paragraphs in the body into several copies and hands the
 * body to resourceWriter. It then tags matching elements with numbered w:customMarkDels attributes
 * and measures the encoded length of everything before the body content. PageSplitter.agiy cuts
 * the body into PageEntry runs, and the full rendering plus those runs are kept as a PageBuffer.
 * The remaining methods work on that buffer: OffsetEntries renumbers and shifts the entries,
 * SaveEntries and LoadEntryData move entry data through resourceWriter, and BuildText and
 * GetTotalLength join the pieces back together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex.Fonts;
using ZenbeMex.Saving;
using ZenbeMex;

internal sealed class DocumentSplitter
{
    private PageBuffer pageBuffer;
    private readonly SourceDocument document;
    private readonly HtmlSaveOptions saveOptions;
    private readonly ResourceContext context;
    private readonly int partIndex;
    private readonly ResourceWriter resourceWriter;
    private readonly ContainerNode contentElement;
    private readonly List<ContainerNode> largeElements;

    internal DocumentSplitter(SourceDocument document, HtmlSaveOptions saveOptions, ResourceContext context, ResourceWriter resourceWriter, int partIndex)
    {
        this.document = document;
        this.saveOptions = saveOptions;
        this.context = context;
        this.resourceWriter = resourceWriter;
        this.partIndex = partIndex;

        // The content element is the second child of the root returned by ciyu(). If that child is
        // not named "body", the constructor throws and treats the document as empty.
        contentElement = (ContainerNode) this.document.ciyu().ejhj()[1];
        if (contentElement.ejhi() != "body")
            throw new InvalidOperationException("The document is empty.");

        largeElements = new List<ContainerNode>();

        // SplitContent runs here, so the page buffer is already set before any caller can reach
        // GetPage or the other accessors.
        SplitContent();
    }

    /// <summary>
    /// Names of the elements that receive a unique id attribute.
    /// </summary>
    private static readonly string[] elementNames =
    {
        StringTable.cgza(1247024265), StringTable.cgza(1247739552), StringTable.cgza(1247739549),
        StringTable.cgza(1247739535), StringTable.cgza(1247739513), StringTable.cgza(1247738906),
        StringTable.cgza(1247037710), StringTable.cgza(1247079194), StringTable.cgza(1247609090),
        StringTable.cgza(1247037775), StringTable.cgza(1247680644), StringTable.cgza(1247739488),
        StringTable.cgza(1247170014), StringTable.cgza(1247086763), StringTable.cgza(1247568854),
        StringTable.cgza(1247680691), StringTable.cgza(1247739470), StringTable.cgza(1247037694),
        StringTable.cgza(1247739460), StringTable.cgza(1247739443), StringTable.cgza(1247650274),
        StringTable.cgza(1247738881), StringTable.cgza(1247739434), StringTable.cgza(1247618066),
        StringTable.cgza(1246944174), StringTable.cgza(1247609144), StringTable.cgza(1247609143),
        StringTable.cgza(1247609134), StringTable.cgza(1247609125), StringTable.cgza(1247609116),
        StringTable.cgza(1247609099), StringTable.cgza(1246944153), StringTable.cgza(1247739414),
        StringTable.cgza(1247037702), StringTable.cgza(1247568856), StringTable.cgza(1247739388),
        StringTable.cgza(1247571808), StringTable.cgza(1247604593), StringTable.cgza(1247618075),
        StringTable.cgza(1247797686), StringTable.cgza(1247739370), StringTable.cgza(1247792950),
        StringTable.cgza(1247739367), StringTable.cgza(1247618092), StringTable.cgza(1247792970),
        StringTable.cgza(1247024177), StringTable.cgza(1247103568), StringTable.cgza(1247792965),
        StringTable.cgza(1247024169), StringTable.cgza(1247680579), StringTable.cgza(1247680596),
        StringTable.cgza(1247739357), StringTable.cgza(1247021916), StringTable.cgza(1247103090),
        StringTable.cgza(1247257037), StringTable.cgza(1247103157), StringTable.cgza(1247613272),
        StringTable.cgza(1247571635), StringTable.cgza(1247739338), StringTable.cgza(1247609154),
        StringTable.cgza(1247739312), StringTable.cgza(1247793014), StringTable.cgza(1247618101),
        StringTable.cgza(1247186055), StringTable.cgza(1247739273)
    };

    /// <summary>
    /// Each entry gets a consecutive index starting at index, and its bjab is set to bjaf() plus
    /// offset. Its position is the running sum of bjab() over the entries before it. For example,
    /// with offset 10 and bjaf values 5 and 7, the new bjab values are 15 and 17, and the first
    /// position is 0.
    /// </summary>
    internal void OffsetEntries(int offset, int index)
    {
        GetPage().dgca(offset);

        int position = 0;
        foreach (PageEntry entry in GetEntries())
        {
            entry.bizz(index);
            entry.bjaa(position);
            entry.bjab(entry.bjaf() + offset);
            index++;
            position += entry.bjab();
        }
    }

    internal void SaveEntries()
    {
        foreach (PageEntry entry in GetEntries())
        {
            resourceWriter.dmfw(entry.bjaa(), entry.bjad(), entry.bjaf());
        }
    }

    internal void LoadEntryData()
    {
        foreach (PageEntry entry in GetEntries())
        {
            // Data is read back with the same bjaa() key that SaveEntries passed to dmfw, then
            // stored through bizy.
            entry.bizy(resourceWriter.dmfx(entry.bjaa()));
        }
    }

    internal PageBuffer GetPage()
    {
        return pageBuffer;
    }

    private void SetPage(PageBuffer page)
    {
        this.pageBuffer = page;
    }

    internal List<PageEntry> GetEntries()
    {
        return GetPage().dgcc();
    }

    internal string BuildText()
    {
        StringBuilder contents = new StringBuilder();

        // The page text from dgca() comes first, followed by each entry's bjad() in list order.
        // GetTotalLength sums dgcb() and each bjab() in the same way.
        contents.Append(GetPage().dgca());

        foreach (PageEntry run in GetEntries())
            contents.Append(run.bjad());

        return contents.ToString();
    }

    internal int GetTotalLength()
    {
        int length = GetPage().dgcb();

        foreach (PageEntry run in GetEntries())
            length += run.bjab();

        return length;
    }

    /// <summary>
    /// Collects the elements whose single text child renders to more than 8192 characters.
    /// </summary>
    private void CollectLargeElements(ContainerNode element)
    {
        // This walk only records elements and recurses below every container. Splitting waits for
        // SplitLargeElements, because changing child lists inside the foreach over ejhj() would
        // break the enumeration.
        if (element.ejhi() == "p")
        {
            // Only p elements whose sole child is a TextNode qualify. The 8192 limit is measured
            // in rendered characters, not encoded bytes.
            if (element.ejhj().aqor() == 1 && (element.ejhj()[0] is TextNode))
            {
                string html = HtmlExporter.RenderToHtml(element, saveOptions);

                if (html.Length > 8 * 1024)
                    largeElements.Add(element);
            }
        }

        // Go over all the children of the node.
        foreach (Node4 node in element.ejhj())
            if (node is ContainerNode)
                CollectLargeElements((ContainerNode) node);
    }

    private void SplitLargeElements()
    {
        foreach (ContainerNode paragraph in largeElements)
        {
            ContainerNode parentNode = paragraph.dzph();
            int index = parentNode.ejhj().aqos(paragraph);
            // The original paragraph is removed first. Each part is then inserted at index, which
            // grows by one each time, so the parts take its place in their original order.
            parentNode.ejhj().aqor(paragraph);

            // Split the text into parts of at most 4096 encoded bytes, each in its own copy of the element.
            string styleText = HtmlExporter.RenderToHtml((TextNode) paragraph.ejhj()[0], saveOptions);
            Encoder encoder = saveOptions.Encoding.GetEncoder();
            char[] text = styleText.ToCharArray();
            int charCount = 0;
            byte[] write = new byte[4 * 1024];
            bool completed;

            do
            {
                // Each call encodes as many characters as fit in the 4096-byte buffer. The bytes
                // themselves are discarded; only textLen is used to cut the string. For example,
                // text that encodes to 10000 single-byte characters yields parts of 4096, 4096 and
                // 1808 characters. completed turns true once all remaining input has been
                // consumed.
                encoder.Convert(text, charCount, text.Length - charCount,
                    write, 0, write.Length, true, out int textLen, out int encLen, out completed);

                TextNode textPart = new TextNode(new string(text, charCount, textLen));
                ContainerNode part = (ContainerNode) paragraph.dzpm();
                part.ejhj().aqoq(textPart);
                parentNode.ejhj().aqoq(index, part);
                index++;
                charCount += textLen;
            } while (!completed);
        }
    }

    private static void AddUniqueIds(ContainerNode element, long idBase, ref int counter)
    {
        // Array.IndexOf matches names against elementNames exactly and case-sensitively.
        if (Array.IndexOf(elementNames, element.ejhi()) != -1)
        {
            string uniqueID = NumberFormatter3.dddl(idBase + counter, 1);
            AttributeNode attr = new AttributeNode("w:customMarkDels", uniqueID);
            element.ejhk().ceuc((NamedAttribute) attr);
            // counter is passed by ref, so numbering continues across the whole pre-order walk
            // instead of restarting in each subtree.
            counter++;
        }

        foreach (Node4 child in element.ejhj())
            if (child is ContainerNode)
                AddUniqueIds((ContainerNode) child, idBase, ref counter);
    }

    private void SplitContent()
    {
        // Splitting happens before dmfv and before the id pass, so both the resource writer and
        // the numbering see the split parts.
        CollectLargeElements(contentElement);
        SplitLargeElements();
        resourceWriter.dmfv(contentElement);

        // Ids start at partIndex * 1000000 and rise by one per tagged element. For example, part 3
        // numbers its elements 3000000, 3000001 and so on before NumberFormatter3.dddl formats
        // them.
        long vmlSignature = (long) this.partIndex * 1000000L;
        int vmlElementId = 0;
        AddUniqueIds(contentElement, vmlSignature, ref vmlElementId);

        string oldHtml = RenderWithoutContent();
        // headContent ends one character past the start of the second marker, searched for from
        // the first marker onward. If the second marker is absent, IndexOf returns -1 and
        // headContent is empty.
        int endMarkerIndexTemp = oldHtml.IndexOf(StringTable.cgza(1247788692), StringComparison.Ordinal);
        int endMarkerIndex =
            oldHtml.IndexOf(StringTable.cgza(1247037665), endMarkerIndexTemp, StringComparison.Ordinal) + 1;
        string headContent = oldHtml.Substring(0, endMarkerIndex);
        // This is a byte count in saveOptions.Encoding, not a character count, for the text before
        // the body content.
        int headCharLength = saveOptions.Encoding.GetByteCount(headContent);

        List<PageEntry> runList = PageSplitter.agiy(saveOptions, context, partIndex, contentElement, headCharLength);

        // The final rendering happens after the splits and ids are applied, so the stored HTML and
        // its byte count include them.
        string newHtml = HtmlExporter.RenderToHtml(document.ciyu(), saveOptions);

        SetPage(new PageBuffer(newHtml, saveOptions.Encoding.GetByteCount(newHtml), partIndex, runList));
    }

    /// <summary>
    /// Renders the document with the children of the content element temporarily removed.
    /// </summary>
    private string RenderWithoutContent()
    {
        // Children are copied to a list first, because removing them while enumerating ejhj()
        // would change the collection being walked. They are appended back in the same order
        // afterwards, which leaves the body as it was.
        List<Node4> childNodes = new List<Node4>();
        foreach (Node4 node in contentElement.ejhj())
            childNodes.Add(node);

        foreach (Node4 node in childNodes)
            contentElement.ejhj().aqor(node);

        string contentsOnly = HtmlExporter.RenderToHtml(document.ciyu(), saveOptions);

        foreach (Node4 node in childNodes)
            contentElement.ejhj().aqoq(node);

        return contentsOnly;
    }
}
