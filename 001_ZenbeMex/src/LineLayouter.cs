/*
 * Converts one FieldSet2 of positioned items into a FrameSet of Cue runs, shapes and wrap regions.
 * Resolve runs a fixed sequence. It resets per-call fields and sorts shapes into behind, in-front,
 * inline or square-wrapped roles. It orders the context items with a custom comparison and
 * measures average letter spacing. It expands boxes through textLayout while recording wrap gaps,
 * then groups boxes into cues. Finally it demotes overlapped in-front shapes, folds a leading list
 * label into one node and sets word spacing. The instance fields carry state between these steps,
 * so each step relies on the earlier ones having run in the same call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class LineLayouter : IStyleResolver
{
    /// <summary>
    /// Flushed by Reset; measures each text box's font at its Y before the box is expanded, and
    /// lays out items for CreateBoxFor.
    /// </summary>
    private readonly ITextLayout2 textLayout;
    /// <summary>
    /// The context's bjkf() list, searched in order by FindSourceBox; it is set only after Resolve
    /// passes the empty-context check, which comes before any CreateBoxFor call.
    /// </summary>
    private IReadOnlyList<BoxItem> sourceBoxes;
    /// <summary>
    /// Last item added by AddShape or AddBox; AddWrap measures the gap from it to a new wrap, and
    /// it decides whether a trailing separator is emitted.
    /// </summary>
    private LayoutItem lastItem;
    /// <summary>
    /// Last box part added; supplies the position, font, egpd() and adxt() for the trailing
    /// separator box.
    /// </summary>
    private BoxItem lastBox;
    /// <summary>
    /// The cue BuildCues is filling; it is handed to frameSet and replaced whenever a shape, wrap,
    /// style change or marker ends the run.
    /// </summary>
    private Cue currentCue;
    private FrameSet frameSet;
    private List<PositionedShape> anchoredShapes;
    /// <summary>
    /// A wrap item whose gap to the following item is not yet recorded; AdjustWrap writes that gap,
    /// and the next shape or box clears it.
    /// </summary>
    private WrapItem pendingWrap;
    private readonly ILayoutMeasurer measurer;
    /// <summary>
    /// With lastLevel, holds the adxv() and egpc() of the previous box so BuildCues can start a new
    /// cue when either changes.
    /// </summary>
    private bool lastStartStyle;
    private int? lastLevel;
    /// <summary>
    /// Mean gap between neighbouring boxes, computed in Resolve before expansion and passed to
    /// textLayout.Layout for each generated box.
    /// </summary>
    private float letterSpacing;
    /// <summary>
    /// Read once per instance; turns off the overlapped-blank replacement in ExpandWithSeparators
    /// and is passed to ItemListHelper.cozu.
    /// </summary>
    private readonly bool isRtl;
    public LineLayouter(ITextLayout2 textLayout, ITextInfo textInfo, ILayoutMeasurer measurer)
    {
        this.textLayout = textLayout;
        this.measurer = measurer;
        isRtl = textInfo.IsRtl();
    }
    /// <summary>
    /// Returns a segment which contains objects split and normalized by lines.
    /// </summary>
    /// <param name="context">Coordinates context data.</param>
    /// <param name="shapes">Source objects</param>
    /// <returns>Result segment.</returns>
    public FrameSet Resolve(FieldSet2 context, IEnumerable<PositionedShape> shapes, IEnumerable<PositionedShape> anchored = null)
    {
        // Must run first: every field below is per-call state left over from the previous Resolve.
        Reset();
        // Created before the null check so a null context still yields an empty FrameSet rather
        // than null.
        frameSet = new FrameSet(null);
        if (context == null)
        {
            return frameSet;
        }
        // Built as a list because ClassifyShapes appends the shapes it defers, and
        // UpdateAnchoredShapes then handles both groups together.
        anchoredShapes = anchored?.ToList() ?? new List<PositionedShape>();
        // Runs before the emptiness check because it can insert inline shapes and wrap items into
        // the context, so a context holding only such shapes is still laid out.
        ClassifyShapes(shapes, frameSet, context);
        UpdateAnchoredShapes(context);
        if (context.bjke().Count == 0)
        {
            return frameSet;
        }
        sourceBoxes = context.bjkf();
        // The flag picks Left or X as the horizontal sort key below, is passed to cozu, and is
        // stored on the result.
        bool hasOverlap = context.bjkg() || ItemListHelper.cozu(context.bjke());
        // Orders the context items. Pair rules run first: wraps by Id, cues sharing a parent wrap,
        // boxes by empty bounds, shared parent or parent link, and cue-box pairs by parenthood and
        // then top. After that, shapes come before empty cues. The general keys follow: top, list
        // format, horizontal position, egpd() for boxes with equal egon(), and wrap ordering.
        context.bjka((LayoutItem first, LayoutItem second) =>
                   {
                       // Two wraps order purely by the Id of their adxs(), with no geometry
                       // involved.
                       if (first is WrapItem && second is WrapItem)
                       {
                           return first.adxs().Id.CompareTo(second.adxs().Id);
                       }
                       // Two cues whose adxs() parents are the same wrap give -1 without reaching
                       // the geometric keys.
                       if (first is Cue && second is Cue)
                       {
                           WrapItem firstWrap = ((Cue)first).adxs().Parent as WrapItem;
                           WrapItem secondWrap = ((Cue)second).adxs().Parent as WrapItem;
                           if (firstWrap != null && firstWrap == secondWrap)
                           {
                               return -1;
                           }
                       }
                       if (first is BoxItem && second is BoxItem)
                       {
                           LayoutItem firstParent = first.adxm().Parent;
                           LayoutItem secondParent = second.adxm().Parent;
                           // An item that is its own adxm() parent takes its parent from egoy()
                           // instead, so top-level boxes still have a parent to compare.
                           if (ReferenceEquals(firstParent, first.adxm()))
                           {
                               firstParent = ((BoxItem)first).egoy();
                           }
                           if (ReferenceEquals(secondParent, second.adxm()))
                           {
                               secondParent = ((BoxItem)second).egoy();
                           }
                           BoxItem firstBox = first as BoxItem;
                           BoxItem secondBox = second as BoxItem;
                           // A box with empty adxr() bounds sorts before one with non-empty
                           // bounds.
                           if (firstBox != null && secondBox != null && firstBox.adxr().IsEmpty != secondBox.adxr().IsEmpty)
                           {
                               if (firstBox.adxr().IsEmpty)
                               {
                                   return -1;
                               }
                               return 1;
                           }
                           // Siblings under one parent order left to right by adxr().Left.
                           if (ReferenceEquals(firstParent, secondParent))
                           {
                               return first.adxr().Left.CompareTo(second.adxr().Left);
                           }
                           // When one item's parent is the other item's adxm(), that item sorts
                           // after the other.
                           if (ReferenceEquals(firstParent, second.adxm()))
                           {
                               return 1;
                           }
                           if (ReferenceEquals(secondParent, first.adxm()))
                           {
                               return -1;
                           }
                           // Boxes under different wraps order by the wraps' Id; equal Ids fall
                           // through to the general keys.
                           if (firstParent is WrapItem && secondParent is WrapItem)
                           {
                               int result = firstParent.adxs().Id.CompareTo(secondParent.adxs().Id);
                               if (result != 0)
                               {
                                   return result;
                               }
                           }
                       }
                       else
                       {
                           // Cue against box, in either argument order: the cue comes first when
                           // the box is the cue's adxs() parent; otherwise the two order by top
                           // edge.
                           if (first is Cue && second is BoxItem)
                           {
                               if (ReferenceEquals(second.adxm(), first.adxs().Parent))
                               {
                                   return -1;
                               }
                               return first.adxr().Top.CompareTo(second.adxr().Top);
                           }
                           if (first is BoxItem && second is Cue)
                           {
                               if (ReferenceEquals(first.adxm(), second.adxs().Parent))
                               {
                                   return 1;
                               }
                               return first.adxr().Top.CompareTo(second.adxr().Top);
                           }
                       }
                       // A shape sorts before a cue that holds no boxes, whichever argument each
                       // is.
                       if (first is PositionedShape && second is Cue && ((Cue)second).epcy().GetLength() == 0)
                       {
                           return -1;
                       }
                       if (second is PositionedShape && first is Cue && ((Cue)first).epcy().GetLength() == 0)
                       {
                           return 1;
                       }
                       // General ordering starts from the top edge of adxq(); for example, a top
                       // of 10 sorts before 12 whatever the horizontal positions.
                       int result2 = first.adxq().Top.CompareTo(second.adxq().Top);
                       if (result2 != 0)
                       {
                           return result2;
                       }
                       // Items with the same top that both look like list items order by detected
                       // list format before horizontal position.
                       if (ListStyleClassifier.IsListItem(first) && ListStyleClassifier.IsListItem(second))
                       {
                           return ListStyleClassifier.DetectListFormat(first).CompareTo(ListStyleClassifier.DetectListFormat(second));
                       }
                       if (hasOverlap)
                       {
                           int result3 = first.adxq().Left.CompareTo(second.adxq().Left);
                           if (result3 != 0)
                           {
                               return result3;
                           }
                       }
                       else
                       {
                           int result4 = first.adxq().X.CompareTo(second.adxq().X);
                           if (result4 != 0)
                           {
                               return result4;
                           }
                       }
                       // Boxes still tied that share an egon() value order by egpd().
                       if (first is BoxItem && second is BoxItem && ((BoxItem)first).egon() == ((BoxItem)second).egon())
                       {
                           return ((BoxItem)first).egpd().CompareTo(((BoxItem)second).egpd());
                       }
                       if (first is WrapItem && second is WrapItem)
                       {
                           WrapItem firstWrap = first as WrapItem;
                           WrapItem secondWrap = second as WrapItem;
                           bool firstNested = firstWrap.adxm() is WrapItem;
                           bool secondNested = secondWrap.adxm() is WrapItem;
                           // Wraps with the same adxm() order by the awnt() of their awnr(); a
                           // wrap whose adxm() is the other wrap sorts after it.
                           if (Object.ReferenceEquals(firstWrap.adxm(), secondWrap.adxm()))
                           {
                               return firstWrap.awnr().awnt().CompareTo(secondWrap.awnr().awnt());
                           }
                           if (firstNested && Object.ReferenceEquals(firstWrap.adxm(), secondWrap))
                           {
                               return 1;
                           }
                           if (secondNested && Object.ReferenceEquals(secondWrap.adxm(), firstWrap))
                           {
                               return -1;
                           }
                       }
                       return 0;
                   });
        // Computed after sorting because it measures gaps between neighbours in sorted order, and
        // before expansion because CreateBoxFor passes it to textLayout.
        letterSpacing = GetAverageLetterSpacing(context.bjke());
        // ExpandWithSeparators fills lastItem, lastBox and pendingWrap as it goes; its output,
        // passed through cozu with the overlap and direction flags, is what BuildCues groups.
        IReadOnlyList <LayoutItem> items = ItemListHelper.cozu(ExpandWithSeparators(context), hasOverlap, isRtl);
        // The later steps read frameSet as BuildCues leaves it: first overlap demotion, then list
        // grouping, which may replace frameSet, then word spacing on the final set's cues.
        BuildCues(items);
        UpdateOverlappedShapes();
        GroupListItem();
        ApplyWordSpacing();
        frameSet.adxp(hasOverlap);
        return frameSet;
    }
    private static bool IsAboveShape(LayoutItem item, PositionedShape shape)
    {
        // True when the item has a higher adxt() than the shape and overlaps it, for example
        // adxt() 3 against a shape at 2.
        return item.adxt() > shape.adxt() && OverlapsShape(item, shape);
    }
    private static bool OverlapsShape(LayoutItem item, PositionedShape shape)
    {
        // A non-shape item whose adxw() is true never counts as overlapping; otherwise its adxx()
        // bounds are tested against the shape's adxq().
        if (!(item is PositionedShape) && item.adxw())
        {
            return false;
        }
        return GeometryHelper.boir(item.adxx(), shape.adxq());
    }
    private static HorizontalPosition GetHorizontalPosition(PositionedShape shape, RectangleF bounds)
    {
        // Compares edges with the text bounds. With bounds 100 to 300, a shape spanning 20 to 90
        // is Left, one spanning 250 to 350 or touching at 300 is Inside, and one spanning 310 to
        // 400 is Right.
        if (shape.adxq().Right < bounds.Left)
        {
            return HorizontalPosition.Left;
        }
        if (!(shape.adxq().Left > bounds.Right))
        {
            return HorizontalPosition.Inside;
        }
        return HorizontalPosition.Right;
    }
    /// <summary>
    /// Detects a list label formed by a text and the separator after it.
    /// </summary>
    /// <param name="item">Where need to search the list label.</param>
    /// <param name="next">Next item.</param>
    /// <param name="following">Item after the next one.</param>
    /// <param name="format">Detected list format.</param>
    /// <returns>True if a list label was detected, otherwise false.</returns>
    private static bool TryGetListFormat(LayoutItem item, LayoutItem next, LayoutItem following, out CertNode format) {
        // A label needs two items after it, so a missing third item ends the search.
        if (following == null)
        {
            format = null;
            return false;
        }
        // An item already classified as a list item returns its own format without any separator
        // check.
        if (ListStyleClassifier.IsListItem(item))
        {
            format = ListStyleClassifier.DetectListFormat(item);
            return true;
        }
        string text = item.ToString();
        RectangleF bounds = item.adxq();
        // Average character width of the candidate; an empty text gives an infinite or NaN width,
        // so both width checks below fail and false is returned.
        float charWidth = bounds.Width / text.Length;
        Cue separator = next as Cue;
        // The next item must be a cue flagged by epdc() whose width lies strictly between two and
        // six characters. For example, a width of 20 over 2 characters gives 10, so a separator 35
        // wide qualifies and one 15 or 60 wide does not.
        if (separator != null && separator.epdc())
        {
            bounds = next.adxq();
            if (bounds.Width > 2f * charWidth)
            {
                bounds = next.adxq();
                if (bounds.Width < 6f * charWidth)
                {
                    // format is assigned here even when IsListMarker then returns false.
                    text += StringTable.cgza(1247087300);
                    format = ListStyleClassifier.CreateListFormat(text);
                    return ListStyleClassifier.IsListMarker(text);
                }
            }
        }
        format = null;
        return false;
    }
    /// <summary>
    /// Creates a new text chunk.
    /// </summary>
    /// <param name="text">Text for the text chunk.</param>
    /// <param name="template">Source text chunk.</param>
    /// <param name="location">Left-top point coordinates where the text chunk will be placed.</param>
    /// <returns>New text chunk.</returns>
    private static BoxItem CreateBox(string text, BoxItem template, ref PointF location)
    {
        // Measures with the template's egoq() and scales the width by egoz(). Location then
        // advances by that width so successive calls place boxes side by side; for example, (10,5)
        // with width 30 becomes (40,5).
        SizeF size = template.egoq().MeasureText(ArrayUtils.evxr(text));
        size.Width *= template.egoz();
        RectangleF bounds = new RectangleF(location, size);
        BoxItem box = new BoxItem(text, bounds, template.adxs(), template);
        location = new PointF(location.X + size.Width, location.Y);
        return box;
    }
    private static bool IsOverlappedBlank(BoxItem box, IReadOnlyList<LayoutItem> items)
    {
        // True only for a box with non-empty bounds and blank text when some item with adxt()
        // exactly one higher starts left of its right edge. For example, a box at adxt() 2 ending
        // at 100 and an item at adxt() 3 starting at 80.
        if (!box.adxr().IsEmpty)
        {
            if (string.IsNullOrWhiteSpace(box.egoo()))
            {
                return items.Any(delegate (LayoutItem other)
                {
                    if (other.adxt() != box.adxt() + 1)
                    {
                        return false;
                    }
                    return other.adxr().X < box.adxr().Right;
                });
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Calculates word separator width.
    /// </summary>
    /// <param name="cue">Combined chunk of text and word separator.</param>
    /// <returns>Calculated value.</returns>
    private static float GetWordSpacing(Cue cue)
    {
        // A one-box cue, or one flagged by adxv(), gets no word spacing.
        if (cue.epcy().GetLength() == 1 || cue.adxv())
        {
            return 0f;
        }
        BoxItem previous = cue.epcy()[0];
        float gaps = 0f;
        // Sums the horizontal gaps between consecutive boxes; overlapping boxes add negative
        // amounts.
        for (int i = 1; i < cue.epcy().GetLength(); i++)
        {
            gaps += cue.epcy()[i].adxq().Left - previous.adxq().Right;
            previous = cue.epcy()[i];
        }
        // Averages the gaps over ToString().Length - 1 and floors to a multiple of 0.05, never
        // below zero. For example, gaps of 7 over a 4-character string: 7/3 is 2.333, times 20 is
        // 46.67, floored to 46, divided by 20 gives 2.3.
        float value = Convert.ToSingle(Math.Max(0.0, Math.Floor((double)(gaps / (cue.ToString().Length - 1) * 20f)) / 20.0));
        // When ToString() has one character and the gaps sum to zero, 0/0 gives NaN, which
        // Math.Max passes through, so the result is reset to 0.
        if (float.IsNaN(value))
        {
            value = 0f;
        }
        return value;
    }
    /// <summary>
    /// Calculates average letter spacing.
    /// </summary>
    /// <param name="items">All chunks in segment.</param>
    /// <returns>Calculated value.</returns>
    private float GetAverageLetterSpacing(IReadOnlyList<LayoutItem> items)
    {
        float sum = 0f;
        int count = 0;
        // Only adjacent pairs of boxes count, and both must have adxw() false and non-empty
        // bounds.
        for (int i = 1; i < items.Count; i++)
        {
            BoxItem previous = items[i - 1] as BoxItem;
            BoxItem current = items[i] as BoxItem;
            if (previous != null && current != null && !previous.adxw() && !current.adxw() && !previous.adxr().IsEmpty && !current.adxr().IsEmpty)
            {
                float gap = current.adxr().Left - previous.adxr().Right;
                // Gaps of five times egpe() or more are treated as word breaks and left out, for
                // example gaps 1, 2 and 50 with egpe() 4 average to 1.5; negative gaps from
                // overlap are kept.
                if (gap < current.egpe() * 5f)
                {
                    sum += gap;
                    count++;
                }
            }
        }
        // With no qualifying pair the result is 0 rather than a division by zero.
        if (count <= 0)
        {
            return 0f;
        }
        return sum / count;
    }
    /// <summary>
    /// Resets the state of all instance members.
    /// </summary>
    private void Reset()
    {
        textLayout.Flush();
        sourceBoxes = null;
        lastItem = null;
        currentCue = null;
        frameSet = null;
        lastBox = null;
        // Left null here; Resolve recreates it before ClassifyShapes appends to it.
        anchoredShapes = null;
        pendingWrap = null;
        lastStartStyle = false;
        lastLevel = null;
        letterSpacing = 0f;
    }
    /// <summary>
    /// Changes anchored state of the images.
    /// </summary>
    /// <param name="shapes">Source objects</param>
    /// <param name="frame">Segment collection.</param>
    /// <param name="context">Coordinates context data.</param>
    private void ClassifyShapes(IEnumerable<PositionedShape> shapes, FrameSet frame, FieldSet2 context)
    {
        if (shapes == null)
        {
            return;
        }
        // Combined bounds of the context's text boxes, used to judge inline shapes and the side of
        // square-wrapped ones.
        RectangleF textBounds = AreaMath.cznc(context.bjke().OfType<BoxItem>(), box => box.adxq());
        foreach (PositionedShape shape in shapes)
        {
            // Shapes with an adxp() value are deferred to UpdateAnchoredShapes.
            if (shape.adxp() != null)
            {
                anchoredShapes.Add(shape);
            }
            else if (shape.GetWrapType() == WrapKind2.Behind)
            {
                frame.cuer(shape);
            }
            else if (shape.GetWrapType() == WrapKind2.InFront)
            {
                // An in-front shape whose centre lies inside any item is moved behind the text,
                // and is added to the frame either way.
                if (context.bjke().Any((LayoutItem item) => item.adxq().Contains(shape.adxq().Center())))
                {
                    shape.SetWrapType(WrapKind2.Behind);
                }
                frame.cuer(shape);
            }
            else
            {
                // Shapes of other wrap kinds that cross any item are decided by their centre:
                // Behind if an item covers it, otherwise InFront.
                LayoutItem[] crossing = (from item in context.bjke()
                             where item.adxq().IntersectsWith(shape.adxq())
                             select item).ToArray();
                if (CollectionUtils.HasElements(crossing))
                {
                    shape.SetWrapType((crossing.Any((LayoutItem item) => item.adxq().Contains(shape.adxq().Center())) ? WrapKind2.Behind : WrapKind2.InFront));
                    frame.cuer(shape);
                }
                else
                {
                    if (shape.GetWrapType() == WrapKind2.Inline)
                    {
                        RectangleF shapeBounds = shape.adxq();
                        // An inline shape that crosses no text stays in the flow when there is no
                        // text or its bottom is near the text's bottom. With text from 0 to 100, a
                        // bottom of 80 qualifies as within a quarter height. A bottom of 40 with
                        // top 10 qualifies because the text starts above the shape. A bottom of
                        // 130 fails.
                        if (textBounds.IsEmpty
                            || FloatComparer.IsWithin(textBounds.Bottom, shapeBounds.Bottom, textBounds.Height / 4f)
                            || (textBounds.Bottom > shapeBounds.Bottom
                                && (FloatComparer.IsWithin(textBounds.Bottom, shapeBounds.Bottom, textBounds.Height / 2f) || textBounds.Top < shapeBounds.Top)))
                        {
                            // Such inline shapes join the context as ordinary items and are not
                            // added to the frame here.
                            context.bjka((LayoutItem)shape);
                            continue;
                        }
                    }
                    if (shape.GetWrapType() == WrapKind2.Square)
                    {
                        HorizontalPosition position = GetHorizontalPosition(shape, textBounds);
                        // A square shape whose preset anchor disagrees with its actual side
                        // becomes InFront. Otherwise that side becomes its anchor and a WrapItem
                        // spanning the shape's width and the full bjkb() height is inserted.
                        if (shape.GetAnchor() != HorizontalPosition.None && position != shape.GetAnchor())
                        {
                            shape.SetWrapType(WrapKind2.InFront);
                        }
                        else
                        {
                            shape.SetAnchor(position);
                            context.bjka((LayoutItem)new WrapItem(shape, new RectangleF(new PointF(shape.adxq().Location.X, context.bjkb().Y), new SizeF(shape.adxq().Width, context.bjkb().Height))));
                        }
                        frame.cuer(shape);
                    }
                    else
                    {
                        // Non-crossing shapes of any remaining kind, including inline ones far
                        // from the text, become InFront.
                        shape.SetWrapType(WrapKind2.InFront);
                        frame.cuer(shape);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Changes anchors state of the images.
    /// </summary>
    /// <param name="context">Coordinates context data.</param>
    private void UpdateAnchoredShapes(FieldSet2 context)
    {
        RectangleF textBounds = AreaMath.cznc(context.bjke().OfType<BoxItem>(), box => box.adxq());
        foreach (PositionedShape shape in anchoredShapes)
        {
            // Unlike ClassifyShapes, a square shape whose centre lies in any item also becomes
            // InFront, and an existing anchor is not overwritten.
            if (shape.GetWrapType() == WrapKind2.Square)
            {
                HorizontalPosition position = GetHorizontalPosition(shape, textBounds);
                if (position != shape.GetAnchor() && shape.GetAnchor() != HorizontalPosition.None || context.bjke().Any((LayoutItem item) => item.adxq().Contains(shape.adxq().Center())))
                {
                    shape.SetWrapType(WrapKind2.InFront);
                }
                else
                {
                    if (shape.GetAnchor() == HorizontalPosition.None)
                    {
                        shape.SetAnchor(position);
                    }
                    context.bjka((LayoutItem)new WrapItem(shape, new RectangleF(new PointF(shape.adxq().Location.X, context.bjkb().Y), new SizeF(shape.adxq().Width, context.bjkb().Height))));
                }
            }
            // Runs after the Square check, so a shape just switched to InFront can still drop to
            // Behind when an item with a greater adxt() overlaps it.
            if (shape.GetWrapType() == WrapKind2.InFront && context.bjke().Any((LayoutItem item) => IsAboveShape(item, shape)))
            {
                shape.SetWrapType(WrapKind2.Behind);
            }
        }
    }
    /// <summary>
    /// Expands a coordinates context data with text separator.
    /// </summary>
    /// <param name="context">Coordinates context data.</param>
    private List<LayoutItem> ExpandWithSeparators(FieldSet2 context)
    {
        List<LayoutItem> list = new List<LayoutItem>();
        float right = 0f;
        bool hasText = false;
        // Walks the sorted context, copying items into a new list and recording, through
        // AdjustWrap, the gaps on both sides of each wrap item.
        foreach (LayoutItem item in context.bjke())
        {
            PositionedShape shape = item as PositionedShape;
            if (shape != null)
            {
                // A shape ends any pending wrap: the gap from the wrap to the shape is recorded,
                // then the wrap is cleared.
                AddShape(list, shape);
                AdjustWrap(shape, false);
                pendingWrap = null;
                // right tracks the right edge of the last shape or box added, for placing the
                // trailing separator.
                right = list[list.Count - 1].adxq().Right;
                continue;
            }
            WrapItem wrap = item as WrapItem;
            if (wrap != null)
            {
                AddWrap(list, wrap);
                continue;
            }
            BoxItem box = item as BoxItem;
            if (box != null)
            {
                // Boxes with empty text are dropped entirely.
                if (string.IsNullOrEmpty(box.egoo()))
                {
                    continue;
                }
                // In left-to-right text, a blank box overlapped by the next layer becomes a
                // LocationMarker carrying its adxv(); the marker later ends the current cue.
                if (!isRtl && IsOverlappedBlank(box, context.bjke()))
                {
                    LocationMarker marker = new LocationMarker(box.adxs());
                    marker.adxp(box.adxv());
                    list.Add(marker);
                    continue;
                }
                // The font is measured at the box's Y before AddBox lays out its parts.
                textLayout.Measure(box.egoq(), box.adxq().Y);
                AddBox(list, box);
                AdjustWrap(box, false);
                pendingWrap = null;
                right = list[list.Count - 1].adxq().Right;
                hasText = true;
            }
            else
            {
                // TextBoundsItem entries are copied unchanged; items of any other type are not
                // copied.
                TextBoundsItem textBounds = item as TextBoundsItem;
                if (textBounds != null)
                {
                    list.Add(textBounds);
                }
            }
        }
        // A wrap still pending at the end, after some text and not after a box flagged by adxw(),
        // gets a separator box at the last right edge; the gap from that separator to the wrap is
        // recorded as the wrap's left value.
        if (pendingWrap != null && hasText && (!(lastItem is BoxItem) || !lastItem.adxw()))
        {
            // The separator takes the last box's Y, font and egpd(), and its adxt() is copied on
            // the next line.
            CellSpec spec = new CellSpec(StringTable.cgza(1247032340), new PointF(right, lastBox.adxq().Y), lastBox.egoq(), ColorValue.azgt, 0f, lastBox.egpd(), 1f, null);
            spec.eymy(lastBox.adxt());
            BoxItem separator = new BoxItem(spec);
            list.Add(separator);
            AdjustWrap(separator, true);
        }
        return list;
    }
    /// <summary>
    /// Collects a new coordinates context data from text chunks.
    /// </summary>
    /// <param name="items">Text chunks.</param>
    private void BuildCues(IReadOnlyList<LayoutItem> items)
    {
        // Starts at BodyText and keeps the lowest dvur() of any break item; frameSet receives it
        // after the loop.
        ZenbeMex.OutlineLevel level = ZenbeMex.OutlineLevel.BodyText;
        currentCue = new Cue();
        foreach (LayoutItem item in items)
        {
            PositionedShape shape = item as PositionedShape;
            if (shape != null)
            {
                // Shapes and wraps close a non-empty cue and go to the frame on their own.
                if (currentCue.epcy().GetLength() > 0)
                {
                    frameSet.cuer(currentCue);
                    currentCue = new Cue();
                }
                frameSet.cuer(shape);
                continue;
            }
            WrapItem wrap = item as WrapItem;
            if (wrap != null)
            {
                if (currentCue.epcy().GetLength() > 0)
                {
                    frameSet.cuer(currentCue);
                    currentCue = new Cue();
                }
                frameSet.cuer(wrap);
                continue;
            }
            BoxItem box = item as BoxItem;
            if (box != null)
            {
                // A box joins the current cue only when its adxw() is false and its adxv() and
                // egpc() match the previous box's.
                if (!(box.adxw() || box.adxv() != lastStartStyle) && box.egpc() == lastLevel)
                {
                    currentCue.epde(box);
                }
                else
                {
                    // Otherwise the cue is closed if epdb() is true. The box then starts or joins
                    // the next cue, and a box flagged by adxw() closes that cue at once.
                    if (currentCue.epdb())
                    {
                        frameSet.cuer(currentCue);
                        currentCue = new Cue();
                    }
                    currentCue.epde(box);
                    if (box.adxw())
                    {
                        frameSet.cuer(currentCue);
                        currentCue = new Cue();
                    }
                }
                lastStartStyle = box.adxv();
                lastLevel = box.egpc();
                continue;
            }
            if (item is LocationMarker)
            {
                // A marker ends the current cue like a style change but adds nothing itself.
                if (currentCue.epdb())
                {
                    frameSet.cuer(currentCue);
                    currentCue = new Cue();
                }
                continue;
            }
            BreakItem breakItem = item as BreakItem;
            if (breakItem != null)
            {
                if (breakItem.dvur() < level)
                {
                    level = breakItem.dvur();
                }
                continue;
            }
            TextBoundsItem textBounds = item as TextBoundsItem;
            if (textBounds != null)
            {
                // Text bounds attach to the open cue if it has boxes or no cue has been emitted
                // yet; otherwise they attach to the last emitted cue.
                if (currentCue.epcy().GetLength() > 0 || frameSet.cues().Count == 0)
                {
                    currentCue.epde(textBounds);
                }
                else
                {
                    frameSet.cues()[frameSet.cues().Count - 1].epde(textBounds);
                }
            }
        }
        frameSet.cuer(level);
        // The last open cue is emitted only if it holds boxes.
        if (currentCue.epcy().GetLength() > 0)
        {
            frameSet.cuer(currentCue);
        }
    }
    private void AddShape(List<LayoutItem> list, PositionedShape shape)
    {
        // A box laid out by textLayout for the shape, when there is one, precedes the shape in the
        // list.
        BoxItem box = CreateBoxFor(shape);
        if (box != null)
        {
            list.Add(box);
        }
        list.Add(shape);
        lastItem = shape;
    }
    private void AddWrap(List<LayoutItem> list, WrapItem wrap)
    {
        list.Add(wrap);
        // pendingWrap must be set first, because AdjustWrap returns at once without one; the gap
        // from the previous item to the wrap becomes the wrap's left value.
        pendingWrap = wrap;
        AdjustWrap(lastItem, true);
    }
    private void AddBox(List<LayoutItem> list, BoxItem box)
    {
        // The box is split by dves. Each part may get a laid-out box placed before it, and a part
        // flagged by adxw() is dropped when such a box stands in for it.
        ReadOnlyBuffer<BoxItem> parts = dves(box);
        for (int i = 0; i < parts.GetLength(); i++)
        {
            BoxItem part = parts[i];
            lastBox = part;
            BoxItem created = CreateBoxFor(part);
            if (created != null)
            {
                list.Add(created);
            }
            if (!part.adxw() || created == null)
            {
                list.Add(part);
            }
            lastItem = part;
        }
    }
    private void AdjustWrap(LayoutItem item, bool isPrevious)
    {
        // Nothing is recorded between two wraps or when no wrap is pending.
        if (item is WrapItem || pendingWrap == null)
        {
            return;
        }
        float gap = 0f;
        if (item != null)
        {
            LayoutItem left = isPrevious ? item : pendingWrap;
            LayoutItem right = isPrevious ? pendingWrap : item;
            // The gap is the horizontal distance between the two items, never negative; a null
            // item leaves it at 0.
            gap = Math.Max(0f, right.adxq().Left - left.adxq().Right);
            RectangleF wrapBounds = pendingWrap.awnr().adxq();
            float size = Math.Max(wrapBounds.Width, wrapBounds.Height);
            // When the wrap's bounds are taller than wide by less than 2, half the excess is
            // subtracted; for example, width 10 and height 11 give size 11 and remove 0.5.
            if (wrapBounds.Height - wrapBounds.Width < 2f && wrapBounds.Width < size)
            {
                gap -= (size - wrapBounds.Width) / 2f;
            }
        }
        // The gap before the wrap is kept as its left value and the gap after it as its top value.
        float current = (isPrevious ? pendingWrap.awnr().GetLeft() : pendingWrap.awnr().GetTop());
        // An existing value is only lowered, for example 8 becomes 5 but stays 8 against 12. The
        // exception is when the wrap's owner's adxp() is this frameSet, which overwrites it every
        // time.
        if (ReferenceEquals(pendingWrap.awnr().adxp(), frameSet) || current > gap)
        {
            if (isPrevious)
            {
                pendingWrap.awnr().SetLeft(gap);
            }
            else
            {
                pendingWrap.awnr().SetTop(gap);
            }
        }
    }
    /// <summary>
    /// Groups a leading list label with the following text into one node.
    /// </summary>
    private void GroupListItem()
    {
        if (frameSet.cues().Count == 0)
        {
            return;
        }
        // Cues flagged by epdc() at the start of bsgt() are skipped when looking for a label; if
        // nothing else remains there is nothing to group.
        List<Cue> leadingCues = frameSet.bsgt().TakeWhile((LayoutItem item) => item is Cue && ((Cue)item).epdc()).Cast<Cue>().ToList();
        if (leadingCues.Count == frameSet.bsgt().Count)
        {
            return;
        }
        ExpressionNode3 node = new ExpressionNode3();
        LayoutItem first = frameSet.bsgt()[leadingCues.Count];
        LayoutItem second = ((frameSet.bsgt().Count > leadingCues.Count + 1) ? frameSet.bsgt()[leadingCues.Count + 1] : null);
        LayoutItem third = ((frameSet.bsgt().Count > leadingCues.Count + 2) ? frameSet.bsgt()[leadingCues.Count + 2] : null);
        LayoutItem candidate = first;
        Cue trailing = null;
        Cue firstCue = candidate as Cue;
        // When measurer returns a result for the first cue's last box (epda()), the label
        // candidate is that cue without its last box, and the box is kept as a separate trailing
        // cue.
        if (firstCue != null && measurer.MeasureItem(firstCue.epda()) != null)
        {
            BoxItem[] boxes = firstCue.epcy().ToArray();
            boxes = boxes.Take(boxes.Length - 1).ToArray();
            candidate = new Cue(boxes);
            trailing = new Cue(new BoxItem[] { firstCue.epda() });
        }
        // TryGetListFormat needs two items after the candidate, so at least three items must
        // follow the leading cues.
        if (TryGetListFormat(candidate, second, third, out var format))
        {
            // On a match, the leading cues and then each cue at the start of bsgt() are passed to
            // frameSet.cues. first and trailing are passed to bsgv. The node collects the format,
            // the label and those cues.
            leadingCues.ForEach(frameSet.cues);
            frameSet.bsgv(first, trailing);
            node.eqno(format);
            Cue candidateCue = candidate as Cue;
            if (candidateCue != null)
            {
                node.eqno(candidateCue);
            }
            else
            {
                PositionedShape shape = candidate as PositionedShape;
                if (shape == null)
                {
                    // Only a cue or a shape can serve as the label; anything else throws.
                    throw new Exception(StringTable.cgza(1246911956));
                }
                node.eqno(shape);
            }
            foreach (Cue cue in frameSet.bsgt().TakeWhile((LayoutItem item) => item is Cue).ToList())
            {
                node.eqno(cue);
                frameSet.cues(cue);
            }
            // The grouped set takes over the old set, its adxv() flag and its cuer() value, then
            // replaces frameSet for ApplyWordSpacing.
            FrameSet grouped = new FrameSet(new ExpressionNode3[1] { node });
            grouped.cuer(frameSet);
            grouped.adxp(frameSet.adxv());
            grouped.cuer(frameSet.cuer());
            frameSet = grouped;
        }
    }
    /// <summary>
    /// Applies word spacing to the combined chunks of text and separator.
    /// </summary>
    private void ApplyWordSpacing()
    {
        foreach (Cue item in frameSet.cues())
        {
            // Cues flagged by epdc() and empty cues are skipped; every box of each other cue gets
            // that cue's single spacing value.
            if (!item.epdc() && item.epcy().GetLength() != 0)
            {
                float wordSpacing = GetWordSpacing(item);
                for (int i = 0; i < item.epcy().GetLength(); i++)
                {
                    item.epcy()[i].egon(wordSpacing);
                }
            }
        }
    }
    private void UpdateOverlappedShapes()
    {
        // An in-front shape moves behind when any shape from cuet() overlaps it with a higher
        // adxt(); the first such shape settles it.
        foreach (PositionedShape item in frameSet.cueu())
        {
            if (item.GetWrapType() != WrapKind2.InFront)
            {
                continue;
            }
            foreach (PositionedShape item2 in frameSet.cuet())
            {
                if (GeometryHelper.boir(item2.adxq(), item.adxq()) && item2.adxt() > item.adxt())
                {
                    item.SetWrapType(WrapKind2.Behind);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Search and creates text chunk from coordinate context data.
    /// </summary>
    /// <param name="item">Look for coordinate context data.</param>
    /// <returns>Created text chunk.</returns>
    private BoxItem CreateBoxFor(LayoutItem item)
    {
        // Returns null when textLayout produces no box; otherwise the box takes settings from the
        // first source box matching its adxx() bounds.
        BoxItem box = textLayout.Layout(item, false, letterSpacing);
        if (box == null)
        {
            return null;
        }
        BoxItem source = FindSourceBox(box.adxx());
        if (source != null)
        {
            box.egon(source.egow());
            box.egow(source.egox());
            box.egon(source.egou());
        }
        return box;
    }
    /// <summary>
    /// Search and creates text chunk from coordinate context data.
    /// </summary>
    /// <param name="bounds">Rectangle for search.</param>
    /// <returns>Created text chunk.</returns>
    private BoxItem FindSourceBox(RectangleF bounds)
    {
        // Linear search: the first match in sourceBoxes order wins, and null means nothing
        // matched.
        for (int i = 0; i < sourceBoxes.Count; i++)
        {
            if (GeometryHelper.boiq(sourceBoxes[i].adxx(), bounds, false))
            {
                return sourceBoxes[i];
            }
        }
        return null;
    }
}
