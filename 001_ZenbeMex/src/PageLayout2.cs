/*
 * Gathers the drawables of one page, drops those that fall outside the clip bounds, and renders
 * the rest into a BlockData holding a single ShapeGroup. AddItem puts each accepted item into a
 * per-kind collection and also appends it to mItems, whose insertion order is the drawing order
 * FillGroup uses. Text runs, drawing shapes and outlined shapes also take an increasing z-order
 * from mZOrder. RenderRotated creates the block and lets FillGroup copy mItems into the group,
 * optionally joining touching vertical text runs and placing the focus drawable after the last
 * image or shape it overlaps. It then sets a rotate-and-translate matrix on the group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

/// <summary>
/// Collects the drawable items of a page and renders them into a block.
/// </summary>
internal sealed partial class PageLayout2
{
    private readonly List<Item2> mTextRuns;
    private readonly List<ShapeItem> mImages;
    private readonly List<Shape2> mShapes;
    private readonly List<HyperlinkData> mLinks;
    private readonly HashSet<LabelWithIndex> mRules;
    /// <summary>
    /// Annotations and extras are only stored and handed back; rendering reads neither.
    /// </summary>
    private readonly List<IndexedPoint> mAnnotations;
    private readonly List<Drawable> mItems;
    private readonly List<object> mExtras;
    private readonly BoundsCalculator mBoundsCalculator;
    /// <summary>
    /// Counter handed to text runs, drawing shapes and outlined shapes as they are accepted. It
    /// only grows, so earlier entries in each list have lower z-orders, which FindNearbyShapes
    /// relies on.
    /// </summary>
    private int mZOrder;
    private readonly SizeF mSize;
    /// <summary>
    /// An empty rectangle switches off the clip tests in AddItem, so every item of a clip-tested
    /// kind is accepted.
    /// </summary>
    private RectangleF mClipBounds;
    /// <summary>
    /// Read only by the text-run visibility test in AddItem.
    /// </summary>
    private readonly bool mAllowEmpty;
    /// <summary>
    /// Not part of mItems; FillGroup inserts it into the rendered group only when its bounds, after
    /// its matrix, intersect the page.
    /// </summary>
    private Drawable mFocus;

    /// <summary>
    /// Creates an empty page layout.
    /// </summary>
    public PageLayout2() : this(0, 0, false)
    {
    }

    /// <summary>
    /// Creates a page layout of the given size.
    /// </summary>
    public PageLayout2(float width, float height, bool allowEmpty = true)
    {
        mAllowEmpty = allowEmpty;
        // The clip rectangle starts as the whole page. A zero width or height makes it empty, as
        // in the parameterless constructor, which also makes IsBlank true because the size is
        // empty.
        SetClipBounds(new RectangleF(0, 0, width, height));
        mSize = new SizeF(width, height);
        mTextRuns = new List<Item2>();
        mShapes = new List<Shape2>();
        mLinks = new List<HyperlinkData>();
        mRules = new HashSet<LabelWithIndex>();
        mAnnotations = new List<IndexedPoint>();
        mZOrder = 0;
        mImages = new List<ShapeItem>();
        mBoundsCalculator = new BoundsCalculator();
        mItems = new List<Drawable>();
        mExtras = new List<object>();
    }

    /// <summary>
    /// Creates a page layout of the given size.
    /// </summary>
    public PageLayout2(SizeF size, bool allowEmpty = true)
        : this(size.Width, size.Height, allowEmpty)
    {
    }

    /// <summary>
    /// Gets the size of the page.
    /// </summary>
    public SizeF GetSize() => mSize;

    /// <summary>
    /// Gets the width of the page.
    /// </summary>
    public float GetWidth() => GetSize().Width;

    /// <summary>
    /// Gets the height of the page.
    /// </summary>
    public float GetHeight() => GetSize().Height;

    /// <summary>
    /// Always anchored at the origin and independent of mClipBounds; FillGroup and FindNearbyShapes
    /// use it as the page area.
    /// </summary>
    public RectangleF GetPageBounds()
    {
        return new RectangleF(0, 0, this.GetWidth(), GetHeight());
    }

    /// <summary>
    /// Gets drawing area.
    /// </summary>
    public RectangleF GetClipBounds() => mClipBounds;

    /// <summary>
    /// Sets drawing area.
    /// </summary>
    public void SetClipBounds(RectangleF value) => mClipBounds = value;

    public bool GetAllowEmpty() => mAllowEmpty;

    public IEnumerable<Drawable> GetItems() => mItems;

    public IReadOnlyCollection<Item2> GetTextRuns() => mTextRuns;

    public IReadOnlyCollection<ShapeItem> GetImages() => mImages;

    public IReadOnlyCollection<Shape2> GetShapes() => mShapes;

    public IReadOnlyCollection<HyperlinkData> GetLinks() => mLinks;

    public IReadOnlyCollection<object> Extras => mExtras;

    public IReadOnlyCollection<LabelWithIndex> GetRules() => mRules;

    public IReadOnlyList<IndexedPoint> GetAnnotations() => mAnnotations;

    public Drawable GetFocus() => mFocus;

    public void SetFocus(Drawable value) => mFocus = value;

    /// <summary>
    /// Gets whether this page has nothing that needs to be drawn.
    /// </summary>
    internal bool IsBlank()
        => GetSize().IsEmpty || mItems.Count == 0
            || GetShapes().Count == 0
               && (GetTextRuns().Count == 0 || GetTextRuns().All(IsBlankTextRun))
               && (GetImages().Count == 0 || GetImages().All(IsBlankImage));

    /// <summary>
    /// Adds an enumerable of <see cref="Drawable"/> instances to this page.
    /// </summary>
    public void AddItems<T>(IEnumerable<T> source)
        where T : Drawable
    {
        // A null sequence is ignored; every element goes through AddItem with this method's T as
        // its type argument.
        if (source == null)
        {
            return;
        }

        foreach (T scene in source)
        {
            AddItem(scene);
        }
    }

    /// <summary>
    /// Adds a specific <see cref="Drawable"/> to this page unless it lies outside
    /// of the clip bounds.
    /// </summary>
    public void AddItem<T>(T scene)
        where T : Drawable
    {
        // A null item is ignored. Each accepted item is appended to mItems as well as to its own
        // list.
        if (scene == null)
        {
            return;
        }

        RectangleF intersect;
        switch (scene)
        {
            case Item2 textRun:
            {
                RectangleF sceneBound = textRun.GetSceneBounds();
                RectangleF intersectTextBound = textRun.GetBounds();
                RectangleF intersectSceneBound = RectangleF.Intersect(GetClipBounds(), sceneBound);
                intersect = GetClipBounds();
                bool visible;
                // A run is visible when clipping is off. With mAllowEmpty set, it is also visible
                // when both rectangles are non-empty and more than a fifth of the scene height
                // lies inside the clip. A scene 10 high with 3 inside gives 0.3 and is kept; with
                // 1 inside it gives 0.1 and falls through.
                if (intersect.IsEmpty ||
                    GetAllowEmpty() && !sceneBound.IsEmpty && !intersectTextBound.IsEmpty &&
                    intersectSceneBound.Height / sceneBound.Height > 0.2f)
                {
                    visible = true;
                }
                else if (GetAllowEmpty() && (textRun.GetBounds().IsEmpty || !sceneBound.IsEmpty))
                {
                    visible = false;
                }
                else
                {
                    intersect = RectangleF.Intersect(GetClipBounds(), intersectTextBound);
                    visible = !intersect.IsEmpty;
                }

                if (!visible)
                {
                    return;
                }

                // The z-order is stamped before the counter moves, so the first accepted item gets
                // 0.
                textRun.SetZOrder(mZOrder);
                Item2 item = textRun;
                mZOrder++;
                AddIfNotNull(mTextRuns, item);
                mItems.Add(item);

                return;
            }
            case DrawingShape drawing:
            {
                // The bounds come from mBoundsCalculator, and the current z-order is fixed at
                // construction even though the item may still be rejected below; the counter only
                // advances on acceptance.
                var item1 = new ShapeItem(drawing, mBoundsCalculator.GetBounds(drawing), mZOrder);
                intersect = GetClipBounds();
                if (!intersect.IsEmpty)
                {
                    intersect = RectangleF.Intersect(GetClipBounds(), item1.GetBounds());
                    if (intersect.IsEmpty)
                    {
                        break;
                    }
                }

                mZOrder++;
                AddIfNotNull(mImages, item1);
                mItems.Add(item1);

                return;
            }
            case Shape2 shape:
            {
                // Shapes without an outline are never added, whatever the clip.
                if (shape.GetOutline() == null)
                {
                    break;
                }

                intersect = GetClipBounds();
                if (!intersect.IsEmpty)
                {
                    intersect = RectangleF.Intersect(GetClipBounds(), shape.GetBounds());
                    if (intersect.IsEmpty)
                    {
                        break;
                    }
                }

                shape.SetZOrder(mZOrder);
                AddIfNotNull(mShapes, shape);
                mZOrder++;
                mItems.Add(shape);

                break;
            }
            case Graphic graphic:
            {
                intersect = GetClipBounds();
                if (!intersect.IsEmpty)
                {
                    intersect = RectangleF.Intersect(GetClipBounds(), graphic.GetBounds());
                    if (intersect.IsEmpty)
                    {
                        break;
                    }
                }

                // Graphics record their hyperlink in mLinks but take no z-order.
                mLinks.Add(graphic.GetHyperlink());
                mItems.Add(graphic);

                break;
            }
            case LabelWithIndex label:
            {
                // Duplicates, as the HashSet's equality defines them, are skipped, so mItems holds
                // each label once. Labels have no clip test and no z-order.
                if (mRules.Contains(label))
                {
                    break;
                }

                AddIfNotNull(mRules, label);
                mItems.Add(label);
                break;
            }
            default:
            {
                // typeof(T) is the compile-time argument, so a call through AddItems<Drawable>
                // reports Drawable rather than the item's actual class.
                throw new NotImplementedException(string.Format(StringTable2.Lookup(-2077003644), typeof(T)));
            }
        }
    }

    /// <summary>
    /// Adds read-only collection of <see cref="object"/> to this page.
    /// </summary>
    public void AddExtras(IReadOnlyCollection<object> items)
    {
        // List.AddRange throws ArgumentNullException for null items, whereas AddAnnotations
        // ignores null and empty input.
        mExtras.AddRange(items);
    }

    /// <summary>
    /// Adds read-only collection of <see cref="IndexedPoint"/> to this page.
    /// </summary>
    public void AddAnnotations(IReadOnlyCollection<IndexedPoint> items)
    {
        if (items != null && items.Count > 0)
        {
            mAnnotations.AddRange(items);
        }
    }

    /// <summary>
    /// Removes the specified <see cref="Shape2"/> from this page.
    /// </summary>
    /// <param name="shape">The <see cref="Shape2"/> to remove from this page.</param>
    public void RemoveShape(Shape2 shape)
    {
        // List.Remove drops only the first match and does nothing when the shape is absent;
        // mZOrder is not rewound.
        mShapes.Remove(shape);
        mItems.Remove(shape);
    }

    /// <summary>
    /// Removes the specified <see cref="Shape2"/>s collection from this page.
    /// </summary>
    /// <param name="shape">The <see cref="Shape2"/> collection to remove from this page.</param>
    public void RemoveShapes(IEnumerable<Shape2> shape)
    {
        foreach (Shape2 scene in shape)
        {
            this.RemoveShape(scene);
        }
    }

    /// <summary>
    /// Removes the specified <see cref="Item2"/>s collection from this page.
    /// </summary>
    /// <param name="items">The <see cref="Item2"/> collection to remove from this page.</param>
    public void RemoveTextRuns(IEnumerable<Item2> items)
    {
        foreach (Item2 item in items)
        {
            mTextRuns.Remove(item);
            mItems.Remove(item);
        }
    }

    /// <summary>
    /// Removes all current items and text runs from this page.
    /// </summary>
    public void Clear()
    {
        // Only mItems and mTextRuns are emptied. Shapes, images, links, rules, extras,
        // annotations, the focus and mZOrder keep their state, so GetShapes and FindNearbyShapes
        // still return shapes. IsBlank, however, reports true, and rendering draws at most the
        // focus.
        mItems.Clear();
        mTextRuns.Clear();
    }

    /// <summary>
    /// Returns the <see cref="Shape2"/>s that lie near the other items of this page.
    /// </summary>
    public IReadOnlyCollection<Shape2> FindNearbyShapes()
    {
        if (GetShapes().Count <= 0)
        {
            return Array.Empty<Shape2>();
        }

        // The default threshold is one past the z-order of the last shape. Because z-orders grow
        // with insertion, index 0 of the text-run and image lists holds the lowest z-order of its
        // kind.
        int zOrder = mShapes[mShapes.Count - 1].GetZOrder() + 1;
        if (mTextRuns.Count > 0)
        {
            // A text run replaces the default outright, even if its z-order is higher, and an
            // image can then lower it with Math.Min. For example, last shape 7, first text run 3
            // and first image 5 give a threshold of 3.
            zOrder = mTextRuns[0].GetZOrder();
        }

        if (mImages.Count > 0)
        {
            zOrder = Math.Min(zOrder, mImages[0].GetZOrder());
        }

        RectangleF pageBounds = GetPageBounds();

        // IsNearbyShape decides each shape using this threshold and the page area. FindAll returns
        // a new List, so later changes to the page do not alter the result.
        return mShapes.FindAll(shape => IsNearbyShape(shape, zOrder, pageBounds));
    }

    /// <summary>
    /// Renders this page.
    /// </summary>
    public BlockData Render()
    {
        // Uses no rotation, the whole page as clip, and no text-run merging.
        return this.RenderRotated(0);
    }

    /// <summary>
    /// Renders this page.
    /// </summary>
    /// <param name="mergeTextRuns">Whether to merge adjacent vertical text runs.</param>
    public BlockData Render(bool mergeTextRuns)
    {
        return this.RenderRotated(0, null, mergeTextRuns);
    }

    internal BlockData RenderRotated(int rotation)
    {
        return this.RenderRotated(rotation, null, false);
    }

    internal BlockData RenderRotated(int rotation, bool mergeTextRuns)
    {
        return this.RenderRotated(rotation, null, mergeTextRuns);
    }

    internal BlockData RenderRotated(int rotation, RectangleF? clipBounds, bool mergeTextRuns)
    {
        // Normalises the angle to 0..359: -90 becomes 270 and 450 becomes 90.
        rotation %= 360;
        if (rotation < 0)
        {
            rotation += 360;
        }

        // This clip argument is separate from mClipBounds; when it is absent, the whole page is
        // rendered.
        RectangleF valueOrDefault = clipBounds.GetValueOrDefault();
        if (!clipBounds.HasValue)
        {
            valueOrDefault = new RectangleF(0, 0, this.GetWidth(), GetHeight());
            clipBounds = valueOrDefault;
        }

        // Counts quarter turns. An angle such as 45 gives 0, so it is rotated but gets no
        // quarter-turn translation below.
        int num = rotation / 90;
        // Quarter and three-quarter turns swap width and height: a 200x300 clip at 90 degrees
        // yields a 300x200 block.
        BlockData block = (rotation != 90 && rotation != 270)
            ? new BlockData(clipBounds.Value.Width, clipBounds.Value.Height)
            : new BlockData(clipBounds.Value.Height, clipBounds.Value.Width);
        ShapeGroup group = new ShapeGroup(null);
        block.AddChild(group);
        this.FillGroup(group, mItems, mergeTextRuns);
        // Without rotation and with a clip at the origin, no matrix is set on the group.
        if (rotation != 0 || clipBounds.Value.Location != default(PointF))
        {
            group.SetPrimaryColor(new TransformMatrix(1, 0, 0, 1, 0, 0));
            group.GetPrimaryColor()
                .RotateAt(rotation, new PointF(0, 0), MatrixOrder.Prepend);
            // Each quarter turn gets a fixed translation, built from the page height and width and
            // appended after the rotation.
            switch (num)
            {
                case 1:
                    group.GetPrimaryColor().Translate(GetHeight(), 0, MatrixOrder.Append);
                    break;
                case 2:
                    group.GetPrimaryColor().Translate(this.GetWidth(), GetHeight(), MatrixOrder.Append);
                    break;
                case 3:
                    group.GetPrimaryColor().Translate(0, this.GetWidth(), MatrixOrder.Append);
                    break;
            }

            // Example: page 600x800, rotation 90, clip X 100, Y 50, W 200, H 300. The step above
            // translates by (800, 0), this one by (-(800 - 50 - 300), -100) = (-450, -100), and
            // the block is 300x200.
            switch (num)
            {
                case 0:
                {
                    group.GetPrimaryColor().Translate(-clipBounds.Value.X, -clipBounds.Value.Y, MatrixOrder.Append);
                    break;
                }
                case 1:
                {
                    group.GetPrimaryColor().Translate(
                        -(GetHeight() - clipBounds.Value.Y - clipBounds.Value.Height), -clipBounds.Value.X,
                        MatrixOrder.Append);
                    break;
                }
                case 2:
                {
                    group.GetPrimaryColor().Translate(-(this.GetWidth() - clipBounds.Value.X - clipBounds.Value.Width),
                        -(GetHeight() - clipBounds.Value.Y - clipBounds.Value.Height),
                        MatrixOrder.Append);
                    break;
                }
                case 3:
                {
                    group.GetPrimaryColor().Translate(-clipBounds.Value.Y,
                        -(this.GetWidth() - clipBounds.Value.X - clipBounds.Value.Width),
                        MatrixOrder.Append);
                    break;
                }
            }
        }

        return block;
    }

    /// <summary>
    /// Adds item to collection if not <see langword="null"/>.
    /// </summary>
    private static void AddIfNotNull<T>(ICollection<T> list, T item)
        where T : Drawable
    {
        // Shared by the List fields and the HashSet of rules through ICollection.
        if (item == null)
        {
            return;
        }

        list.Add(item);
    }

    private static void AddTextRun(ShapeGroup group, Item2 run)
    {
        // Only vertical runs are rebuilt; horizontal runs go into the group unchanged.
        if (run.IsVertical())
        {
            SizeF size = run.GetNode().GetSize();
            PointF point = run.GetLocation();
            // A non-empty clip rectangle supplies the size and X position, while Y still comes
            // from the run's own location.
            if (run.GetClipRect().HasValue && !run.GetClipRect().Value.IsEmpty)
            {
                size = run.GetClipRect().Value.Size;
                point = new PointF(run.GetClipRect().Value.X, run.GetLocation().Y);
            }

            // Passes the run's text as a one-element array with the vertical flag and keeps only
            // the first resolved run. If none comes back, nothing is added for this run.
            FieldRun2[] resolvedRuns = BidiResolver.Resolve(new[] { run.GetText() }, run.IsVertical());
            if (resolvedRuns.Length >= 1)
            {
                // The rebuilt run copies font, fill, stroke, direction, formatting, clip and
                // layout info from the original. It passes false as the last ShapeNode2 argument,
                // the slot FillGroup fills from IsVertical().
                Item2 textRun = new Item2(new ShapeNode2(run.GetNode().GetFont(),
                    run.GetNode().GetFillColor(), run.GetStrokeColor(),
                    point, resolvedRuns[0].GetText(), size, run.GetDirection(), false),
                    run.GetFormatting(), run.GetClipRect(), run.GetLayoutInfo());
                group.AddChild(textRun);
                return;
            }
        }
        else
        {
            group.AddChild(run);
        }
    }

    private void FillGroup(ShapeGroup group, List<Drawable> items, bool mergeTextRuns)
    {
        RectangleF focusBounds = RectangleF.Empty;
        if (GetFocus() != null)
        {
            // A fresh BoundsCalculator measures the focus. If the focus carries a non-null matrix,
            // the bounds are transformed by it and then cut to the page.
            focusBounds = new BoundsCalculator().GetBounds(GetFocus());

            if (GetFocus() is IHasPrimaryColor transformed && transformed.GetPrimaryColor() != null)
            {
                focusBounds = transformed.GetPrimaryColor().TransformBounds(focusBounds);
            }

            focusBounds = RectangleF.Intersect(focusBounds, GetPageBounds());
        }

        // A focus lying wholly off the page yields empty bounds and is not inserted.
        bool hasFocus = !focusBounds.IsEmpty;
        // Child index at which the focus goes. It stays 0, putting the focus first in the group,
        // when nothing overlaps it.
        int insertIndex = 0;
        // A vertical run held back so the next vertical run can be joined to it; it may already be
        // a join of several runs.
        Item2 prevTextRun = null;
        foreach (Drawable item in items)
        {
            if (item == null)
            {
                continue;
            }

            if (item is Item2 textRun)
            {
                // Without merging, every text run is added as it is. With merging, runs with empty
                // text, links and fully transparent fills are dropped, which also ensures the
                // first- and last-character checks below have a character to read.
                if (!mergeTextRuns)
                {
                    group.AddChild(textRun);
                }
                else if (textRun.GetText().Length != 0 && !textRun.IsLink() && textRun.GetFillColor().GetAlpha() != 0)
                {
                    // A horizontal run ends any pending join; the pending run is flushed first so
                    // drawing order is kept.
                    if (!textRun.IsVertical())
                    {
                        if (prevTextRun != null)
                        {
                            AddTextRun(group, prevTextRun);
                            prevTextRun = null;
                        }

                        AddTextRun(group, textRun);
                    }
                    else if (prevTextRun == null)
                    {
                        prevTextRun = textRun;
                    }
                    else
                    {
                        // Clip rectangles are compared and unioned only when both runs have
                        // non-empty ones. Otherwise bounds are used, and the joined run gets no
                        // clip.
                        bool flag1 = prevTextRun.GetClipRect().HasValue && textRun.GetClipRect().HasValue &&
                                     !prevTextRun.GetClipRect().Value.IsEmpty && !textRun.GetClipRect().Value.IsEmpty;
                        RectangleF rectangleF1 = !flag1 ? prevTextRun.GetBounds() : prevTextRun.GetClipRect().Value;
                        RectangleF rectangleF2 = !flag1 ? textRun.GetBounds() : textRun.GetClipRect().Value;
                        // Orders the pair left to right by Left edge, whatever order they arrived
                        // in.
                        Item2 textRun1 = rectangleF1.Left < rectangleF2.Left ? prevTextRun : textRun;
                        Item2 textRun2 = textRun1 == prevTextRun ? textRun : prevTextRun;
                        RectangleF rectangleF3 = textRun1 == prevTextRun ? rectangleF1 : rectangleF2;
                        RectangleF clipRun = textRun2 == prevTextRun ? rectangleF1 : rectangleF2;
                        // Joins only when no space sits at the seam, the font ids match, and both
                        // the Y positions and the seam edges agree within the 0.1 passed to
                        // FloatComparer.AreClose.
                        if (textRun2.GetText()[0] != ' ' && textRun1.GetText()[textRun1.GetText().Length - 1] != ' ' &&
                            prevTextRun.GetFontId() == textRun.GetFontId() &&
                            FloatComparer.AreClose(prevTextRun.GetLocation().Y,
                                (double)textRun.GetLocation().Y, 0.1) &&
                            FloatComparer.AreClose(rectangleF3.Right, (double)clipRun.Left, 0.1))
                        {
                            RectangleF? clipRun1 = !flag1
                                ? (RectangleF?)null
                                : RectangleF.Union(prevTextRun.GetClipRect().Value, textRun.GetClipRect().Value);
                            // The joined run takes the left run's location, the concatenated text
                            // and the summed node widths. Font, fill, direction, height and
                            // vertical flag come from the current run; formatting and layout info
                            // come from the pending one. Example: pending "ab" 10 wide at X 0 and
                            // current "cd" 12 wide starting at X 10 give "abcd" 22 wide at X 0.
                            prevTextRun = new Item2(new ShapeNode2(textRun.GetNode().GetFont(),
                                textRun.GetFillColor(), textRun.GetNode().GetStrokeColor(),
                                textRun1.GetLocation(),
                                textRun1.GetText() + textRun2.GetText(),
                                new SizeF(textRun.GetNode().GetSize().Width + prevTextRun.GetNode().GetSize().Width,
                                    textRun.GetNode().GetSize().Height),
                                textRun.GetNode().GetDirection(), textRun.IsVertical()), prevTextRun.GetFormatting(),
                                clipRun1, prevTextRun.GetLayoutInfo());
                            // The joined run stays pending so a further neighbour can be appended
                            // to it.
                            continue;
                        }

                        // No join: the pending run is emitted and the current one waits in its
                        // place.
                        AddTextRun(group, prevTextRun);
                        prevTextRun = textRun;
                    }
                }
            }
            else
            {
                // Any non-text item also ends the pending join before being added.
                if (prevTextRun != null)
                {
                    AddTextRun(group, prevTextRun);
                    prevTextRun = null;
                }

                group.AddChild(item);
                // An image counts only with non-null data and a fill whose alpha is not 0. A null
                // fill still counts, because null != 0 is true.
                bool overlapsFocus = hasFocus &&
                                     item is ShapeItem image &&
                                     image.GetImage()?.GetData() != null &&
                                     image.GetFillColor()?.GetAlpha() != 0 &&
                                     GeometryHelpers.Overlaps(image.GetBounds(), focusBounds, false);
                if (!overlapsFocus)
                {
                    // Shapes count on bounds overlap alone.
                    overlapsFocus = item is Shape2 shape &&
                                    GeometryHelpers.Overlaps(shape.GetBounds(), focusBounds, false);
                }

                if (overlapsFocus)
                {
                    // The index just past this item, so the focus lands immediately after the last
                    // overlapping image or shape and before anything added later.
                    insertIndex = group.GetChildCount();
                }
            }
        }

        // Flushes a run still pending when the items run out.
        if (prevTextRun != null)
        {
            AddTextRun(group, prevTextRun);
        }

        if (hasFocus)
        {
            group.InsertChild(insertIndex, GetFocus());
        }
    }
}
