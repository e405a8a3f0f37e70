/*
 * Emits a frameset tree as nested markup through NodeTreeBuilder. It starts at the document's root
 * frameset and recurses: a frameset element wraps its children, which are laid out per row or per
 * column depending on orientation. Each leaf becomes a frame element with optional name, title,
 * file-name URL and margin styles. Sizes come from each child's size type plus a fixed size
 * borrowed from a neighbour. Frame features that are not emitted are reported as hints on the
 * LayoutContext7.
 */
using ZenbeMex;
using ZenbeMex.Framesets;
using System.IO;

internal sealed class FramesetHtmlWriter
{
    private readonly NodeTreeBuilder _builder;
    private readonly ImageUrlResolver _urlResolver;
    private readonly LayoutContext7 _context;
    private readonly string _framesetValue;
    private readonly string _frameValue;

    internal FramesetHtmlWriter(NodeTreeBuilder builder, ImageUrlResolver urlResolver, LayoutContext7 context,
        string framesetValue, string frameValue)
    {
        _builder = builder;
        _urlResolver = urlResolver;
        _context = context;
        _framesetValue = framesetValue;
        _frameValue = frameValue;
    }

    internal void WriteFramesetDocument(Document document)
    {
        WriteFrameset(document.Frameset);
    }

    /// <summary>
    /// Each push is matched by a pop with the same looked-up name, so the element nesting stays
    /// balanced across recursion. Orientations other than Vertical and Horizontal produce an
    /// element with only the value attribute and no children.
    /// </summary>
    private void WriteFrameset(Frameset frameset)
    {
        _builder.PushElement(StringTable2.Lookup(-2076873820));
        _builder.WriteAttribute(StringTable2.Lookup(-2076940238), _framesetValue);
        switch (frameset.Orientation)
        {
            case FrameOrientation.Vertical:
                WriteRows(frameset);
                break;
            case FrameOrientation.Horizontal:
                WriteColumns(frameset);
                break;
        }
        _builder.PopNamedElement(StringTable2.Lookup(-2076873820));
    }

    /// <summary>
    /// Each child gets its own pair of nested wrapper elements, an outer and an inner one, with a
    /// style node built from its size. The child's frameset or frame is written inside the inner
    /// wrapper. The pops run in reverse order of the pushes.
    /// </summary>
    private void WriteRows(Frameset frameset)
    {
        for (int i = 0; i < frameset.ChildFramesets.Count; i++)
        {
            Frameset child = frameset.ChildFramesets[i];
            _builder.PushElement(StringTable2.Lookup(-2076874521));
            _builder.PushElement(StringTable2.Lookup(-2076873776));

            AttributeBuilder style = new AttributeBuilder();
            style.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076939414));
            AddRowSize(child, style);

            // A zero result, as for the last child or when neither this child nor the next has a
            // fixed size, adds no fixed row value.
            double fixedSize = GetFixedSize(frameset.ChildFramesets, i);
            if (!MathUtil.IsZero(fixedSize))
                style.AddRowValue(ValueKind3.Fixed, new CssNumber(fixedSize, LengthUnit.Point), null);

            if (style.Count != 0)
                _builder.AddNode(style.Build());

            if (child.IsFrameset)
                WriteFrameset(child);
            else
                WriteFrame(child);

            _builder.PopNamedElement(StringTable2.Lookup(-2076873776));
            _builder.PopNamedElement(StringTable2.Lookup(-2076874521));
        }
    }

    /// <summary>
    /// Unlike WriteRows, the outer wrapper element is pushed once for the whole set, and only the
    /// inner wrapper repeats per child, so all columns sit inside a single outer element.
    /// </summary>
    private void WriteColumns(Frameset frameset)
    {
        _builder.PushElement(StringTable2.Lookup(-2076874521));
        for (int i = 0; i < frameset.ChildFramesets.Count; i++)
        {
            Frameset child = frameset.ChildFramesets[i];
            _builder.PushElement(StringTable2.Lookup(-2076873776));

            AttributeBuilder style = new AttributeBuilder();
            style.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076939414));
            AddColumnSize(child, style);

            double fixedSize = GetFixedSize(frameset.ChildFramesets, i);
            if (!MathUtil.IsZero(fixedSize))
                style.AddColumnValue(ValueKind3.Fixed, new CssNumber(fixedSize, LengthUnit.Point), null);

            if (style.Count != 0)
                _builder.AddNode(style.Build());

            if (child.IsFrameset)
                WriteFrameset(child);
            else
                WriteFrame(child);

            _builder.PopNamedElement(StringTable2.Lookup(-2076873776));
        }
        _builder.PopNamedElement(StringTable2.Lookup(-2076874521));
    }

    /// <summary>
    /// The style node is always added to the frame, even when only its initial entry is present.
    /// </summary>
    private void WriteFrame(Frameset frame)
    {
        _builder.PushElement(StringTable2.Lookup(-2076432711));
        _builder.WriteAttribute(StringTable2.Lookup(-2076940238), _frameValue);

        AttributeBuilder style = new AttributeBuilder();
        style.Add(StringTable2.Lookup(-2076936698), StringTable2.Lookup(-2076936680));

        if (StringHelper.IsValid(frame.FrameName))
            _builder.WriteAttribute(StringTable2.Lookup(-2076873805), frame.FrameName);

        if (StringHelper.IsValid(frame.FrameTitle))
            _builder.WriteAttribute(StringTable2.Lookup(-2076914704), frame.FrameTitle);

        // The resolved URL is turned into a URI string and only its file-name part is written, so
        // any directory in the resolved location is dropped.
        if (StringHelper.IsValid(frame.FrameDefaultUrl))
        {
            string url = PathUtil.ToUriString(_urlResolver.ResolveFrameUrl(frame));
            _builder.WriteAttribute(StringTable2.Lookup(-2076939928), Path.GetFileName(url));
        }

        // A margin width adds two style entries with the same point value, and a margin height
        // adds another two. A zero or negative margin adds nothing.
        if (frame.MarginWidth > 0)
        {
            style.Add(StringTable2.Lookup(-2076441935), UnitConverter.ConvertToPoints((double) frame.MarginWidth), LengthUnit.Point);
            style.Add(StringTable2.Lookup(-2076441900), UnitConverter.ConvertToPoints((double) frame.MarginWidth), LengthUnit.Point);
        }

        if (frame.MarginHeight > 0)
        {
            style.Add(StringTable2.Lookup(-2076441875), UnitConverter.ConvertToPoints((double) frame.MarginHeight), LengthUnit.Point);
            style.Add(StringTable2.Lookup(-2076441316), UnitConverter.ConvertToPoints((double) frame.MarginHeight), LengthUnit.Point);
        }

        // Non-resizable frames and any scrollbar mode other than 0 are not written to the markup;
        // they only raise hint warnings.
        if (!frame.IsResizable)
            _context.Warn(WarningType.Hint, StringTable2.Lookup(-2076259818));

        if ((int) frame.ScrollbarMode != 0)
            _context.Warn(WarningType.Hint, StringTable2.Lookup(-2076259736));

        _builder.AddNode(style.Build());
        _builder.PopNamedElement(StringTable2.Lookup(-2076432711));
    }

    /// <summary>
    /// Default and Percent both write the size value as a percentage, and Relative writes it
    /// through AddRelative. Any other size type adds no size entry. AddRowSize follows the same
    /// rules with its own key.
    /// </summary>
    private static void AddColumnSize(Frameset frameset, AttributeBuilder style)
    {
        switch (frameset.SizeType)
        {
            case FrameMarginKind.Default:
            case FrameMarginKind.Percent:
                style.Add(StringTable2.Lookup(-2076904362), (double) frameset.SizeValue, LengthUnit.Percent);
                return;
            case FrameMarginKind.Relative:
                style.AddRelative(StringTable2.Lookup(-2076904362), (double) frameset.SizeValue);
                return;
        }
    }

    private static void AddRowSize(Frameset frameset, AttributeBuilder style)
    {
        switch (frameset.SizeType)
        {
            case FrameMarginKind.Default:
            case FrameMarginKind.Percent:
                style.Add(StringTable2.Lookup(-2076904322), (double) frameset.SizeValue, LengthUnit.Percent);
                return;
            case FrameMarginKind.Relative:
                style.AddRelative(StringTable2.Lookup(-2076904322), (double) frameset.SizeValue);
                return;
        }
    }

    /// <summary>
    /// The last child always gets 0. Any other child uses its own fixed size, or else the next
    /// sibling's, normalized to points. Example: children A (no fixed size), B (fixed 20), C give A
    /// and B 20 before normalizing, and C 0.
    /// </summary>
    private static double GetFixedSize(FramesetCollection framesets, int index)
    {
        if (index == framesets.Count - 1)
            return 0d;

        double size = 0d;
        Frameset frameset = framesets[index];
        if (frameset.HasFixedSize)
        {
            size = frameset.FixedSize;
        }
        else if (index + 1 < framesets.Count)
        {
            Frameset next = framesets[index + 1];
            if (next.HasFixedSize)
                size = next.FixedSize;
        }

        return UnitConverter.NormalizePoints(size);
    }
}
