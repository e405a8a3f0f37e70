/*
 * Writes a Frameset tree as nested elements through a NodeTreeBuilder. WriteFrameset opens an
 * element for each frameset and recurses into child framesets or writes leaf frames as void
 * elements. It collects each child's size text into one separator-joined string, which goes on the
 * parent element as an attribute whose name depends on the orientation. The ImageUrlResolver
 * supplies the file name used for a frame's default URL.
 */
using ZenbeMex;
using ZenbeMex.Framesets;

internal sealed class FramesetHtmlWriter2
{
    private readonly NodeTreeBuilder builder;
    private readonly ImageUrlResolver urlResolver;

    internal FramesetHtmlWriter2(NodeTreeBuilder builder, ImageUrlResolver urlResolver)
    {
        this.builder = builder;
        this.urlResolver = urlResolver;
    }

    internal void WriteDocumentFrameset(Document document)
    {
        // Entry point; it starts at the document's root Frameset.
        this.WriteFrameset(document.Frameset);
    }

    private void WriteFrameset(Frameset frameset)
    {
        this.builder.PushElement(global::StringTable2.Lookup(-2076398002));
        // The element is captured before any children are pushed, so the size attribute lands on
        // this frameset's element even after nested output.
        ElementNode4 element = this.builder.GetCurrentNode();
        string sizes = string.Empty;
        foreach (Frameset child in frameset.ChildFramesets)
        {
            string size = GetFrameSize(child);
            // The separator goes only between entries, so sizes "a" and "b" give "a", then "a" +
            // separator + "b".
            if (sizes.Length != 0)
            {
                sizes += global::StringTable2.Lookup(-2076897292);
            }
            sizes += size;
            // ffwv chooses between recursing into a nested frameset and writing a leaf frame.
            if (child.ffwv())
            {
                this.WriteFrameset(child);
            }
            else
            {
                this.WriteFrame(child);
            }
        }
        // Orientations other than Horizontal or Vertical get no size attribute.
        switch (frameset.ffwr())
        {
            case FrameOrientation.Horizontal:
                element.GetAttributes().aiij(new NamedReference(global::StringTable2.Lookup(-2076190636), sizes));
                break;
            case FrameOrientation.Vertical:
                element.GetAttributes().aiij(new NamedReference(global::StringTable2.Lookup(-2076190655), sizes));
                break;
        }
        // The name passed here matches the push above, which keeps the builder's element stack
        // balanced.
        this.builder.PopNamedElement(global::StringTable2.Lookup(-2076398002));
    }

    /// <summary>
    /// Each attribute is emitted only when its source value is valid or positive, so unset
    /// properties produce no attribute at all.
    /// </summary>
    private void WriteFrame(Frameset frame)
    {
        this.builder.PushTypedElement(global::StringTable2.Lookup(-2076798499), NodeKind2.Void);
        if (StringHelper.IsValid(frame.ffwl()))
        {
            this.builder.doey(global::StringTable2.Lookup(-2076873805), frame.ffwl());
        }
        if (StringHelper.IsValid(frame.ffwm()))
        {
            this.builder.doey(global::StringTable2.Lookup(-2076914704), frame.ffwm());
        }
        if (StringHelper.IsValid(frame.FrameDefaultUrl))
        {
            // Only the file-name part of the resolved URL is written, because Path.GetFileName
            // drops any directory part.
            string url = this.urlResolver.cagg(frame);
            this.builder.doey(global::StringTable2.Lookup(-2076939928), System.IO.Path.GetFileName(url));
        }
        if (frame.ffws() > 0)
        {
            this.builder.AddValueElement(global::StringTable2.Lookup(-2076190692), frame.ffws());
        }
        if (frame.ffwt() > 0)
        {
            this.builder.AddValueElement(global::StringTable2.Lookup(-2076190209), frame.ffwt());
        }
        if (frame.ffww() != default(hqy) && frame.ffwy() > 0)
        {
            // Written with a fixed value of 1 only when ffww is non-default and ffwy is positive.
            this.builder.AddValueElement(global::StringTable2.Lookup(-2076189933), 1);
        }
        if (frame.ffwn())
        {
            // The attribute name and its value are the same string.
            this.builder.doey(global::StringTable2.Lookup(-2076431871), global::StringTable2.Lookup(-2076431871));
        }
        switch (frame.ffwu())
        {
            case FrameBorderKind2.Always:
                this.builder.doey(global::StringTable2.Lookup(-2076431760), global::StringTable2.Lookup(-2076432507));
                break;
            case FrameBorderKind2.Never:
                this.builder.doey(global::StringTable2.Lookup(-2076431760), global::StringTable2.Lookup(-2076874054));
                break;
            case FrameBorderKind2.Auto:
                // Auto writes no border attribute.
                break;
        }
        this.builder.PopNamedElement(global::StringTable2.Lookup(-2076798499));
    }

    /// <summary>
    /// Fixed, Percent and Relative format ffwq with dxgn; Percent and Relative add a suffix.
    /// Default and any unlisted kind give the same fixed string.
    /// </summary>
    private static string GetFrameSize(Frameset frame)
    {
        FrameMarginKind kind = frame.ffwp();
        string size;
        switch (kind)
        {
            case FrameMarginKind.Fixed:
                size = NumberFormatter3.dxgn(frame.ffwq());
                break;
            case FrameMarginKind.Percent:
                size = NumberFormatter3.dxgn(frame.ffwq()) + global::StringTable2.Lookup(-2076939424);
                break;
            case FrameMarginKind.Relative:
                size = NumberFormatter3.dxgn(frame.ffwq()) + global::StringTable2.Lookup(-2076896335);
                break;
            case FrameMarginKind.Default:
                size = global::StringTable2.Lookup(-2076847916);
                break;
            default:
                size = global::StringTable2.Lookup(-2076847916);
                break;
        }
        return size;
    }
}
