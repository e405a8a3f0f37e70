/*
 * Writes a document's frameset tree as nested FRAMESET and FRAME elements through an HtmlWriter.
 * WriteDocument starts at the root frameset. Generate opens a FRAMESET element and walks its
 * children in order, recursing for nested framesets and calling GenerateFrame for the others,
 * while joining each child's size description from GetFrameDescription. After the children are
 * written, that joined list is added as an attribute to the FRAMESET element. Frame source paths
 * come from the injected resolver and are reduced to a file name.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Framesets;

/// <summary>
/// Writes the frameset of a document and all frames in it as HTML.
/// </summary>
internal sealed class FramesetWriter2
{
    /// <summary>
    /// Constructs the writer.
    /// </summary>
    /// <param name="writer">Writer to output the frameset to.</param>
    /// <param name="urlProvider">Allows frame URLs to be modified.</param>
    internal FramesetWriter2(HtmlWriter writer, IFrameSourceResolver urlProvider)
    {
        mWriter = writer;
        mUrlProvider = urlProvider;
    }

    /// <summary>
    /// Outputs the frameset as HTML.
    /// </summary>
    /// <param name="doc">Document to write the frameset for.</param>
    internal void WriteDocument(Document doc)
    {
        // The root always goes through Generate and never GenerateFrame, so only its children and
        // split orientation are written.
        Generate(doc.Frameset);
    }

    private void Generate(Frameset frameset)
    {
        mWriter.StartElement("FRAMESET");
        // The element handle is captured right after StartElement so the size attribute can still
        // be added to it after all child elements have been written.
        ElementBase4 element = mWriter.GetCurrentElement();

        string frameDescriptions = string.Empty;

        foreach (Frameset childFrameset in frameset.ChildFramesets)
        {
            string frameDescription = GetFrameDescription(childFrameset);
            // The separator goes only between entries: for children sized 100 absolute, 50 percent
            // and auto, the list is 100, 50% and * with one separator between each pair.
            if (frameDescriptions.Length != 0)
                frameDescriptions += FRAME_DESCRIPTION_SEPARATOR;
            frameDescriptions += frameDescription;

            if (childFrameset.IsNestedFrameset)
            {
                Generate(childFrameset);
            }
            else
            {
                GenerateFrame(childFrameset);
            }
        }

        // Any orientation other than Rows or Columns adds no size attribute, leaving the joined
        // descriptions unused.
        switch (frameset.FrameSetSplitType)
        {
            case FramesetOrientation.Rows:
                element.GetAttributes().Add(new NamedAttribute(ATTR_FRAME_SPLIT_Y, frameDescriptions));
                break;
            case FramesetOrientation.Columns:
                element.GetAttributes().Add(new NamedAttribute(ATTR_FRAME_SPLIT_X, frameDescriptions));
                break;
        }

        mWriter.EndElement("FRAMESET");
    }

    private void GenerateFrame(Frameset frameset)
    {
        mWriter.StartElement("FRAME", AttrKind.Empty);

        // Margin strings are written only when StringHelper reports them non-empty, while the
        // numeric margins below are written only when positive, so zero or negative values are
        // left out.
        if (StringHelper.IsNotEmpty(frameset.MarginBottom))
            mWriter.Write(ATTR_MARGIN_BOTTOM, frameset.MarginBottom);

        if (StringHelper.IsNotEmpty(frameset.MarginTop))
            mWriter.Write(ATTR_MARGIN_TOP, frameset.MarginTop);

        // The resolver is consulted only when the frame has a default URL, and Path.GetFileName
        // drops any directory part of its result.
        if (StringHelper.IsNotEmpty(frameset.FrameDefaultUrl))
        {
            string linkUrl = mUrlProvider.RetrieveFramePath(frameset);
            mWriter.Write(ATTR_FRAME_URL, Path.GetFileName(linkUrl));
        }

        if (frameset.MarginHeight > 0)
            mWriter.WriteAttribute(ATTR_MARGIN_HEIGHT, frameset.MarginHeight);

        if (frameset.MarginWidth > 0)
            mWriter.WriteAttribute(ATTR_MARGIN_WIDTH, frameset.MarginWidth);

        // The no-border attribute, with value 1, needs both a nonzero border type and a positive
        // border width.
        if (frameset.BorderType != 0 && frameset.BorderWidth > 0)
            mWriter.WriteAttribute(ATTR_NO_BORDER, 1);

        // The attribute's value repeats its own name.
        if (frameset.NoResize)
            mWriter.Write(ATTR_NO_RESIZE, ATTR_NO_RESIZE);

        // Auto, like any value not listed, writes no scrolling attribute.
        switch (frameset.Scrollbars)
        {
            case FrameLinkType.On:
                mWriter.Write(ATTR_SCROLLING, ATTR_SCROLLING_ON);
                break;
            case FrameLinkType.Off:
                mWriter.Write(ATTR_SCROLLING, ATTR_SCROLLING_OFF);
                break;
            case FrameLinkType.Auto:
                break;
        }

        mWriter.EndElement("FRAME");
    }

    private static string GetFrameDescription(Frameset child)
    {
        // Absolute gives the plain number, Percent appends %, Relative appends *, and Auto or any
        // other unit gives a bare * that ignores the size; a Relative size of 2 gives 2*.
        FrameSizeUnit sizeType = child.FrameRelativeSizeType;
        string description;

        switch (sizeType)
        {
            case FrameSizeUnit.Absolute:
                description = FormatHelper.FormatIntCurrent(child.FrameRelativeSize);
                break;
            case FrameSizeUnit.Percent:
                description = FormatHelper.FormatIntCurrent(child.FrameRelativeSize) + "%";
                break;
            case FrameSizeUnit.Relative:
                description = FormatHelper.FormatIntCurrent(child.FrameRelativeSize) + "*";
                break;
            case FrameSizeUnit.Auto:
                description = "*";
                break;
            default:
                description = "*";
                break;
        }

        return description;
    }

    private static readonly string FRAME_DESCRIPTION_SEPARATOR = StringTable.Decode(1247030383);
    private static readonly string ATTR_FRAME_SPLIT_Y = StringTable.Decode(1247738972);
    private static readonly string ATTR_FRAME_SPLIT_X = StringTable.Decode(1247738953);
    private static readonly string ATTR_MARGIN_BOTTOM = StringTable.Decode(1247037779);
    private static readonly string ATTR_MARGIN_TOP = StringTable.Decode(1247144043);
    private static readonly string ATTR_FRAME_URL = StringTable.Decode(1247103169);
    private static readonly string ATTR_MARGIN_HEIGHT = StringTable.Decode(1247739044);
    private static readonly string ATTR_MARGIN_WIDTH = StringTable.Decode(1247739079);
    private static readonly string ATTR_NO_BORDER = StringTable.Decode(1247736731);
    private static readonly string ATTR_NO_RESIZE = StringTable.Decode(1247609661);
    private static readonly string ATTR_SCROLLING = StringTable.Decode(1247609580);
    private static readonly string ATTR_SCROLLING_ON = StringTable.Decode(1247739767);
    private static readonly string ATTR_SCROLLING_OFF = StringTable.Decode(1247037530);

    private readonly HtmlWriter mWriter;
    private readonly IFrameSourceResolver mUrlProvider;
}
