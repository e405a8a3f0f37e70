/*
 * Turns one text line and its floating shapes into a Paragraph2. Merge resets the per-line state
 * and places each shape either in the paragraph or inside the line. It then sorts and
 * direction-reorders the line's items, turns them into elements with gap runs, and groups those
 * into run sequences. Afterwards it anchors covered floating shapes, may pull a leading numbering
 * label into a ColumnGroup, and sets character spacing. The private fields hold the state of a
 * single Merge call, so one instance must not run two merges at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class FrameLayoutEngine : IBorderResolver
{
    /// <summary>
    /// trimmed is read once from the options. It later decides whether covered blank runs become
    /// point anchors, and it is passed to direction reordering.
    /// </summary>
    public FrameLayoutEngine(ILayoutSink sink, IStringSet options, IRangeCollection ranges)
    {
        layoutSink = sink;
        shapeRanges = ranges;
        trimmed = options.Trimmed();
    }
    /// <summary>
    /// Each call builds a fresh paragraph. A null line yields an empty one, and a line left with no
    /// items yields one holding only the shapes placed by PlaceShapes. extraShapes are handled like
    /// shapes that already have a container.
    /// </summary>
    public Paragraph2 Merge(Connector line, IEnumerable<FloatingImage> shapes, IEnumerable<FloatingImage> extraShapes = null)
    {
        // Reset must come first: it clears the sink and every per-line field, including paragraph,
        // which is recreated on the next line.
        this.Reset();
        paragraph = new Paragraph2(null);
        if (line == null)
        {
            return paragraph;
        }
        // groupedShapes must exist before PlaceShapes, which appends shapes with a container to
        // it.
        groupedShapes = extraShapes?.ToList() ?? new List<FloatingImage>();
        this.PlaceShapes(shapes, paragraph, line);
        // Runs after PlaceShapes, so grouped shapes are tested against a line that already holds
        // the inline shapes and clip nodes added there.
        this.PlaceGroupedShapes(line);
        // Checked after shape placement, because PlaceShapes may add inline shapes or clip nodes
        // to an otherwise empty line.
        if (line.GetItems().Count == 0)
        {
            return paragraph;
        }
        sourceRuns = line.GetSourceRuns();
        bool rightToLeft = line.HasRightToLeftContent() || ScriptDirection.IsRightToLeftText(line.GetItems());
        // Items that are not right-to-left get key 0, and right-to-left items get their order plus
        // 2, so they sort after the others. Equal keys fall back to group level. When the first
        // item is a mirrored run, the keys are compared in reverse: a mirrored run with key 5
        // against key 0 compares as 0 to 5 and sorts first.
        line.SortItems((first, second) =>
        {
            return GetOrderKey(first) == GetOrderKey(second) ? GetGroupLevel(first).CompareTo(GetGroupLevel(second)) : (IsMirroredRun(first) ? GetOrderKey(second).CompareTo(GetOrderKey(first)) : GetOrderKey(first).CompareTo(GetOrderKey(second)));
        });
        // Computed after sorting and before CollectElements, because CreateGapRun passes
        // averageSpacing to the sink.
        averageSpacing = this.GetAverageGap(line.GetItems());
        IReadOnlyList<LayoutElement2> ordered = ScriptDirection.ReorderRuns(this.CollectElements(line), rightToLeft, trimmed);
        this.BuildRuns(ordered);
        // Overlaps are resolved before DetectNumbering, which may swap paragraph for a merged one.
        // ApplySpacing then works on whichever paragraph results.
        this.ResolveOverlaps();
        this.DetectNumbering();
        this.ApplySpacing();
        paragraph.IsRightToLeft(rightToLeft);
        return paragraph;
        bool IsMirroredRun(LayoutElement2 element)
        {
            return element is RunFormatting run && run.IsMirrored();
        }
        int GetOrderKey(LayoutElement2 element)
        {
            return element.IsRightToLeft() ? element.GetOrder() + 2 : 0;
        }
        int GetGroupLevel(LayoutElement2 element)
        {
            // Non-shapes and shapes without a container get level 0. Other shapes get the level of
            // their container's parent.
            return !(element is FloatingImage shape) || !(shape.Container() != null) ? 0 : shape.Container().GetParent().Level();
        }
    }
    /// <summary>
    /// True when the element sits on a higher level than the shape and overlaps it horizontally.
    /// PlaceShapes uses it to find line items covering a shape.
    /// </summary>
    private static bool IsAboveAndOverlapping(LayoutElement2 element, FloatingImage shape)
    {
        return element.Level() > shape.Level() && OverlapsShape(element, shape);
    }
    private static bool OverlapsShape(LayoutElement2 element, FloatingImage shape)
    {
        // Only shapes or elements whose HasContent is false can count. The element's effective
        // bounds are compared with the shape's plain bounds.
        return (element is FloatingImage || !element.HasContent()) && GeometryHelpers.OverlapsHorizontally(element.EffectiveBounds(), shape.Bounds());
    }
    private static WrapSide ComputeWrapSide(FloatingImage shape, RectangleF textBounds)
    {
        // Example: a shape ending at x=40, with text starting at x=50, gives Right. A shape
        // starting past the text's right edge gives Left. Any horizontal overlap gives Both.
        return shape.Bounds().Right < textBounds.Left ? WrapSide.Right : (shape.Bounds().Left > textBounds.Right ? WrapSide.Left : WrapSide.Both);
    }
    /// <summary>
    /// A third element must exist, so a label needs at least two children after it. The element
    /// counts if it is recognised on its own, or if its text parses as numbering when followed by a
    /// whitespace-only sequence wider than 2 and narrower than 6 character widths. Example: "1." 30
    /// wide gives 10 per character, so a 25-wide gap qualifies and a 70-wide gap does not.
    /// </summary>
    private static bool TryGetNumbering(LayoutElement2 element, LayoutElement2 next, LayoutElement2 afterNext, out NumberingOption numbering)
    {
        if (afterNext == null)
        {
            numbering = null;
            return false;
        }
        if (HyphenRules.IsNumbering(element))
        {
            numbering = HyphenRules.GetNumbering(element);
            return true;
        }
        string text = element.ToString();
        // Average width of one character of the element, used as the unit for judging the
        // following gap.
        float charWidth = element.Bounds().Width / text.Length;
        if (next is RunSequence sequence && sequence.IsWhitespaceOnly() && next.Bounds().Width > 2 * charWidth && next.Bounds().Width < 6 * charWidth)
        {
            text += StringTable2.Lookup(-2076952992);
            numbering = HyphenRules.ParseNumbering(text);
            return HyphenRules.IsNumbering(text);
        }
        numbering = null;
        return false;
    }
    /// <summary>
    /// Measures the text in the template's font, scales the width by the template's vertical
    /// offset, and builds the run at position. position is advanced by that width, so repeated
    /// calls lay runs end to end.
    /// </summary>
    private static RunFormatting CreateRun(string text, RunFormatting template, ref PointF position)
    {
        SizeF size = template.GetFontInfo().MeasureString(FontResolver.ToCodePoints(text));
        size.Width *= template.GetVerticalOffset();
        RectangleF bounds = new RectangleF(position, size);
        RunFormatting run = new RunFormatting(text, bounds, template.Position(), template);
        position = new PointF(position.X + size.Width, position.Y);
        return run;
    }
    /// <summary>
    /// Matches a run with non-empty content bounds and a blank font name whose bounds sit wholly
    /// inside another line item. Called from CollectElements after null or empty names are skipped,
    /// it only matches names made of whitespace.
    /// </summary>
    private static bool IsCoveredSpace(RunFormatting run, IReadOnlyList<LayoutElement2> items)
    {
        return !run.ContentBounds().IsEmpty && string.IsNullOrWhiteSpace(run.GetFontName()) && items.Any(item => item.Bounds().Contains(run.Bounds()) && item != run);
    }
    /// <summary>
    /// Sums the gaps between consecutive runs, divides by the number of gaps between characters of
    /// the text, and floors to a multiple of 0.05, never below 0. Example: gaps 1.0 and 1.1 over a
    /// 5-character text give 2.1/4 = 0.525; times 20 that is 10.5, floored to 10, which gives 0.5.
    /// Single-run and right-to-left sequences get 0.
    /// </summary>
    private static float GetCharacterSpacing(RunSequence sequence)
    {
        ItemList<RunFormatting> runs = sequence.GetRuns();
        if (runs.GetCount() == 1 || sequence.IsRightToLeft())
        {
            return 0;
        }
        RunFormatting previous = runs[0];
        float total = 0;
        for (int i = 1; i < runs.GetCount(); i++)
        {
            total += runs[i].Bounds().Left - previous.Bounds().Right;
            previous = runs[i];
        }
        float spacing = Convert.ToSingle(Math.Max(0, Math.Floor(total / (sequence.ToString().Length - 1) * 20) / 20));
        // No gap over a one-character text gives 0/0, which is NaN, and that is mapped to 0.
        if (float.IsNaN(spacing))
        {
            spacing = 0;
        }
        return spacing;
    }
    /// <summary>
    /// Averages the gaps between adjacent runs where both have HasContent false and non-empty
    /// content bounds. Gaps of five space widths or more are ignored, and the result is 0 when none
    /// qualify. Example: gaps 2, 3 and 40 with a space width of 4 drop the 40 and average to 2.5.
    /// </summary>
    private float GetAverageGap(IReadOnlyList<LayoutElement2> items)
    {
        float total = 0;
        int count = 0;
        for (int i = 1; i < items.Count; i++)
        {
            if (!(items[i - 1] is RunFormatting previous && items[i] is RunFormatting current && !previous.HasContent() && !current.HasContent()))
            {
                continue;
            }
            if (previous.ContentBounds().IsEmpty || current.ContentBounds().IsEmpty)
            {
                continue;
            }
            float gap = current.ContentBounds().Left - previous.ContentBounds().Right;
            if (gap < current.GetSpaceWidth() * 5)
            {
                total += gap;
                count++;
            }
        }
        return count <= 0 ? 0 : total / count;
    }
    private void Reset()
    {
        layoutSink.Clear();
        sourceRuns = null;
        previousElement = null;
        currentSequence = null;
        paragraph = null;
        lastRun = null;
        groupedShapes = null;
        pendingMarker = null;
        lastRightToLeft = false;
        lastColorIndex = null;
        averageSpacing = 0;
    }
    /// <summary>
    /// Contained shapes are set aside in groupedShapes. Anchored shapes go straight to the
    /// paragraph. Floating shapes are anchored first when a line item has the same bounds within
    /// 0.5. The remaining modes are sorted out case by case below.
    /// </summary>
    private void PlaceShapes(IEnumerable<FloatingImage> shapes, Paragraph2 target, Connector line)
    {
        if (shapes == null)
        {
            return;
        }
        // A union of run bounds only. It is empty when the line has no runs, and then every
        // uncovered inline shape joins the line.
        RectangleF textBounds = RectangleExtensions.UnionAll(line.GetItems().OfType<RunFormatting>(), run => run.Bounds());
        foreach (FloatingImage shape in shapes)
        {
            if (shape.Container() != null)
            {
                groupedShapes.Add(shape);
                continue;
            }
            switch (shape.GetPositionMode())
            {
                case ItemState2.Anchored:
                    target.AddShape(shape);
                    break;
                case ItemState2.Floating:
                    if (line.GetItems().Any(item => FloatComparer.RectanglesEqual(shape.Bounds(), item.Bounds(), 0.5f)))
                    {
                        shape.SetPositionMode(ItemState2.Anchored);
                    }
                    target.AddShape(shape);
                    break;
                default:
                    // A shape covered by higher-level line items is anchored if any of those items
                    // is not a ShapeElement, and set floating otherwise.
                    LayoutElement2[] covering = line.GetItems().Where(item => IsAboveAndOverlapping(item, shape)).ToArray();
                    if (CollectionHelpers.HasElements(covering))
                    {
                        shape.SetPositionMode(covering.Any(item => !(item is ShapeElement)) ? ItemState2.Anchored : ItemState2.Floating);
                        target.AddShape(shape);
                        break;
                    }
                    // An inline shape joins the line when its bottom is within a quarter of the
                    // text height of the text's bottom. It also joins when the text bottom is
                    // greater than the shape's bottom and is either within half the height or has
                    // its top above the shape's top. Example: text spanning y=10 to 30 accepts a
                    // shape bottom of 26, which is within 5.
                    if (shape.GetPositionMode() == ItemState2.Inline && (textBounds.IsEmpty || FloatComparer.AreEqual(textBounds.Bottom, shape.Bounds().Bottom, textBounds.Height / 4) || (textBounds.Bottom > shape.Bounds().Bottom && (FloatComparer.AreEqual(textBounds.Bottom, shape.Bounds().Bottom, textBounds.Height / 2) || textBounds.Top < shape.Bounds().Top))))
                    {
                        line.AddItem(shape);
                        break;
                    }
                    if (shape.GetPositionMode() == ItemState2.Wrapped)
                    {
                        shape.SetWrapSide(ComputeWrapSide(shape, textBounds));
                        // The clip node takes the shape's x and width but the line's y and height,
                        // reserving the shape's horizontal band within this line.
                        line.AddItem(new ShapeClipNode(shape, new RectangleF(new PointF(shape.Bounds().Location.X, line.GetBounds().Y), new SizeF(shape.Bounds().Width, line.GetBounds().Height))));
                        target.AddShape(shape);
                        break;
                    }
                    // Any shape not placed by the cases above becomes floating.
                    shape.SetPositionMode(ItemState2.Floating);
                    target.AddShape(shape);
                    break;
            }
        }
    }
    /// <summary>
    /// A wrapped grouped shape keeps wrapping only while its stored wrap side still matches this
    /// line's text and no line item wholly contains it; otherwise it turns floating. Any floating
    /// shape, including one just demoted, is anchored when it wholly contains a line item.
    /// </summary>
    private void PlaceGroupedShapes(Connector line)
    {
        RectangleF textBounds = RectangleExtensions.UnionAll(line.GetItems().OfType<RunFormatting>(), run => run.Bounds());
        foreach (FloatingImage shape in groupedShapes)
        {
            if (shape.GetPositionMode() == ItemState2.Wrapped)
            {
                if (ComputeWrapSide(shape, textBounds) != shape.GetWrapSide() || line.GetItems().Any(item => item.Bounds().Contains(shape.Bounds())))
                {
                    shape.SetPositionMode(ItemState2.Floating);
                }
                else
                {
                    line.AddItem(new ShapeClipNode(shape, new RectangleF(new PointF(shape.Bounds().Location.X, line.GetBounds().Y), new SizeF(shape.Bounds().Width, line.GetBounds().Height))));
                }
            }
            if (shape.GetPositionMode() == ItemState2.Floating && line.GetItems().Any(item => shape.Bounds().Contains(item.Bounds())))
            {
                shape.SetPositionMode(ItemState2.Anchored);
            }
        }
    }
    /// <summary>
    /// Runs without a font name are dropped. After each shape or run is added, the pending marker's
    /// vertical offset is set from the gap before that element, and the marker is then cleared.
    /// </summary>
    private List<LayoutElement2> CollectElements(Connector line)
    {
        List<LayoutElement2> elements = new List<LayoutElement2>();
        float right = 0;
        bool hasRuns = false;
        foreach (LayoutElement2 item in line.GetItems())
        {
            switch (item)
            {
                case FloatingImage shape:
                    this.AddShapeElement(elements, shape);
                    this.AdjustMarkerOffset(shape, false);
                    pendingMarker = null;
                    // right tracks the right edge of the last element added for a shape or run.
                    // The closing filler run is placed there.
                    right = elements.Last().Bounds().Right;
                    break;
                case ShapeClipNode marker:
                    this.AddMarkerElement(elements, marker);
                    break;
                case RunFormatting run:
                    if (string.IsNullOrEmpty(run.GetFontName()))
                    {
                        break;
                    }
                    // When not trimmed, a covered blank run becomes a PointAnchor at its position.
                    // BuildRuns later uses it to end the open sequence.
                    if (!trimmed && IsCoveredSpace(run, line.GetItems()))
                    {
                        PointAnchor spaceAnchor = new PointAnchor(run.Position());
                        spaceAnchor.IsRightToLeft(run.IsRightToLeft());
                        elements.Add(spaceAnchor);
                        break;
                    }
                    // The sink gets the run's font and y before gap runs are created for the run's
                    // parts.
                    layoutSink.UpdateFont(run.GetFontInfo(), run.Bounds().Y);
                    this.AddRunElements(elements, run);
                    this.AdjustMarkerOffset(run, false);
                    pendingMarker = null;
                    right = elements.Last().Bounds().Right;
                    hasRuns = true;
                    break;
                case TextAnchor textAnchor:
                    elements.Add(textAnchor);
                    break;
            }
        }
        // A marker still pending after the last run gets a closing filler run. It is built from
        // lastRun's font, style and level at x=right, and the marker's horizontal offset is set
        // from the gap between that run and the marker.
        if (pendingMarker != null & hasRuns)
        {
            DrawnLine filler = new DrawnLine(StringTable2.Lookup(-2076895500), new PointF(right, lastRun.Bounds().Y), lastRun.GetFontInfo(), ColorValue2.Empty, 0, lastRun.GetStyleId(), 1);
            filler.SetLevel(lastRun.Level());
            RunFormatting closingRun = new RunFormatting(filler);
            elements.Add(closingRun);
            this.AdjustMarkerOffset(closingRun, true);
        }
        return elements;
    }
    /// <summary>
    /// Shapes and markers close the open sequence and go straight to the paragraph. Runs with
    /// HasContent false keep joining the open sequence while their direction and colour index match
    /// the previous run. Any other run flushes a valid open sequence, joins the new one, and closes
    /// it if it has content. Point anchors flush a valid sequence. Text anchors attach to the open
    /// sequence, or to the last emitted one when the open one is empty.
    /// </summary>
    private void BuildRuns(IReadOnlyList<LayoutElement2> elements)
    {
        OutlineLevel level = OutlineLevel.BodyText;
        currentSequence = new RunSequence();
        foreach (LayoutElement2 element in elements)
        {
            switch (element)
            {
                case FloatingImage shape:
                    if (currentSequence.GetRuns().GetCount() > 0)
                    {
                        paragraph.AddRun(currentSequence);
                        currentSequence = new RunSequence();
                    }
                    paragraph.AddShape(shape);
                    break;
                case ShapeClipNode marker:
                    if (currentSequence.GetRuns().GetCount() > 0)
                    {
                        paragraph.AddRun(currentSequence);
                        currentSequence = new RunSequence();
                    }
                    paragraph.AddMarker(marker);
                    break;
                case RunFormatting run:
                    if (!run.HasContent() && run.IsRightToLeft() == lastRightToLeft && run.GetColorIndex() == lastColorIndex)
                    {
                        currentSequence.AddRun(run);
                    }
                    else
                    {
                        if (currentSequence.AllRunsValid())
                        {
                            paragraph.AddRun(currentSequence);
                            currentSequence = new RunSequence();
                        }
                        currentSequence.AddRun(run);
                        if (run.HasContent())
                        {
                            paragraph.AddRun(currentSequence);
                            currentSequence = new RunSequence();
                        }
                    }
                    lastRightToLeft = run.IsRightToLeft();
                    lastColorIndex = run.GetColorIndex();
                    break;
                case PointAnchor _:
                    if (currentSequence.AllRunsValid())
                    {
                        paragraph.AddRun(currentSequence);
                        currentSequence = new RunSequence();
                    }
                    break;
                case OutlinedPoint outline:
                    // The level starts at BodyText, and only lower outline levels replace it.
                    if (outline.GetLevel() < level)
                    {
                        level = outline.GetLevel();
                    }
                    break;
                case TextAnchor textAnchor:
                    if (currentSequence.GetRuns().GetCount() > 0 || paragraph.GetRunSequences().Count == 0)
                    {
                        currentSequence.AddCollection(textAnchor);
                    }
                    else
                    {
                        paragraph.GetRunSequences().Last().AddCollection(textAnchor);
                    }
                    break;
            }
        }
        paragraph.SetOutlineLevel(level);
        // The final open sequence is flushed; an empty one is dropped.
        if (currentSequence.GetRuns().GetCount() > 0)
        {
            paragraph.AddRun(currentSequence);
        }
    }
    /// <summary>
    /// Puts any gap run from the sink ahead of the shape. It records the shape as previousElement,
    /// which a following marker measures its leading gap against.
    /// </summary>
    private void AddShapeElement(List<LayoutElement2> elements, FloatingImage shape)
    {
        RunFormatting gap = this.CreateGapRun(shape);
        if (gap != null)
        {
            elements.Add(gap);
        }
        elements.Add(shape);
        previousElement = shape;
    }
    /// <summary>
    /// The clip node becomes pending. Its owner's horizontal offset is set from the gap between
    /// previousElement and the marker, or to 0 when there is no previous element.
    /// </summary>
    private void AddMarkerElement(List<LayoutElement2> elements, ShapeClipNode marker)
    {
        elements.Add(marker);
        pendingMarker = marker;
        this.AdjustMarkerOffset(previousElement, true);
    }
    /// <summary>
    /// Each split part may get a gap run in front of it. A part with content is kept only when no
    /// gap run was created, so the gap takes its place; parts without content are always kept.
    /// lastRun ends as the last part.
    /// </summary>
    private void AddRunElements(List<LayoutElement2> elements, RunFormatting run)
    {
        ItemList<RunFormatting> parts = this.SplitRun(run);
        for (int i = 0; i < parts.GetCount(); i++)
        {
            RunFormatting part = parts[i];
            lastRun = part;
            RunFormatting gap = this.CreateGapRun(part);
            if (gap != null)
            {
                elements.Add(gap);
            }
            if (!part.HasContent() || gap == null)
            {
                elements.Add(part);
            }
            previousElement = part;
        }
    }
    /// <summary>
    /// With after false the element follows the marker and the gap sets the vertical offset; with
    /// after true it precedes the marker and sets the horizontal offset. A gap below zero is
    /// clamped to 0. A shape taller than wide by under 2 has half the difference subtracted: width
    /// 10 and height 11.5 subtract 0.75.
    /// </summary>
    private void AdjustMarkerOffset(LayoutElement2 element, bool after)
    {
        if (element is ShapeClipNode || pendingMarker == null)
        {
            return;
        }
        float offset = 0;
        if (element != null)
        {
            LayoutElement2 left = after ? element : pendingMarker;
            LayoutElement2 right = after ? pendingMarker : element;
            offset = Math.Max(0, right.Bounds().Left - left.Bounds().Right);
            RectangleF shapeBounds = pendingMarker.Owner().Bounds();
            float size = Math.Max(shapeBounds.Width, shapeBounds.Height);
            if (shapeBounds.Height - shapeBounds.Width < 2 && shapeBounds.Width < size)
            {
                offset -= (size - shapeBounds.Width) / 2;
            }
        }
        float current = after ? pendingMarker.Owner().GetHorizontalOffset() : pendingMarker.Owner().GetVerticalOffset();
        // The offset is written when the owner's container is this paragraph, or when the stored
        // value is larger than the new one.
        if (!(pendingMarker.Owner().Container() == paragraph) && !(current > offset)) { return; }
        if (after)
        {
            pendingMarker.Owner().SetHorizontalOffset(offset);
        }
        else
        {
            pendingMarker.Owner().SetVerticalOffset(offset);
        }
    }
    /// <summary>
    /// Tests the first child after the leading run sequences, together with the two children after
    /// it, as a numbering label.
    /// </summary>
    private void DetectNumbering()
    {
        if (paragraph.GetRunSequences().Count == 0)
        {
            return;
        }
        List<RunSequence> leading = paragraph.GetChildren().TakeWhile(child => child is RunSequence).Cast<RunSequence>().ToList();
        if (leading.Count == paragraph.GetChildren().Count)
        {
            return;
        }
        ColumnGroup group = new ColumnGroup();
        LayoutElement2 first = paragraph.GetChildren()[leading.Count];
        LayoutElement2 second = paragraph.GetChildren().Count > leading.Count + 1 ? paragraph.GetChildren()[leading.Count + 1] : null;
        LayoutElement2 third = paragraph.GetChildren().Count > leading.Count + 2 ? paragraph.GetChildren()[leading.Count + 2] : null;
        LayoutElement2 candidate = first;
        RunSequence remainder = null;
        if (candidate is RunSequence sequence && shapeRanges.FindShape(sequence.GetLastRun()) != null)
        {
            RunFormatting[] runs = sequence.GetRuns().ToItemArray();
            candidate = new RunSequence(runs.Take(runs.Length - 1).ToArray());
            remainder = new RunSequence(new RunFormatting[] { sequence.GetLastRun() });
        }
        if (TryGetNumbering(candidate, second, third, out NumberingOption numbering))
        {
            // On a match, the leading sequences are removed and the label child is replaced by
            // remainder. The label and the run sequences that now lead the paragraph move into a
            // ColumnGroup carrying the numbering.
            leading.ForEach(paragraph.RemoveRun);
            paragraph.ReplaceChild(first, remainder);
            group.SetNumbering(numbering);
            switch (candidate)
            {
                case RunSequence numberSequence:
                    group.AddSequence(numberSequence);
                    break;
                case FloatingImage numberShape:
                    group.AddShape(numberShape);
                    break;
                default:
                    throw new Exception(StringTable2.Lookup(-2077001195));
            }
            foreach (RunSequence following in paragraph.GetChildren().TakeWhile(child => child is RunSequence).Cast<RunSequence>().ToList())
            {
                group.AddSequence(following);
                paragraph.RemoveRun(following);
            }
            // The new paragraph starts with the group, then takes the old paragraph's content,
            // direction and outline level.
            Paragraph2 merged = new Paragraph2(new ColumnGroup[] { group });
            merged.AppendParagraph(paragraph);
            merged.IsRightToLeft(paragraph.IsRightToLeft());
            merged.SetOutlineLevel(paragraph.GetOutlineLevel());
            paragraph = merged;
        }
    }
    /// <summary>
    /// Every run of a sequence that is not whitespace-only gets that sequence's computed spacing.
    /// Empty sequences are skipped.
    /// </summary>
    private void ApplySpacing()
    {
        foreach (RunSequence sequence in paragraph.GetRunSequences())
        {
            if (!sequence.IsWhitespaceOnly())
            {
                ItemList<RunFormatting> runs = sequence.GetRuns();
                if (runs.GetCount() == 0)
                {
                    continue;
                }
                float spacing = GetCharacterSpacing(sequence);
                runs = sequence.GetRuns();
                for (int i = 0; i < runs.GetCount(); i++)
                {
                    runs[i].SetSpacing(spacing);
                }
            }
        }
    }
    /// <summary>
    /// A floating shape becomes anchored as soon as any shape on a higher level overlaps it
    /// horizontally.
    /// </summary>
    private void ResolveOverlaps()
    {
        foreach (FloatingImage shape in paragraph.GetFloatingShapes())
        {
            if (shape.GetPositionMode() != ItemState2.Floating)
            {
                continue;
            }
            foreach (FloatingImage other in paragraph.GetAllShapes())
            {
                if (GeometryHelpers.OverlapsHorizontally(other.Bounds(), shape.Bounds()) && other.Level() > shape.Level())
                {
                    shape.SetPositionMode(ItemState2.Anchored);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The sink decides, using averageSpacing, whether a gap run is needed before the element. A
    /// created gap copies underline, strike-out and highlight from the first source run whose
    /// effective bounds overlap it.
    /// </summary>
    private RunFormatting CreateGapRun(LayoutElement2 element)
    {
        RunFormatting gap = layoutSink.CreateSpaceRun(element, false, averageSpacing);
        if (gap == null)
        {
            return null;
        }
        RunFormatting source = this.FindSourceRun(gap.EffectiveBounds());
        if (source != null)
        {
            gap.SetUnderlined(source.IsUnderlined());
            gap.SetStruckOut(source.IsStruckOut());
            gap.SetHighlightColor(source.GetHighlightColor());
        }
        return gap;
    }
    /// <summary>
    /// Scans the source runs in order: the first overlap wins, and the result is null when none
    /// overlaps.
    /// </summary>
    private RunFormatting FindSourceRun(RectangleF bounds)
    {
        for (int i = 0; i < sourceRuns.Count; i++)
        {
            if (GeometryHelpers.Overlaps(sourceRuns[i].EffectiveBounds(), bounds, false))
            {
                return sourceRuns[i];
            }
        }
        return null;
    }
    private readonly ILayoutSink layoutSink;
    private readonly IRangeCollection shapeRanges;
    private readonly bool trimmed;
    private IReadOnlyList<RunFormatting> sourceRuns;
    /// <summary>
    /// The last shape or run part added by CollectElements; a marker measures its leading gap from
    /// it.
    /// </summary>
    private LayoutElement2 previousElement;
    private RunFormatting lastRun;
    private RunSequence currentSequence;
    private Paragraph2 paragraph;
    private List<FloatingImage> groupedShapes;
    /// <summary>
    /// A clip node waiting for the next shape or run to set its owner's vertical offset.
    /// </summary>
    private ShapeClipNode pendingMarker;
    private bool lastRightToLeft;
    /// <summary>
    /// The colour index of the previous run in BuildRuns; it is null after Reset, as is the first
    /// run's comparison value.
    /// </summary>
    private int? lastColorIndex;
    private float averageSpacing;
}
