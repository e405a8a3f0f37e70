/*
 * Writes a document's frameset tree as nested elements through HtmlWriter. Export starts at the
 * root, and WriteFrameset recurses into child framesets until it reaches leaves, which WriteFrame
 * emits. A column layout wraps each child in its own pair of elements, while a row layout opens
 * one outer element holding one element per child. Each child gets a style bag with its size and,
 * unless it is the last child, a spacing length. Frame settings that are not written as markup are
 * reported as hints to the warning collector.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Framesets;

internal sealed class FramesetHtmlWriter
{
    private readonly HtmlWriter writer;
    private readonly IFrameSourceResolver sourceResolver;
    private readonly WarningCollector warnings;
    private readonly string framesetClassName;
    private readonly string frameClassName;

    internal FramesetHtmlWriter(HtmlWriter writer, IFrameSourceResolver sourceResolver, WarningCollector warnings, string framesetClassName, string frameClassName)
    {
        this.writer = writer;
        this.sourceResolver = sourceResolver;
        this.warnings = warnings;
        this.framesetClassName = framesetClassName;
        this.frameClassName = frameClassName;
    }

    internal void Export(Document document)
    {
        this.WriteFrameset(document.Frameset);
    }

    private void WriteFrameset(Frameset frameset)
    {
        this.writer.WriteStartElement(StringTable.GetString(1247037764));
        // The same table entry names the attribute that carries framesetClassName here and
        // frameClassName on frame elements.
        this.writer.WriteAttribute(StringTable.GetString(1247103215), this.framesetClassName);
        // An orientation other than Columns or Rows writes the element and its attribute with no
        // children.
        switch (frameset.GetOrientation())
        {
            case FramesetOrientation.Columns:
                this.WriteColumnsFrameset(frameset);
                break;
            case FramesetOrientation.Rows:
                this.WriteRowsFrameset(frameset);
                break;
        }
        this.writer.WriteEndElement(StringTable.GetString(1247037764));
    }

    /// <summary>
    /// Each child opens two nested elements, which are closed in reverse order after the child's
    /// content. Its width goes through AddColumnSize and its spacing is added horizontally, so gaps
    /// lie between columns.
    /// </summary>
    private void WriteColumnsFrameset(Frameset frameset)
    {
        for (int index = 0; index < frameset.ChildFramesets.Count; index++)
        {
            Frameset child = frameset.ChildFramesets[index];
            this.writer.WriteStartElement(StringTable.GetString(1247037959));
            this.writer.WriteStartElement(StringTable.GetString(1247037744));
            PropertyBag7 style = new PropertyBag7();
            style.Add(StringTable.GetString(1247612037), StringTable.GetString(1247104922));
            AddColumnSize(child, style);
            double spacing = GetSpacingAfter(frameset.ChildFramesets, index);
            if (!MathUtil.IsZero(spacing))
            {
                style.AddHorizontal(Value2.TextSymbol123, new CssLength(spacing, LengthUnit.Point), null);
            }
            if (style.GetCount() != 0)
            {
                this.writer.WriteStyle(style.GetStyle());
            }
            // A child that has children of its own recurses into WriteFrameset and opens a new
            // frameset element; a child without children is a leaf written as a frame.
            if (child.HasChildFramesets())
            {
                this.WriteFrameset(child);
            }
            else
            {
                this.WriteFrame(child);
            }
            this.writer.WriteEndElement(StringTable.GetString(1247037744));
            this.writer.WriteEndElement(StringTable.GetString(1247037959));
        }
    }

    /// <summary>
    /// Unlike the column layout, a single outer element wraps all children, and each child opens
    /// only one element. The size comes from AddRowSize and the spacing is added vertically.
    /// </summary>
    private void WriteRowsFrameset(Frameset frameset)
    {
        this.writer.WriteStartElement(StringTable.GetString(1247037959));
        for (int index = 0; index < frameset.ChildFramesets.Count; index++)
        {
            Frameset child = frameset.ChildFramesets[index];
            this.writer.WriteStartElement(StringTable.GetString(1247037744));
            PropertyBag7 style = new PropertyBag7();
            style.Add(StringTable.GetString(1247612037), StringTable.GetString(1247104922));
            AddRowSize(child, style);
            double spacing = GetSpacingAfter(frameset.ChildFramesets, index);
            if (!MathUtil.IsZero(spacing))
            {
                style.AddVertical(Value2.TextSymbol123, new CssLength(spacing, LengthUnit.Point), null);
            }
            if (style.GetCount() != 0)
            {
                this.writer.WriteStyle(style.GetStyle());
            }
            if (child.HasChildFramesets())
            {
                this.WriteFrameset(child);
            }
            else
            {
                this.WriteFrame(child);
            }
            this.writer.WriteEndElement(StringTable.GetString(1247037744));
        }
        this.writer.WriteEndElement(StringTable.GetString(1247037959));
    }

    /// <summary>
    /// Attributes are written as soon as they are found, while margin entries are collected in the
    /// bag, which is written once just before the element closes.
    /// </summary>
    private void WriteFrame(Frameset frame)
    {
        this.writer.WriteStartElement(StringTable.GetString(1247739393));
        this.writer.WriteAttribute(StringTable.GetString(1247103215), this.frameClassName);
        PropertyBag7 style = new PropertyBag7();
        style.Add(StringTable.GetString(1247103472), StringTable.GetString(1247103498));
        if (StringHelper.HasChars(frame.GetFrameName()))
        {
            this.writer.WriteAttribute(StringTable.GetString(1247037779), frame.GetFrameName());
        }
        if (StringHelper.HasChars(frame.GetLongDescription()))
        {
            this.writer.WriteAttribute(StringTable.GetString(1247144043), frame.GetLongDescription());
        }
        // Only the file name of the resolved local path is written, so directories are dropped: a
        // resolved "parts/page.html" becomes "page.html".
        if (StringHelper.HasChars(frame.FrameDefaultUrl))
        {
            string path = PathCombiner.ToLocalPath(this.sourceResolver.ResolveSourcePath(frame));
            this.writer.WriteAttribute(StringTable.GetString(1247103169), Path.GetFileName(path));
        }
        // A margin of zero or less adds nothing. A positive width fills two style entries and a
        // positive height fills two others, each converted to points.
        if (frame.GetMarginWidth() > 0)
        {
            style.Add(StringTable.GetString(1247618061), UnitConverter4.ConvertToPoints(frame.GetMarginWidth()), LengthUnit.Point);
            style.Add(StringTable.GetString(1247615968), UnitConverter4.ConvertToPoints(frame.GetMarginWidth()), LengthUnit.Point);
        }
        if (frame.GetMarginHeight() > 0)
        {
            style.Add(StringTable.GetString(1247615929), UnitConverter4.ConvertToPoints(frame.GetMarginHeight()), LengthUnit.Point);
            style.Add(StringTable.GetString(1247615912), UnitConverter4.ConvertToPoints(frame.GetMarginHeight()), LengthUnit.Point);
        }
        // A non-resizable frame and any scrollbar mode other than Auto produce a hint rather than
        // markup, so these settings are absent from the output.
        if (!frame.IsResizable())
        {
            this.warnings.Warn(WarningType.Hint, StringTable.GetString(1247797918));
        }
        if (frame.GetScrollbarMode() != FrameScrollbarMode.Auto)
        {
            this.warnings.Warn(WarningType.Hint, StringTable.GetString(1247797808));
        }
        this.writer.WriteStyle(style.GetStyle());
        this.writer.WriteEndElement(StringTable.GetString(1247739393));
    }

    /// <summary>
    /// Size types other than Auto, Absolute and Percentage leave the bag unchanged. Auto is written
    /// in pixels just like Absolute. A Percentage size of 40 goes through AddPercent with 40.
    /// </summary>
    private static void AddRowSize(Frameset frameset, PropertyBag7 style)
    {
        switch (frameset.GetSizeType())
        {
            default:
                return;
            case FrameSizeUnit.Auto:
            case FrameSizeUnit.Absolute:
                style.Add(StringTable.GetString(1247139337), frameset.GetSize(), LengthUnit.Pixel);
                break;
            case FrameSizeUnit.Percentage:
                style.AddPercent(StringTable.GetString(1247139337), frameset.GetSize());
                break;
        }
    }

    private static void AddColumnSize(Frameset frameset, PropertyBag7 style)
    {
        switch (frameset.GetSizeType())
        {
            default:
                return;
            case FrameSizeUnit.Auto:
            case FrameSizeUnit.Absolute:
                style.Add(StringTable.GetString(1247139313), frameset.GetSize(), LengthUnit.Pixel);
                break;
            case FrameSizeUnit.Percentage:
                style.AddPercent(StringTable.GetString(1247139313), frameset.GetSize());
                break;
        }
    }

    /// <summary>
    /// The last child always gets 0. For any other child, its own spacing wins; if it has none, the
    /// next sibling's spacing is used, and the value is then converted to points. Example: with
    /// three children where only child 1 has spacing 6, child 0 takes 6 from child 1, child 1 uses
    /// its own 6, and child 2 gets 0. Callers write no spacing entry when MathUtil.IsZero accepts
    /// the result.
    /// </summary>
    private static double GetSpacingAfter(FramesetCollection framesets, int index)
    {
        if (index == framesets.Count - 1)
        {
            return 0.0;
        }
        double spacing = 0.0;
        Frameset current = framesets[index];
        if (current.HasFrameSpacing())
        {
            spacing = current.GetFrameSpacing();
        }
        else if (index + 1 < framesets.Count)
        {
            Frameset next = framesets[index + 1];
            if (next.HasFrameSpacing())
            {
                spacing = next.GetFrameSpacing();
            }
        }
        return UnitConverter4.ConvertSpacingToPoints(spacing);
    }
}
