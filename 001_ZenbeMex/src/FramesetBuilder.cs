/// <summary>
/// Builds a frameset tree from a source element and gives the root to document.fcuv. BuildFrameset
/// reads comma-separated sizes from one attribute, giving vertical orientation, or else from a
/// second, giving horizontal; when both are empty it uses one default size. For each size it moves
/// a shared child index to the next child whose name matches one of two element names. It creates a
/// child frameset sized by ApplySize and filled by ReadFrame or by recursion. When children run out
/// it stops, so surplus sizes or children are ignored. ApplySize maps lengths and numbers to Fixed,
/// Absolute to Relative, and anything else to Auto.
/// </summary>
internal sealed class FramesetBuilder
{
    private readonly global::ZenbeMex.Document document;
    private readonly string basePath;
    private readonly ResourceLoader3 resourceLoader;
    internal FramesetBuilder(global::ZenbeMex.Document document, string basePath, ResourceLoader3 resourceLoader)
    {
        this.document = document;
        this.basePath = basePath;
        this.resourceLoader = resourceLoader;
    }
    internal void Build(IBookmarkTarget source)
    {
        global::ZenbeMex.Framesets.Frameset frameset = new global::ZenbeMex.Framesets.Frameset();
        BuildFrameset(source, frameset);
        document.fcuv(frameset);
    }
    private void BuildFrameset(IBookmarkTarget source, global::ZenbeMex.Framesets.Frameset target)
    {
        string[] array = new string[0];
        string text = source.cabe().afvr(StringTable2.Lookup(-2076190655), string.Empty);
        if (text != string.Empty)
        {
            target.ffwl(FrameOrientation.Vertical);
            array = text.Split(',');
        }
        else
        {
            string text2 = source.cabe().afvr(StringTable2.Lookup(-2076190636), string.Empty);
            if (text2 != string.Empty)
            {
                target.ffwl(FrameOrientation.Horizontal);
                array = text2.Split(',');
            }
        }
        if (array.Length == 0)
        {
            array = new string[1] { StringTable2.Lookup(-2076847916) };
        }
        int childIndex = 0;
        foreach (string size in array)
        {
            IBookmarkTarget child = null;
            for (; child == null && childIndex < source.cabd().bews(); childIndex++)
            {
                if (source.cabd()[childIndex] is IBookmarkTarget candidate && (candidate.cabb() == StringTable2.Lookup(-2076798499) || candidate.cabb() == StringTable2.Lookup(-2076398002)))
                {
                    child = candidate;
                }
            }
            if (child == null)
            {
                break;
            }
            global::ZenbeMex.Framesets.Frameset frameset = new global::ZenbeMex.Framesets.Frameset();
            target.ChildFramesets.ffxb(frameset);
            ApplySize(size, frameset);
            string text3 = child.cabb();
            if (text3 == StringTable2.Lookup(-2076798499))
            {
                ReadFrame(child, frameset);
            }
            else if (text3 == StringTable2.Lookup(-2076398002))
            {
                BuildFrameset(child, frameset);
            }
        }
    }
    private void ReadFrame(IBookmarkTarget frame, global::ZenbeMex.Framesets.Frameset target)
    {
        target.ffwm(frame.cabe().afvr(StringTable2.Lookup(-2076873805), string.Empty));
        target.ffwn(frame.cabe().afvr(StringTable2.Lookup(-2076914704), string.Empty));
        target.ffwm(frame.cabe().afvq(StringTable2.Lookup(-2076190692), 0));
        target.ffwn(frame.cabe().afvq(StringTable2.Lookup(-2076190209), 0));
        if (frame.cabe().afvq(StringTable2.Lookup(-2076189933), 0) == 1)
        {
            target.ffwl(FrameBorderKind.Single);
            target.ffwv(UnitConverter.dprs(4.5));
        }
        target.ffwm(frame.cabe().afvr(StringTable2.Lookup(-2076431871), string.Empty) == StringTable2.Lookup(-2076431871));
        string scrolling = frame.cabe().afvr(StringTable2.Lookup(-2076431760), string.Empty);
        if (scrolling == StringTable2.Lookup(-2076432507))
        {
            target.ffwl(FrameBorderKind2.Always);
        }
        else if (scrolling == StringTable2.Lookup(-2076874054))
        {
            target.ffwl(FrameBorderKind2.Never);
        }
        else if (scrolling == StringTable2.Lookup(-2076768867))
        {
            target.ffwl(FrameBorderKind2.Auto);
        }
        string text = CharMap.arkb(frame.cabe().afvr(StringTable2.Lookup(-2076939928), string.Empty));
        if (text != string.Empty)
        {
            target.ffwl(text);
            target.ffwl(resourceLoader.GetDocumentBytes(basePath, text));
        }
    }
    private static void ApplySize(string sizeText, global::ZenbeMex.Framesets.Frameset target)
    {
        ValueKind3 value = FieldCodeParser2.ParseExpression(sizeText.Trim());
        if (value == null)
        {
            target.ffwl(FrameMarginKind.Auto);
            return;
        }
        switch (value.cjkm())
        {
            case ElementKind.Length:
                target.ffwl(FrameMarginKind.Fixed);
                target.ffwl((int)((CssNumber)value).ayve());
                break;
            case ElementKind.Number:
                target.ffwl(FrameMarginKind.Fixed);
                target.ffwl((int)((NumericValue)value).ayve());
                break;
            case ElementKind.Absolute:
                target.ffwl(FrameMarginKind.Relative);
                target.ffwl((int)((AbsoluteUnit)value).ayve());
                break;
            default:
                target.ffwl(FrameMarginKind.Auto);
                break;
        }
    }
}
