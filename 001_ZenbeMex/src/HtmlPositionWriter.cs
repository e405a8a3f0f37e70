/*
 * Tracks, for each frame, how far the offsets of its descendants reach below zero on each axis,
 * then rewrites the frame element's offsets and reports each change as a warning. Save builds two
 * style resolvers, and Run makes one recursive Scan over the tree. During the scan, qualifying
 * elements open a NodeFrame on a stack and measured descendants lower that frame's per-axis
 * minimum. When the element closes, Measure records its start and end offsets and the frame moves
 * to a finished list. Afterwards each finished frame is applied vertically, then horizontally, and
 * a warning is raised per applied axis.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
/// Adjusts element offsets after formatting and reports each adjustment as a warning.
/// </summary>
internal sealed partial class HtmlPositionWriter
{
    /// <summary>
    /// metric resolves styles from the rules passed to Save, while defaultMetric is built with no
    /// rules. Scan brackets each element and its whole subtree between euoz(element, null) and
    /// euoz(), and reads eupa in between.
    /// </summary>
    private readonly ElementBuilder3 metric;
    private readonly ChartTypeResolver defaultMetric;
    private readonly IWarningCallback warningCallback;
    /// <summary>
    /// Frames whose element is still being scanned, with the innermost on top.
    /// </summary>
    private readonly Stack<NodeFrame> frames = new Stack<NodeFrame>();
    /// <summary>
    /// Frames are added here when their element's scan ends, so inner frames come before the frames
    /// that enclose them; Run applies them in that order and then clears the list.
    /// </summary>
    private readonly List<NodeFrame> finishedFrames = new List<NodeFrame>();

    private HtmlPositionWriter(ICollection<CssRuleEntry> originalTags, HtmlSaveOptions saveOptions, IWarningCallback warningCallback)
    {
        // A zero result from fibz selects MatchContext.Extended for both resolvers; any other
        // value selects None.
        StyleBuilder loadStrategy = new StyleBuilder(
            saveOptions.fibz() == 0 ? MatchContext.Extended : MatchContext.None);
        metric = loadStrategy.emnf(originalTags);
        defaultMetric = loadStrategy.emnf();
        this.warningCallback = warningCallback;
    }

    internal static void Save(ElementBase4 root, ICollection<CssRuleEntry> rules, HtmlSaveOptions saveOptions, IWarningCallback warningCallback)
    {
        HtmlPositionWriter fixer = new HtmlPositionWriter(rules, saveOptions, warningCallback);
        fixer.Run(root);
    }

    private void Run(ElementBase4 root)
    {
        // Every frame is measured before any frame is applied, so the attribute edits made by
        // Apply cannot affect any style reading taken during Scan.
        Scan(root, 0, 0, 0, false);

        foreach (NodeFrame frame in finishedFrames)
        {
            Apply(frame, true);
            Apply(frame, false);
        }

        finishedFrames.Clear();
    }

    /// <summary>
    /// Recursive element scanner that opens a frame for each matching element.
    /// </summary>
    private void Scan(ElementBase4 element, double top, double left, double parentExtent, bool inside)
    {
        // Elements with this tag name are skipped together with their whole subtree, and no style
        // context is entered for them.
        if (element.ejhi() == StringTable.cgza(1247148166))
            return;

        metric.euoz(element, null);

        // Once a table passes IsCodeBlock, inside stays true for its entire subtree because it is
        // passed down through each recursive Scan; siblings are unaffected because it is a
        // parameter.
        if (IsCodeBlock(element))
            inside = true;

        // A disabled current frame blocks new frames until it is finished. A new frame nests under
        // the current one only when CanNest allows it; otherwise it starts with no parent.
        if (Current() == null || Current().IsEnabled())
        {
            if (element.ejhn() == z.Paragraph || element.ejhn() == z.Block
                || CharClass.camq(element.ejhi())
                || element.ejhi() == StringTable.cgza(1247037764) || element.ejhi() == StringTable.cgza(1247618075))
            {
                bool isRange = element.ejhi() == StringTable.cgza(1247037764) ||
                               element.ejhi() == StringTable.cgza(1247618075);
                NodeFrame parent = Current() != null && Current().CanNest()
                    ? Current()
                    : null;
                frames.Push(new NodeFrame(element, parent, isRange));
            }
        }

        // This tag disables the enclosing frame and restarts top and left at zero, so positions
        // below it are measured from this element.
        if (element.ejhi() == StringTable.cgza(1247037744))
        {
            // Entering a new container stops the current frame.
            if (Current() != null)
                Current().SetEnabled(false);
            top = 0;
            left = 0;
        }

        double childTop = top;
        double childLeft = left;
        double extent = 0;
        PropertyBag2 style = metric.eupa();

        bool addsParentExtent = style.byxv(StringTable.cgza(1247103616)) ==
                                StringTable.cgza(1247103601);
        // Inside a code-block table, an element is measured when the default resolver reports the
        // inherited flag or addsParentExtent holds; the non-short-circuit | evaluates both.
        // Elsewhere, only the element that owns the current frame is measured.
        bool measured = inside
            ? defaultMetric.IsInheritedFlagSet(element, style) | addsParentExtent
            : Current() != null && Current().Element() == element;
        if (measured)
        {
            double offsetTop = GetLength(style, StringTable.cgza(1247618061));
            double offsetLeft = GetLength(style, StringTable.cgza(1247615968));
            double innerTop = GetLength(style, StringTable.cgza(1247615987));
            double innerLeft = GetLength(style, StringTable.cgza(1247615957));
            extent = GetLength(style, StringTable.cgza(1247612111));
            bool horizontal = style.byxv(StringTable.cgza(1247103195)) == StringTable.cgza(1247079184);

            // Example: with top 10, offsetTop -30, extent 5 and a vertical flow, the distance is
            // -20 and farEdge is -15. That gives upMostDescAsYWrtBody = min(0, -20, -15) = -20, so
            // the frame's vertical minimum becomes at most -20. Because Math.Min starts from 0, a
            // positive distance can never raise the minimum.
            if (Current() != null)
            {
                // Each frame expands to encompass the extent of its topmost/leftmost descendant.
                double vDistFromPrevSibOrParentBreak = top + offsetTop;
                if (addsParentExtent)
                    vDistFromPrevSibOrParentBreak += parentExtent;
                double hDistFromPrevSibOrParentBreak = left + offsetLeft;
                double farEdge = horizontal
                    ? hDistFromPrevSibOrParentBreak + extent
                    : vDistFromPrevSibOrParentBreak + extent;

                double upMostDescAsYWrtBody = Math.Min(0, vDistFromPrevSibOrParentBreak);
                if (!horizontal)
                {
                    upMostDescAsYWrtBody = Math.Min(upMostDescAsYWrtBody, farEdge);
                    if (element.ejhi() == StringTable.cgza(1247618075))
                        upMostDescAsYWrtBody = Math.Min(upMostDescAsYWrtBody, -element.ejho());
                }

                double leftMostDescAsXWrtBody = Math.Min(0, hDistFromPrevSibOrParentBreak);
                if (horizontal)
                {
                    leftMostDescAsXWrtBody = Math.Min(leftMostDescAsXWrtBody, farEdge);
                    if (element.ejhi() == StringTable.cgza(1247618075))
                        leftMostDescAsXWrtBody = Math.Min(leftMostDescAsXWrtBody, -element.ejho());
                }

                Current().Vertical().minimum = Math.Min(
                    Current().Vertical().minimum, upMostDescAsYWrtBody);
                Current().Horizontal().minimum = Math.Min(
                    Current().Horizontal().minimum, leftMostDescAsXWrtBody);
            }

            // Children start at this element's position plus its offset and inner offset on each
            // axis; an unmeasured element passes its own top and left through unchanged.
            childTop += offsetTop + innerTop;
            childLeft += offsetLeft + innerLeft;
        }

        if (element.ejhj().aqor() > 0)
        {
            foreach (LayoutNode9 child in element.ejhj())
            {
                ElementBase4 childElement = child as ElementBase4;
                if (childElement != null)
                {
                    // extent becomes the child's parentExtent, which the child adds to its
                    // vertical distance only when addsParentExtent holds for it.
                    Scan(childElement, childTop, childLeft, extent, inside);
                }
            }
        }
        metric.euoz();
        // A frame closes only at the element that opened it, after all of its descendants have
        // lowered its minima. Measure runs before the pop because it reads Current().
        if (Current() != null && Current().Element() == element)
        {
            // Finish the frame, and prepare for the next one.
            Measure(element, style);
            NodeFrame usedFrame = frames.Pop();
            finishedFrames.Add(usedFrame);
        }
    }

    /// <summary>
    /// True only for a table whose children are all elements, made of exactly one child with the
    /// checked tag name, optionally preceded by one row and optionally followed by one row. For
    /// example, Row, named, Row passes. Two consecutive rows, a second named child, any other kind
    /// of child, or no children at all return false.
    /// </summary>
    private static bool IsCodeBlock(ElementBase4 element)
    {
        if (element.ejhn() != z.Table)
            return false;
        bool expectRow = true;
        bool expectNamed = true;
        foreach (LayoutNode9 node in element.ejhj())
        {
            ElementBase4 child = node as ElementBase4;
            if (child == null)
                return false;
            if (child.ejhn() == z.Row)
            {
                if (expectRow)
                {
                    expectRow = false;
                    continue;
                }
                return false;
            }
            if (child.ejhi() == StringTable.cgza(1247024177))
            {
                if (expectNamed)
                {
                    expectNamed = false;
                    expectRow = true;
                    continue;
                }
                return false;
            }
            return false;
        }
        return !expectNamed;
    }

    /// <summary>
    /// Records the start and end positions of the current frame.
    /// </summary>
    private void Measure(ElementBase4 element, PropertyBag2 style)
    {
        NodeFrame frame = Current();
        // When adyp holds for the Shift() of both axes, start and end stay at 0, and Apply later
        // returns early for both axes.
        if (MathUtil.adyp(frame.Vertical().Shift()) && MathUtil.adyp(frame.Horizontal().Shift()))
        {
            return;
        }

        // When the element carries an attribute item under this key, that item is removed, the
        // style is resolved again without it, and the same item is put back. ancStyle therefore
        // holds the offsets the element gets without its own item; with no such item, both styles
        // are the same.
        IOutputItem pos = element.ejhk()[StringTable.cgza(1247103895)];
        PropertyBag2 ancStyle;
        if (pos != null)
        {
            element.ejhk().ceuc(StringTable.cgza(1247103895));
            metric.euoz(element);
            ancStyle = metric.eupa();
            metric.euoz();
            element.ejhk().ceuc(pos);
        }
        else
        {
            ancStyle = style;
        }

        // start is the element's resolved offset and end is the offset without its own attribute
        // item; Apply compares its computed value against end.
        frame.Vertical().start = GetLength(style, StringTable.cgza(1247618061));
        frame.Horizontal().start = GetLength(style, StringTable.cgza(1247615968));
        frame.Vertical().end = GetLength(ancStyle, StringTable.cgza(1247618061));
        frame.Horizontal().end = GetLength(ancStyle, StringTable.cgza(1247615968));
    }

    /// <summary>
    /// Applies the edits resulting from a frame analysis and writes them.
    /// </summary>
    private void Apply(NodeFrame frame, bool vertical)
    {
        Offsets offsets = vertical
            ? frame.Vertical()
            : frame.Horizontal();
        double shift = offsets.Shift();
        if (MathUtil.adyp(shift))
            return;

        string property = vertical ? StringTable.cgza(1247618061) : StringTable.cgza(1247615968);
        AttributeBuilder attributes = new AttributeBuilder(frame.Element().dbck());
        attributes.crpx(property);

        // value is the start offset minus the frame's shift. For example, start -20 and shift -20
        // give 0. If adye holds between value and end, no new rule is added; otherwise a rule with
        // the value in points is added.
        double value = offsets.start - shift;
        if (!MathUtil.adye(value, offsets.end))
        {
            attributes.crpx(new RuleEntry(property, new MergeResult(new CssLength(value, LengthUnit.Point))));
        }

        // The element's existing item under this key is replaced by one built from the edited
        // attributes.
        frame.Element().ejhk().ceuc(StringTable.cgza(1247103895));
        frame.Element().ejhk().ceuc(new ftr(attributes.crpz()));

        // The warning reports the offset measured before the edit, not the new value.
        ReportWarning(vertical, offsets.start);
    }

    private void ReportWarning(bool vertical, double position)
    {
        if (warningCallback == null)
            return;

        // The message is an axis-specific prefix, then a separator, then the position formatted
        // with two decimals; it is built only when a callback was given.
        string message = (vertical ? StringTable.cgza(1246829928) : StringTable.cgza(1246829948))
                            + StringTable.cgza(1247797501) + FormatHelper.FormatDoubleTwoPlaces(position);
        warningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Html, message));
    }

    private static double GetLength(PropertyBag2 st, string propertyName)
    {
        // A double.MinValue result is treated as absent and mapped to 0, so an absent offset adds
        // nothing to positions.
        double result = st.byxt(propertyName);
        if (result != double.MinValue)
            return result;
        return 0;
    }

    private sealed partial class NodeFrame
    {
        private readonly ElementBase4 element;
        private readonly bool isRange;
        private readonly Offsets vertical;
        private readonly Offsets horizontal;
        private bool enabled;

        internal NodeFrame(ElementBase4 element, NodeFrame parentFrame, bool isRange)
        {
            this.element = element;
            this.isRange = isRange;
            // Each axis's Offsets links to the same axis of the parent frame, or to null for a
            // root frame; every new frame starts enabled.
            vertical = new Offsets(parentFrame != null ? parentFrame.Vertical() : null);
            horizontal = new Offsets(parentFrame != null ? parentFrame.Horizontal() : null);
            SetEnabled(true);
        }
    }

    private sealed partial class Offsets
    {
        /// <summary>
        /// minimum starts at 0 and only decreases during Scan; start and end are written by
        /// Measure.
        /// </summary>
        internal double minimum;
        internal double start;
        internal double end;
        private readonly Offsets parent;

        internal Offsets(Offsets parent)
        {
            this.parent = parent;
        }
    }
}

/// <summary>
/// A double value that may be absent.
/// </summary>
[Serializable]
internal struct OptionalDouble
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;
    /// <summary>
    /// Empty is the default value, with no value and a raw value of 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OptionalDouble Empty;

    public OptionalDouble(double value)
    {
        this.value = value;
        hasValue = true;
    }

    static OptionalDouble()
    {
    }

    public bool HasValue()
    {
        return hasValue;
    }

    public double GetValue()
    {
        if (!HasValue())
            throw new InvalidOperationException(StringTable.cgza(1247031403));
        return value;
    }

    /// <summary>
    /// Returns the stored double without checking HasValue, which gives 0 for Empty.
    /// </summary>
    public double GetRawValue()
    {
        return value;
    }

    public double GetValueOr(double anotherValue)
    {
        return HasValue() ? value : anotherValue;
    }

    public override bool Equals(object obj)
    {
        return obj is OptionalDouble && IsEqualTo((OptionalDouble) obj);
    }
    /// <summary>
    /// Two empty instances are equal because both hold a raw 0. Values are compared with ==, so two
    /// NaN values are unequal here, whereas HasValueEqualTo uses double.Equals, under which NaN
    /// equals NaN.
    /// </summary>
    public bool IsEqualTo(OptionalDouble o)
    {
        return HasValue() == o.HasValue() && value == o.value;
    }
    public bool HasValueEqualTo(double other)
    {
        if (!HasValue())
            return false;
        return value.Equals(other);
    }
    /// <summary>
    /// Empty instances hash to 0, consistent with IsEqualTo treating them as equal.
    /// </summary>
    public override int GetHashCode()
    {
        return HasValue() ? value.GetHashCode() : 0;
    }
}
