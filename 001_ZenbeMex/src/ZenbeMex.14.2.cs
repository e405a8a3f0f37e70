/*
 * Collects several independent internal helpers used by document processing, layout and
 * serialization. FontEntryList is a deduplicating list of style keys that always starts with a
 * fallback font entry. DrawingWriter2 emits a shape as a nested element carrying stroke and path
 * attributes. TabLayoutEngine works in two steps: LayoutTab places each tab, and AlignTab later
 * aligns right, center and decimal tabs once the text after them has been measured. Widths
 * computed along the way are kept in a shared dictionary until RestorePositions writes them back
 * to the tabs. VariantValue wraps primitives and readers as values, and FormatSniffer checks a
 * stream's leading bytes against fixed tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using ZenbeMex;
using ZenbeMex.Themes;

// *** Internal class ***

internal sealed class FontEntryList : IEnumerable<StyleKey>
{
    /// <summary>
    /// Position of the default-font entry in entries, fixed by the constructor; it can equal 0 when
    /// the default font key equals the fallback key.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int defaultFontIndex;
    /// <summary>
    /// Unique keys in insertion order; an entry's index is stable once added because nothing
    /// removes or reorders items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<StyleKey> entries = new List<StyleKey>();

    /// <summary>
    /// Seeds the list so that index 0 is always the fallback entry; the list is empty at that
    /// point, so the first AddUnique returns 0.
    /// </summary>
    internal FontEntryList(Document document)
    {
        FontKey fallbackFont = new FontKey(StringTable2.Lookup(-2076913255), 11.0);
        this.AddUnique(new StyleKey(fallbackFont, wty.ewwc, rwy.dvbn, BorderSet.Empty));

        // The default paragraph style's font goes through the same dedup, so if it matches the
        // fallback key the stored default index is 0 and the list holds a single entry.
        FontKey defaultFont = FontKey.FromFont(document.Styles[StyleIdentifier.DefaultParagraphFont].Font,
            document,
            ScriptKind.Ascii);
        this.defaultFontIndex = this.AddUnique(new StyleKey(defaultFont,
            wty.ewwc,
            rwy.dvbn,
            BorderSet.Empty));
    }

    /// <summary>
    /// Linear search using StyleKey.Equals; a duplicate returns the index of the first equal entry
    /// and adds nothing, otherwise the key is appended. Example: with two entries, a new key gets
    /// index 2 and a key equal to entry 1 gets 1.
    /// </summary>
    internal int AddUnique(StyleKey key)
    {
        for (int i = 0; i < this.entries.Count; i++)
        {
            if (key.Equals(this.entries[i]))
                return i;
        }

        this.entries.Add(key);
        return this.entries.Count - 1;
    }

    public IEnumerator<StyleKey> GetEnumerator() => this.entries.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal StyleKey this[int index]
    {
        get { return this.entries[index]; }
    }

    internal int GetCount() => this.entries.Count;
    /// <summary>
    /// Returns the fallback entry, because the constructor always adds it first.
    /// </summary>
    internal StyleKey GetFirst() => this.entries[0];
    internal StyleKey GetDefaultFont() => this.entries[this.GetDefaultFontIndex()];
    internal int GetDefaultFontIndex() => this.defaultFontIndex;
}

/// <summary>
/// Caches the object from Create on first request. A null result is not cached, so Create runs
/// again on the next GetValue.
/// </summary>
internal abstract class LazyHolder<T> where T : class
{
    private T value;

    protected abstract T Create();

    protected LazyHolder()
    {
    }

    public T GetValue()
    {
        T result = this.value;
        if (result == null)
        {
            // Stores and returns the same instance in one step, so later calls skip Create.
            this.value = result = this.Create();
        }

        return result;
    }
}

/// <summary>
/// Chooses a preset color entry for a chart context by slot number, taking the tinted table when
/// either flag check is true.
/// </summary>
internal class ThemeColorStyle3 : BaseSerializer
{
    protected static readonly SlotArray BaseColors;
    protected static readonly SlotArray TintedColors;

    internal ThemeColorStyle3(ChartContext4 context) : base(context)
    {
        // The flags decide which table is used and context.doof() supplies the slot index into it.
        this.enmn(this.enmx() || this.enmy()
            ? ThemeColorStyle3.TintedColors[context.doof()]
            : ThemeColorStyle3.BaseColors[context.doof()]);
    }

    /// <summary>
    /// Fills both shared tables once per type: BaseColors gets slots 1, 33 and 41, TintedColors
    /// only slots 1 and 33.
    /// </summary>
    static ThemeColorStyle3()
    {
        BaseColors = new SlotArray();
        TintedColors = new SlotArray();
        ThemeColorStyle3.BaseColors[1] = new ColorPresetEntry(new ThemeColorGradient(0,
            ThemeColor.Text1,
            (IParagraphLayout)null));
        ThemeColorStyle3.BaseColors[33] = new ColorPresetEntry(new ThemeColorGradient(0,
            ThemeColor.Dark1,
            (IParagraphLayout)null));
        ThemeColorStyle3.BaseColors[41] = new ColorPresetEntry(new ThemeColorGradient(0,
            ThemeColor.Light1,
            (IParagraphLayout)null));
        // Tinted entries use the same theme colors as the base slots but pass
        // ThemeColorTable.dfff(75.0) where the base entries pass null.
        ThemeColorStyle3.TintedColors[1] = new ColorPresetEntry(new ThemeColorGradient(0,
            ThemeColor.Text1,
            (IParagraphLayout)ThemeColorTable.dfff(75.0)));
        ThemeColorStyle3.TintedColors[33] = new ColorPresetEntry(new ThemeColorGradient(0,
            ThemeColor.Dark1,
            (IParagraphLayout)ThemeColorTable.dfff(75.0)));
    }
}

/// <summary>
/// Writes list-marker attributes for a list level, picking the marker from how deep the node sits
/// inside matching ancestors, unless the node's own type attribute names a marker.
/// </summary>
internal sealed class LevelMarkerStyler : RuleBase
{
    /// <summary>
    /// When true, only the two fixed attributes are written and both the depth and the type checks
    /// are skipped.
    /// </summary>
    private readonly bool skipLevel;

    internal LevelMarkerStyler(bool skipLevel)
    {
        this.skipLevel = skipLevel;
    }

    protected override void ApplyListLevel(IStyledNode2 node, RuleSink sink)
    {
        // These two attributes are written for every node, including when skipLevel is set.
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638),
            ValueKind3.cjfc));
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076430252),
            new CssNumber(36.0,
                LengthUnit.cddg)));

        if (this.skipLevel)
            return;

        int depth = 0;
        INode2 parent;
        // Climbs the parent chain and counts ancestors whose name matches any of four looked-up
        // names. The depth < 2 test stops the climb after the second match, so deeper ancestors
        // are never visited and depth never exceeds 2.
        for (parent = ((INode2)node).Parent2(); parent != null && depth < 2; parent = parent.Parent2())
        {
            if (parent.GetName() == StringTable2.Lookup(-2076441968) ||
                parent.GetName() == StringTable2.Lookup(-2076441959) ||
                parent.GetName() == StringTable2.Lookup(-2076849706) ||
                parent.GetName() == StringTable2.Lookup(-2076440749))
            {
                depth++;
            }
        }

        ValueKind3 marker;
        // Example: a node with one matching ancestor gets depth 1 and cjgd; two or more matches
        // give cjge.
        switch (depth)
        {
            case 0:
                marker = ValueKind3.cjgc;
                break;
            case 1:
                marker = ValueKind3.cjgd;
                break;
            default:
                marker = ValueKind3.cjge;
                break;
        }

        // The depth-based marker is written first, so a marker from the type attribute below
        // follows it under the same attribute name.
        sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076429561),
            marker));

        // A missing attribute becomes an empty string and lowercasing makes the comparison
        // case-insensitive. A type matching none of the three names adds nothing further.
        string type = ((INode2)node)
            .GetAttributeOrDefault(StringTable2.Lookup(-2076907344), string.Empty)
            .ToLowerInvariant();

        if (type == StringTable2.Lookup(-2076433521))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076429561),
                ValueKind3.cjgc));
        }
        else if (type == StringTable2.Lookup(-2076799154))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076429561),
                ValueKind3.cjgd));
        }
        else if (type == StringTable2.Lookup(-2076720526))
        {
            sink.afsm(new NamedAttribute(StringTable2.Lookup(-2076429561),
                ValueKind3.cjge));
        }
    }
}


internal sealed class ShapeStyleWrapper : HelperBase
{
    private readonly ejh decoder;

    /// <summary>
    /// Reads one item from the stream in the constructor, so constructing the wrapper advances the
    /// stream.
    /// </summary>
    public ShapeStyleWrapper(PeekableStream stream)
    {
        this.decoder = (ejh)(object)stream.ReadNextDecoder();
    }
}

internal static class DrawingWriter2
{
    /// <summary>
    /// Writes nothing at all when the path data is invalid, because the check comes before the
    /// element is opened. Otherwise the element gets stroke attributes, optional fill, path data,
    /// an optional second path, and then child elements for body and text frame.
    /// </summary>
    internal static void WriteShape(aop writer, GlyphShaper shaper, DrawingShape shape)
    {
        PathDataWriter pathWriter = new PathDataWriter();
        // The same PathDataWriter instance is reused for the optional second path further down.
        string pathData = pathWriter.BuildPathRounded(shape.dbye(), true);
        if (!StringHelper.IsValid(pathData))
            return;

        // Opens the shape element; the parameterless efsg call at the end pairs with this one.
        writer.efsg(StringTable2.Lookup(-2076707926));

        if (shape.dbyc() != null)
        {
            writer.aell(StringTable2.Lookup(-2076707352),
                shape.dbyc().ceea());
            writer.efsh(StringTable2.Lookup(-2076707822),
                SvgStrokeNames.LineJoinName(shape.dbyc().ceed()));

            // A miter limit is written only for the two miter joins, since other joins do not use
            // it.
            if (shape.dbyc().ceed() == LineJoin.Miter ||
                shape.dbyc().ceed() == LineJoin.MiterClipped)
            {
                writer.aell(StringTable2.Lookup(-2076707835),
                    shape.dbyc().ceef());
            }

            writer.efsh(StringTable2.Lookup(-2076707794),
                SvgStrokeNames.LineCapName(shape.dbyc().ceeb()));
            writer.efsh(StringTable2.Lookup(-2076707755),
                SvgStrokeNames.LineCapName(shape.dbyc().ceec()));

            // Dash width, dash cap and dash array are written only for non-solid dash styles.
            if (shape.dbyc().ceei() != DashStyle.Solid)
            {
                writer.aell(StringTable2.Lookup(-2076707714),
                    shape.dbyc().ceeg());
                writer.efsh(StringTable2.Lookup(-2076707737),
                    SvgStrokeNames.DashCapName(shape.dbyc().ceeh()));
                writer.efsh(StringTable2.Lookup(-2076707701),
                    DrawingWriter2.FormatDashArray(shape.dbyc().ceek()));
            }
        }

        if (shape.bcgj() != null)
        {
            writer.aell(StringTable2.Lookup(-2076707985),
                shape.bcgj());
        }

        writer.efsh(StringTable2.Lookup(-2076707929),
            pathData);

        // The second path goes through the same rounding writer as the main one.
        if (shape.bcgk() != null)
        {
            writer.efsh(StringTable2.Lookup(-2076707907),
                pathWriter.BuildPathRounded(shape.bcgk(),
                    true));
        }

        // Bounds are measured from the main path only when a fill pattern is present; otherwise
        // RectangleF.Empty goes to the children.
        RectangleF bounds = PathBuilder2.HasFillPattern(shape)
            ? BoundsMeasurer.Measure(shape.dbye())
            : RectangleF.Empty;

        // Children are written after every attribute, so the attributes above stay on the opened
        // element.
        if (shape.dbyd() != null)
            DrawingWriter2.WriteBody(writer,
                shaper,
                shape.dbyd(),
                bounds);

        if (shape.dbyc() != null)
            DrawingWriter2.WriteTextFrame(writer,
                shaper,
                shape.dbyc(),
                bounds);

        writer.efsg();
    }

    /// <summary>
    /// Joins the formatted numbers with single spaces. Example: {3, 1, 2} gives "3 1 2" plus a
    /// looked-up suffix, because the count is odd. An empty array gives an empty string.
    /// </summary>
    private static string FormatDashArray(float[] pattern)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < pattern.Length; i++)
        {
            builder.Append(NumberFormatter3.dxgo(pattern[i]));
            if (i < pattern.Length - 1)
                builder.Append(' ');
        }

        if (pattern.Length % 2 == 1)
            builder.Append(StringTable2.Lookup(-2076707651));

        return builder.ToString();
    }

    /// <summary>
    /// Wraps the stroke's ceee() value in its own named child element and delegates the content to
    /// som.dzwi with the shared bounds.
    /// </summary>
    internal static void WriteTextFrame(aop writer, GlyphShaper shaper, NodeWriter2 stroke, RectangleF bounds)
    {
        writer.efsg(StringTable2.Lookup(-2076707660));
        som.dzwi(writer,
            shaper,
            stroke.ceee(),
            bounds);
        writer.efsg();
    }

    /// <summary>
    /// Same pattern as WriteTextFrame, for the fill source, under a different element name.
    /// </summary>
    internal static void WriteBody(aop writer, GlyphShaper shaper, FillSource2 fill, RectangleF bounds)
    {
        writer.efsg(StringTable2.Lookup(-2076707876));
        som.dzwi(writer,
            shaper,
            fill,
            bounds);
        writer.efsg();
    }
}

/// <summary>
/// Holds tab state for one line. LayoutTab records the tab stop and alignment, and AlignTab uses
/// that record to resolve a pending right, center or decimal tab. Widths stay in savedWidths until
/// RestorePositions applies them.
/// </summary>
internal sealed class TabLayoutEngine
{
    /// <summary>
    /// Set by MeasureBeforeDecimal when the walk ended on a kind-12803 target. The next LayoutTab
    /// passes it to ForParagraphTab and then clears it.
    /// </summary>
    private bool stoppedAtTarget;
    /// <summary>
    /// Start X of the tab within the line, taken from LayoutTab's position argument.
    /// </summary>
    private int currentX;
    /// <summary>
    /// Tab widths net of leading and trailing spacing. They are written back to the tabs only by
    /// RestorePositions.
    /// </summary>
    private readonly Dictionary<LeaderTabElement, int> savedWidths = new Dictionary<LeaderTabElement, int>();
    private LayoutNode2 currentLine;
    /// <summary>
    /// Set only for alignments other than Left and List; AlignTab and the fit helpers dereference
    /// it.
    /// </summary>
    private LeaderTabElement pendingTab;
    /// <summary>
    /// Tab stop position from the last LayoutTab, clamped to be at least 0.
    /// </summary>
    private int tabPosition;
    private TabAlignment alignment;
    /// <summary>
    /// When true, LayoutTab copies the stop's leader onto the tab.
    /// </summary>
    private bool hasExplicitStop;
    /// <summary>
    /// Set by ComputeDecimalOffset when decimal text could not fit; Reset leaves it unchanged.
    /// </summary>
    private bool overflowing;
    /// <summary>
    /// Set by FitOffset when right-aligned or centered text would pass the effective right limit.
    /// </summary>
    private bool wrapping;
    /// <summary>
    /// Stop kind from the previous LayoutTab; it decides whether the next call checks the tab's
    /// last child for kind 12803.
    /// </summary>
    private bool fallbackStop;

    public TabLayoutEngine()
    {
    }

    /// <summary>
    /// Returns the tab's width for Left and List tabs, 0 for tabs deferred to AlignTab, or
    /// int.MaxValue when the tab cannot be placed on this line.
    /// </summary>
    internal int LayoutTab(LayoutNode2 node, int offset, LeaderTabElement tab, int position)
    {
        // The indent is measured from the right edge when node.bnap() is true and from the left
        // edge otherwise.
        int indent = node.bnap() ? node.GetContainer().Width() - node.Right() : node.Left();

        // The line offset is ignored when it equals node.dhgd() or when SkipsLineOffset applies.
        int leftOffset = offset == node.dhgd() || TabLayoutEngine.SkipsLineOffset(node) ? 0 : offset;

        bool afterDecimalTab = false;
        if (this.fallbackStop)
        {
            LayoutEntity lastEntity = NodeNavigator2.bzdi(tab.GetLastChild());
            afterDecimalTab = lastEntity != null && lastEntity.EntityKind == 12803;
        }

        // Absolute tabs look up the stop at position plus indent. Other tabs also subtract offset
        // and pass the carried flags.
        TabStopInfo2 stop = tab.IsAbsolutePosition()
            ? TabStopInfo2.ForTabStop(node, (TabLeaderFactory)(object)tab, position + indent)
            : TabStopInfo2.ForParagraphTab(node, (LayoutEntity)tab, position + indent - offset, leftOffset, this.stoppedAtTarget, afterDecimalTab);

        // Cleared right after use, so the flag affects only the first LayoutTab after the
        // measurement that set it.
        this.stoppedAtTarget = false;

        this.tabPosition = Math.Max(0, stop.GetPosition());
        this.alignment = stop.GetAlignment();
        this.hasExplicitStop = stop.HasExplicitStop();
        this.fallbackStop = stop.IsFallbackStop();

        if (this.hasExplicitStop)
            tab.SetTabLeader(stop.GetLeader());

        // Unbounded stops save a width of 0 and return int.MaxValue without touching currentLine
        // or currentX.
        if (stop.IsUnbounded())
        {
            this.SavePosition(tab, 0);
            return int.MaxValue;
        }

        this.currentLine = node;
        this.SetCurrentX(position);

        switch (this.alignment)
        {
            case TabAlignment.Left:
            case TabAlignment.List:
            {
                // Example: stop 700 and trailing spacing 20 give a width of 720, which is saved
                // and returned.
                int width = this.tabPosition + tab.GetTrailingSpacing();
                // For a floating tab, only the first following sibling that is not a bookmark in
                // the same span is checked; a section boundary there, with ddcy() equal to 0,
                // collapses the width to 0.
                if (!tab.dejv().eedb() && tab.IsFloating)
                {
                    for (LayoutEntity next = tab.GetNext();
                         next != null && (object)next.GetSpanParent() == tab.GetSpanParent();
                         next = next.GetNext())
                    {
                        if (next is BookmarkElement2)
                            continue;
                        if (next is SectionBoundaryElement &&
                            this.currentLine.dhez().dynu().ddcy() == 0)
                        {
                            width = 0;
                        }

                        break;
                    }
                }

                this.SavePosition(tab, width);
                return width;
            }
            default:
                // Right, center and decimal tabs only record themselves here and get their real
                // offset later from AlignTab.
                this.pendingTab = tab;

                // Example: currentX 100, stop 700 and line width 600 give 800 > 600, so an
                // absolute tab reports int.MaxValue.
                if (this.pendingTab.IsAbsolutePosition() && this.GetCurrentX() + this.tabPosition > node.Width())
                    return int.MaxValue;

                return 0;
        }
    }

    /// <summary>
    /// Needs a preceding LayoutTab that deferred the tab, because pendingTab and currentLine come
    /// from that call. Returns the absolute end X, which is currentX plus the final offset.
    /// </summary>
    internal int AlignTab(LayoutEntity entity, int end, int limit, bool suppress)
    {
        // Width of the text typed after the tab, clamped to 0.
        int textWidth = end - this.GetCurrentX();
        if (textWidth < 0)
            textWidth = 0;

        int offset;
        int minimum;
        switch (this.alignment)
        {
            case TabAlignment.Right:
            {
                // Example: stop 500 and text 120 start the text at 380, before fitting.
                int start = this.tabPosition - textWidth;
                offset = suppress ? 0 : this.FitOffset(start, textWidth);
                break;
            }
            case TabAlignment.Center:
            {
                // An absolute tab already past the line width takes the stop position as its
                // offset, with no fitting.
                if (this.pendingTab.IsAbsolutePosition() && this.GetCurrentX() + this.tabPosition >
                    this.currentLine.Width())
                {
                    offset = this.tabPosition;
                }
                else
                {
                    // Example: stop 500, text 120 and trailing spacing 0 give 500 - 60 + 0 = 440.
                    int start = this.tabPosition - textWidth / 2 + this.GetLastTab().GetTrailingSpacing() / 2;
                    offset = suppress ? 0 : this.FitOffset(start, textWidth);
                }

                break;
            }
            case TabAlignment.Decimal:
                offset = Math.Max(0,
                    this.ComputeDecimalOffset(this.GetLastTab(), entity, end, limit));
                break;
            default:
                // Left and List tabs never become pendingTab, so AlignTab is not meant to be
                // reached with them.
                throw new InvalidOperationException(StringTable2.Lookup(-2076980422));
        }

        // The offset never drops below the tab's own leading plus trailing spacing, even when
        // suppress forced it to 0.
        minimum = this.GetLastTab().GetLeadingSpacing() + this.GetLastTab().GetTrailingSpacing();
        if (offset < minimum)
            offset = minimum;

        this.SavePosition(this.pendingTab,
            offset);

        return this.GetCurrentX() + offset;
    }

    /// <summary>
    /// Without wrapping, a negative offset is clamped to 0. Otherwise the offset is pulled back so
    /// the text ends inside the right limit, using the extended limit when the line allows it.
    /// </summary>
    private int FitOffset(int offset, int textWidth)
    {
        this.SetWrapping(this.GetEffectiveRightLimit() < this.GetCurrentX() + textWidth + offset);
        if (!this.IsWrapping())
            return Math.Max(offset, 0);

        int result;
        if (this.currentLine.dejv().eeee())
        {
            result = this.FitWithinExtendedWidth(offset, textWidth);
        }
        else
        {
            // Tabs ending inside the extension band keep offset 0 instead of moving the text left.
            if (this.ExceedsRightBoundary() && offset < 0)
                return 0;

            result = this.FitWithinWidth(offset, textWidth);
        }

        return result;
    }

    /// <summary>
    /// Right-aligns the text at the line width when the tab ends before it. Example: width 600,
    /// currentX 100 and text 150 give 350.
    /// </summary>
    private int FitWithinWidth(int offset, int textWidth)
    {
        if (this.GetTabEnd() < this.GetRightLimit())
            offset = this.GetRightLimit() - textWidth - this.GetCurrentX();

        // If even that is negative, the offset is set to the space left after the preceding
        // content that still fits.
        if (offset < 0)
        {
            int fitting = TabLayoutEngine.MeasureFitting(new NodeNavigator2(this.pendingTab.GetPrev(), (LayoutEntity)null),
                this.GetRightLimit() - this.GetCurrentX());
            offset = Math.Max(this.GetRightLimit() - this.GetCurrentX() - fitting, 0);
        }

        return offset;
    }

    private int FitWithinExtendedWidth(int offset, int textWidth)
    {
        // Where the text would end with the proposed offset.
        int end = this.GetCurrentX() + textWidth + offset;

        // The text is aligned to the effective limit when the tab ends before it, or when the tab
        // lies past the extension while currentX is still inside the limit.
        if (this.GetTabEnd() < this.GetEffectiveRightLimit() ||
            this.GetExtendedRightLimit() < this.GetTabEnd() && this.GetCurrentX() <= this.GetEffectiveRightLimit())
        {
            offset = this.GetEffectiveRightLimit() - (this.GetCurrentX() + textWidth);
        }
        else if (this.GetExtendedRightLimit() < end)
        {
            // Otherwise, text running past the extended limit is pulled back to end exactly there.
            offset = this.GetExtendedRightLimit() - (this.GetCurrentX() + textWidth);
        }

        // Same fallback as FitWithinWidth, measured against the effective limit.
        if (offset < 0)
        {
            int fitting = TabLayoutEngine.MeasureFitting(new NodeNavigator2(this.pendingTab.GetPrev(), (LayoutEntity)null),
                this.GetEffectiveRightLimit() - this.GetCurrentX());
            offset = Math.Max(this.GetEffectiveRightLimit() - this.GetCurrentX() - fitting, 0);
        }

        return offset;
    }

    /// <summary>
    /// Applies only widths of tabs contained in this node, but clears every saved entry, including
    /// those for other nodes.
    /// </summary>
    internal void RestorePositions(LayoutNode2 node)
    {
        foreach (LeaderTabElement tab in this.savedWidths.Keys)
        {
            if (tab.HasContainer() && (object)tab.GetContainer() == node)
                tab.ContentWidth = this.savedWidths[tab];
        }

        this.savedWidths.Clear();
    }

    /// <summary>
    /// The pending tab reports 0 because its width is not known until AlignTab runs.
    /// </summary>
    internal int GetSavedPosition(LeaderTabElement tab)
    {
        if ((object)tab == this.GetLastTab())
            return 0;

        int width;
        if (this.savedWidths.TryGetValue(tab, out width))
            return width;

        return tab.Width();
    }

    /// <summary>
    /// Clears only line placement state; savedWidths, stoppedAtTarget, hasExplicitStop, overflowing
    /// and fallbackStop are left as they are.
    /// </summary>
    internal void Reset()
    {
        this.currentLine = null;
        this.pendingTab = null;
        this.SetCurrentX(0);
        this.tabPosition = 0;
        this.alignment = TabAlignment.Left;
        this.SetWrapping(false);
    }

    /// <summary>
    /// Sums the width before the decimal separator, walking from the navigator's position toward
    /// target. Character widths collect in pending and are committed whenever bzdt() is true.
    /// </summary>
    private int MeasureBeforeDecimal(NodeNavigator2 navigator, LayoutEntity target)
    {
        int width = 0, pending = 0;

        char decimalSeparator = NumberFormatter3.dxhg();
        char groupSeparator = NumberFormatter3.dxhi();
        // A number that starts with a digit counts as already inside a number from the first
        // character.
        bool inNumber = CharWidths.awqh(navigator.bzdo().EntityKind) &&
                        char.IsDigit(navigator.bzdo().Text[0]);

        while ((object)navigator.bzdo() != target)
        {
            if (CharWidths.awqh(navigator.bzdo().EntityKind))
            {
                // Stops at the decimal separator, or inside a number at any character that is
                // neither a digit nor the group separator; uncommitted width is added first.
                if (navigator.bzdr() == decimalSeparator || inNumber &&
                    (!char.IsDigit(navigator.bzdr()) && navigator.bzdr() != groupSeparator))
                {
                    width += pending;
                    break;
                }
                else
                {
                    if (!inNumber && char.IsDigit(navigator.bzdr()))
                        inNumber = true;

                    // Width since the last commit, added to width only on a bzdt() boundary or at
                    // the stop character.
                    pending += navigator.bzdw();

                    if (navigator.bzdt())
                    {
                        width += navigator.bzdo().Width();
                        pending = 0;
                    }

                    if (!navigator.bzdg())
                        break;
                }
            }
            else if (inNumber)
                break;
            else
            {
                // Non-text entities before the number count with their content width. Once inside
                // a number, a non-text entity ends the walk.
                width += navigator.bzdo().ContentWidth;

                if (!navigator.bzdj())
                    break;
            }
        }

        // Recorded for the next LayoutTab, and only when the walk ended on a target of kind 12803.
        this.stoppedAtTarget = (object)target == navigator.bzdo() && target.EntityKind == 12803;

        return width;
    }

    /// <summary>
    /// Returns the offset that lines the decimal separator up with the stop, shifted left or
    /// clamped when the text would run past limit.
    /// </summary>
    private int ComputeDecimalOffset(LayoutEntity tab, LayoutEntity target, int end, int limit)
    {
        NodeNavigator2 navigator = new NodeNavigator2(tab.GetPrev(), (LayoutEntity)null);
        navigator.bzdh();
        int beforeDecimal = this.MeasureBeforeDecimal(navigator, target);

        int textWidth = end - this.GetCurrentX();
        // End of the text if the separator sat on the stop. Example: stop 400, beforeDecimal 60
        // and text 100 give 440; with available 500 this fits and returns 340.
        int overrun = this.tabPosition + textWidth - beforeDecimal;
        int available = limit - this.GetCurrentX();

        if (overrun <= available)
        {
            return this.tabPosition - beforeDecimal;
        }

        // Whether the tab's grandparent container is a table cell, which changes the fallbacks
        // below.
        bool inCell = tab.GetContainer().GetContainer().Kind() == LayoutElementKinds.Cell;

        // A stop past the available width is kept unshifted unless the line allows extension;
        // flagged tabs in cells get a computed value plus 4000 instead.
        if (this.tabPosition > available && !tab.dejv().eeee())
        {
            if (inCell && tab.IsFlagged())
                return (this.tabPosition - beforeDecimal - overrun) + available + 4000;
            return this.tabPosition - beforeDecimal;
        }

        // Example: stop 400, beforeDecimal 60, text 200 and available 500 give an overrun of 540.
        // The result is 340 - 40 = 300, so the text ends at 500.
        if (textWidth <= available)
        {
            return (this.tabPosition - beforeDecimal) + (available - overrun);
        }

        // From here the text cannot fit; the navigator is reset to the tab's previous entity and
        // the offset is based on how much content fits.
        this.overflowing = !tab.IsFlagged();

        navigator.bzdf(tab.GetPrev());
        beforeDecimal = TabLayoutEngine.MeasureFitting(navigator, available);

        // In a cell, nothing fitting gives offset 0.
        if (inCell && beforeDecimal <= 0)
            return 0;

        return available - beforeDecimal;
    }

    internal LeaderTabElement GetLastTab() => this.pendingTab;
    internal int GetTabWidth() => this.tabPosition;
    internal bool HasTabRedirect() => this.hasExplicitStop;
    internal TabAlignment GetTabAlignment() => this.alignment;
    internal bool IsWrapping() => this.wrapping;

    private void SetWrapping(bool value)
    {
        this.wrapping = value;
    }

    /// <summary>
    /// Adds widths step by step until the next one would pass available. Example: widths 40, 50, 30
    /// with available 100 give 90. The first step is always evaluated because the loop is a
    /// do-while.
    /// </summary>
    private static int MeasureFitting(NodeNavigator2 navigator, int available)
    {
        navigator.bzdh();

        int total = 0;
        do
        {
            int width = navigator.bzdw();
            if (total + width > available)
                break;
            total += width;
        } while (navigator.bzdg());

        return total;
    }

    internal bool IsOverflowing() => this.overflowing;

    /// <summary>
    /// False when the line has no extension (dyob() equals 0). Otherwise true when the tab end lies
    /// within the extension band, both ends included.
    /// </summary>
    internal bool ExceedsRightBoundary()
    {
        if (this.currentLine.dhez().dyob() == 0)
            return false;

        return this.GetRightLimit() <= this.GetTabEnd() && this.GetTabEnd() <= this.GetExtendedRightLimit();
    }

    private int GetTabEnd() => this.GetCurrentX() + this.tabPosition;
    private int GetRightLimit() => this.currentLine.Width();

    /// <summary>
    /// The extended limit applies only when the line allows it and the tab ends in the extension
    /// band.
    /// </summary>
    private int GetEffectiveRightLimit()
    {
        if (this.currentLine.dejv().eeee() && this.ExceedsRightBoundary())
            return this.GetExtendedRightLimit();
        return this.GetRightLimit();
    }

    private int GetExtendedRightLimit() => this.currentLine.Width() + this.currentLine.dhez().dyob();

    /// <summary>
    /// Example: width 300, leading 20 and trailing 10 store 270. Results below 0 are stored as 0,
    /// and a later save replaces an earlier one for the same tab.
    /// </summary>
    private void SavePosition(LeaderTabElement tab, int width)
    {
        this.savedWidths[tab] = Math.Max(0, width - tab.GetLeadingSpacing() - tab.GetTrailingSpacing());
    }

    /// <summary>
    /// True only when all five conditions hold, including both dyoe() and dyoa() being negative.
    /// </summary>
    private static bool SkipsLineOffset(LayoutNode2 node) =>
        node.dejv().eeex() && node.dhez().dynu().ddeb() && node.dhfz() &&
        node.dhez().dyoe() < 0 && node.dhez().dyoa() < 0;

    internal int GetCurrentX() => this.currentX;
    private void SetCurrentX(int value) => this.currentX = value;
}

/// <summary>
/// Wraps typed values as data values. The From methods pair each primitive type with its own cma
/// accessor and return null for an empty nullable or a null string.
/// </summary>
internal abstract class VariantValue : DataValue
{
    public abstract bool TryGetValue<T>([omq(true)] out T value);

    private protected VariantValue(DebugFlag? flag) : base(flag)
    {
    }

    /// <summary>
    /// The bool overload uses cma.asrn(); every other overload follows the same pattern with its
    /// own accessor.
    /// </summary>
    public static VariantValue FromValue(bool value, DebugFlag? flag) => new ConstantNode2<bool>(value,
        cma.asrn(),
        flag);

    /// <summary>
    /// An empty nullable gives null rather than a value node.
    /// </summary>
    public static VariantValue FromNullableValue(bool? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<bool>(value.Value, cma.asrn(), flag);

    public static VariantValue FromValue(byte value, DebugFlag? flag) => new ConstantNode2<byte>(value,
        cma.asrv(),
        flag);

    public static VariantValue FromNullableValue(byte? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<byte>(value.Value, cma.asrv(), flag);

    public static VariantValue FromValue(char value, DebugFlag? flag) => new ConstantNode2<char>(value,
        cma.asrw(),
        flag);

    public static VariantValue FromNullableValue(char? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<char>(value.Value, cma.asrw(), flag);

    public static VariantValue FromValue(DateTime value, DebugFlag? flag) => new ConstantNode2<DateTime>(value,
        cma.asrx(),
        flag);

    public static VariantValue FromNullableValue(DateTime? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<DateTime>(value.Value,
            cma.asrx(),
            flag);

    public static VariantValue FromValue(DateTimeOffset value, DebugFlag? flag) =>
        new ConstantNode2<DateTimeOffset>(value, cma.asry(), flag);

    public static VariantValue FromNullableValue(DateTimeOffset? value, DebugFlag? flag) =>
        !value.HasValue
            ? null
            : new ConstantNode2<DateTimeOffset>(value.Value,
                cma.asry(),
                flag);

    public static VariantValue FromValue(decimal value, DebugFlag? flag) => new ConstantNode2<decimal>(value,
        cma.asrz(),
        flag);

    public static VariantValue FromNullableValue(decimal? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<decimal>(value.Value,
            cma.asrz(),
            flag);

    public static VariantValue FromValue(double value, DebugFlag? flag) => new ConstantNode2<double>(value,
        cma.assa(),
        flag);

    public static VariantValue FromNullableValue(double? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<double>(value.Value,
            cma.assa(),
            flag);

    public static VariantValue FromValue(Guid value, DebugFlag? flag) => new ConstantNode2<Guid>(value,
        cma.assb(),
        flag);

    public static VariantValue FromNullableValue(Guid? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<Guid>(value.Value, cma.assb(), flag);

    public static VariantValue FromValue(short value, DebugFlag? flag) => new ConstantNode2<short>(value,
        cma.assc(),
        flag);

    public static VariantValue FromNullableValue(short? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<short>(value.Value,
            cma.assc(),
            flag);

    public static VariantValue FromValue(int value, DebugFlag? flag) => new ConstantNode2<int>(value,
        cma.assd(),
        flag);

    public static VariantValue FromNullableValue(int? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<int>(value.Value, cma.assd(), flag);

    public static VariantValue FromValue(long value, DebugFlag? flag) => new ConstantNode2<long>(value,
        cma.asrp(),
        flag);

    public static VariantValue FromNullableValue(long? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<long>(value.Value,
            cma.asrp(),
            flag);

    [CLSCompliant(false)]
    public static VariantValue FromValue(sbyte value, DebugFlag? flag) => new ConstantNode2<sbyte>(value,
        cma.assj(),
        flag);

    [CLSCompliant(false)]
    public static VariantValue FromNullableValue(sbyte? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<sbyte>(value.Value,
            cma.assj(),
            flag);

    public static VariantValue FromValue(float value, DebugFlag? flag) => new ConstantNode2<float>(value,
        cma.assh(),
        flag);

    public static VariantValue FromNullableValue(float? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<float>(value.Value,
            cma.assh(),
            flag);

    [return: ajn("value")]
    public static VariantValue FromString(string value, DebugFlag? flag)
    {
        // Only a null string gives null; any other string, including an empty one, is wrapped.
        return value == null
            ? (VariantValue)null
            : new ConstantNode2<string>(value, cma.fjle, flag);
    }

    [CLSCompliant(false)]
    public static VariantValue FromValue(ushort value, DebugFlag? flag) => new ConstantNode2<ushort>(value,
        cma.assm(),
        flag);

    [CLSCompliant(false)]
    public static VariantValue FromNullableValue(ushort? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<ushort>(value.Value,
            cma.assm(),
            flag);

    [CLSCompliant(false)]
    public static VariantValue FromValue(uint value, DebugFlag? flag) => new ConstantNode2<uint>(value,
        cma.assn(),
        flag);

    [CLSCompliant(false)]
    public static VariantValue FromNullableValue(uint? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<uint>(value.Value, cma.assn(), flag);

    [CLSCompliant(false)]
    public static VariantValue FromValue(ulong value, DebugFlag? flag) => new ConstantNode2<ulong>(value,
        cma.asso(),
        flag);

    [CLSCompliant(false)]
    public static VariantValue FromNullableValue(ulong? value, DebugFlag? flag) =>
        !value.HasValue ? null : new ConstantNode2<ulong>(value.Value,
            cma.asso(),
            flag);

    /// <summary>
    /// Boxes the reader into a local so FromStructRef can take it by reference.
    /// </summary>
    public static VariantValue FromStruct(PrimitiveReader value, DebugFlag? flag) => VariantValue.FromStructRef(ref value, flag);

    public static VariantValue FromNullableValue(PrimitiveReader? value, DebugFlag? flag) =>
        !value.HasValue ? null : VariantValue.FromStruct(value.Value, flag);

    /// <summary>
    /// Values with different awrp() results are never equal. Otherwise both sides become
    /// PrimitiveReader values and are compared with daqb.
    /// </summary>
    internal override bool IsSameValue(DataValue other)
    {
        if (this.awrp() != other.awrp())
            return false;

        PackageReader2 ownPackage;
        PrimitiveReader ownValue = ExtractValue(this, out ownPackage);

        PackageReader2 otherPackage;
        PrimitiveReader otherValue = ExtractValue(other, out otherPackage);

        // Packages created while extracting are disposed even when the comparison throws.
        try
        {
            return PrimitiveReader.daqb(ownValue, otherValue);
        }
        finally
        {
            ownPackage?.Dispose();
            otherPackage?.Dispose();
        }
    }

    /// <summary>
    /// Writes nothing when fjoh is null.
    /// </summary>
    internal sealed override void WriteInner(ref tna writer, DataValue owner)
    {
        fjoh?.anrv(ref writer, this);
    }

    /// <summary>
    /// Uses a constant node only when the type has a mapping and the source's reader passes acyw()
    /// without the cawh flag; every other case, including a null source, gets a LazyValue.
    /// </summary>
    internal static VariantValue FromTypedValue<T>(T value, ListSource<T> source, DebugFlag? flag)
    {
        if (TypedValueBase<T>.HasMappedType() && source != null)
        {
            ElementReader2<T> reader = source.fjpf;
            if (reader != null && reader.acyw() &&
                (source.driv() & SchemaContext.cawh) == 0)
            {
                return new ConstantNode2<T>(value, source.fjpf, flag);
            }
        }

        return new LazyValue<T>(value, source, flag);
    }

    /// <summary>
    /// Null tokens give null. Boolean and Int32 tokens call Diagnostics2.awof() and also give null.
    /// All other token types are wrapped in NullableValueWrapper.
    /// </summary>
    internal static VariantValue FromStructRef([In] [MarkerAttribute7] ref PrimitiveReader reader, DebugFlag? flag)
    {
        switch (reader.daqc())
        {
            case JsonTokenType.Null:
                return null;
            case JsonTokenType.Boolean:
            case JsonTokenType.Int32:
            {
                Diagnostics2.awof();
                return null;
            }
        }

        return new NullableValueWrapper(reader, flag);
    }

    /// <summary>
    /// Returns a directly available reader with package set to null. Otherwise the value is
    /// serialized into a pooled buffer and read back, and the caller must dispose the returned
    /// package, as IsSameValue does.
    /// </summary>
    internal static PrimitiveReader ExtractValue(DataValue value, out PackageReader2 package)
    {
        PrimitiveReader? direct = value.anrv();
        if (direct.HasValue)
        {
            package = null;
            return direct.GetValueOrDefault();
        }

        ValueWriter writer = SerializerPool.Rent(default(FormatSettings3),
            16384,
            out PooledBufferStream buffer);
        try
        {
            // The value is written and enjo() is called before the buffer is read, because the
            // reader is built from the buffer's contents.
            value.anrv(writer, (SerializationContext)null);
            writer.enjo();
            Reader2 reader = new Reader2(buffer.eydi().cubc(), default(ReaderOptions));
            package = PackageReader2.dquv(ref reader);
            return package.dquw();
        }
        finally
        {
            // The writer and buffer go back to the pool even if serialization or parsing throws.
            SerializerPool.Return(writer, buffer);
        }
    }
}

/// <summary>
/// Recognizes a format by checking a header and fixed byte tables at set offsets.
/// </summary>
internal static class FormatSniffer
{
    private static readonly byte[] ChmHeaderGuid1 = new byte[]
    {
        16, 253, 1, 124, 170, 123,
        208, 17, 158, 12, 0, 160,
        201, 34, 230, 236
    };

    private static readonly byte[] ChmHeaderGuid2 = new byte[]
    {
        17, 253, 1, 124, 170, 123,
        208, 17, 158, 12, 0, 160,
        201, 34, 230, 236
    };

    /// <summary>
    /// Returns null on the first mismatch. Only when every check passes does it return a format
    /// info set to Chm with ASCII encoding.
    /// </summary>
    internal static FileFormatInfo DetectChmFormat(DocumentStream stream)
    {
        stream.bqiy();

        // The header check must pass before any byte is compared.
        if (!stream.bqix(StringTable2.Lookup(-2076320855)))
            return null;

        // Skips 24 bytes after the header check; the two tables are then compared one right after
        // the other.
        stream.bqjh().Position += 24;
        // bqjg() must be true before each read, so a short stream gives null instead of a false
        // match.
        foreach (byte expected in FormatSniffer.ChmHeaderGuid1)
        {
            if (!stream.bqjg() || expected != (byte)stream.bqjh().ReadByte())
                return null;
        }

        foreach (byte expected in FormatSniffer.ChmHeaderGuid2)
        {
            if (!stream.bqjg() || expected != (byte)stream.bqjh().ReadByte())
                return null;
        }

        FileFormatInfo info = new FileFormatInfo();
        info.ffpb(LoadFormat.Chm);
        info.ffpb(Encoding.ASCII);

        return info;
    }
}
