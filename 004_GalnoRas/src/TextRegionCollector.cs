/*
 * Gathers text-area rectangles that share one baseline, rounded to the nearest ten, and keeps a
 * running bounding box of them. Horizontally overlapping rectangles are merged as they arrive. On
 * request, the rectangles are sorted by Left and the gaps between neighbours are returned, each
 * spanning the full collected height and filtered by RectangleTolerance. Adding an area marks the
 * list unsorted and drops the cached gap list, and the getters sort or rebuild lazily.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class TextRegionCollector {
    private readonly List<GalnoRas.Parser.Data.Rectangle> rectangles;
    /// <summary>
    /// This wraps the same list, so it reflects later additions and sorting; that is why
    /// GetRectangles sorts before returning it.
    /// </summary>
    private readonly ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle> readOnlyRectangles;
    /// <summary>
    /// Holds the cached gap list, despite its name. Null means the list must be rebuilt by
    /// BuildGaps on the next request.
    /// </summary>
    private ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle> mergedRectangles;
    /// <summary>
    /// Starts as true because an empty list is already in order.
    /// </summary>
    private bool sorted;
    /// <summary>
    /// These bounds and the baseline stay null until the first AddTextArea call.
    /// </summary>
    private double? top;
    private double? bottom;
    private double? left;
    private double? right;
    private int? baseLine;
    public TextRegionCollector() : base() {
        this.rectangles = new List<GalnoRas.Parser.Data.Rectangle>();
        this.readOnlyRectangles = new ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle>(this.rectangles);
        this.mergedRectangles = null;
        this.sorted = true;
    }
    public ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle> GetRectangles() {
        this.EnsureSorted();
        return this.readOnlyRectangles;
    }
    public ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle> GetMergedRectangles() {
        if (this.mergedRectangles == null) {
            this.EnsureSorted();
            this.mergedRectangles = new ReadOnlyCollection<GalnoRas.Parser.Data.Rectangle>(this.BuildGaps());
        }
        return this.mergedRectangles;
    }
    public double? GetTop() {
        return this.top;
    }
    private void SetTop(double? value) {
        this.top = value;
    }
    public double? GetBottom() {
        return this.bottom;
    }
    private void SetBottom(double? value) {
        this.bottom = value;
    }
    /// <summary>
    /// Nullable subtraction yields null when either bound is null, which is the case before any
    /// area has been added.
    /// </summary>
    public double? GetHeight() {
        return this.GetBottom() - this.GetTop();
    }
    public double? GetLeft() {
        return this.left;
    }
    private void SetLeft(double? value) {
        this.left = value;
    }
    public double? GetRight() {
        return this.right;
    }
    private void SetRight(double? value) {
        this.right = value;
    }
    public int? GetBaseLine() {
        return this.baseLine;
    }
    private void SetBaseLine(int? value) {
        this.baseLine = value;
    }
    /// <summary>
    /// For example, 123.4 / 10 = 12.34, which rounds to 12, giving 120. Math.Round rounds midpoints
    /// to even, so 125 gives 120 while 135 gives 140.
    /// </summary>
    public static int RoundToNearestTen(double value) {
        return (int)(Math.Round(value / 10D) * 10D);
    }
    public static bool ContainsOverlap(IEnumerable<GalnoRas.Parser.Data.Rectangle> rectangles, GalnoRas.Parser.Data.Rectangle rectangle) {
        foreach (GalnoRas.Parser.Data.Rectangle item in rectangles) {
            if (Overlaps(item, rectangle)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Only horizontal extents are compared and vertical position is ignored. Touching edges do not
    /// count as overlap: [0,10] and [10,20] give 10 &gt; 10, which is false.
    /// </summary>
    public static bool Overlaps(GalnoRas.Parser.Data.Rectangle first, GalnoRas.Parser.Data.Rectangle second) {
        if (first.Left < second.Right) {
            return first.Right > second.Left;
        }
        return false;
    }
    public void AddTextArea(GalnoRas.Parser.Data.PageTextArea item) {
        if (item == null) {
            throw new ArgumentNullException("item");
        }
        // The first area fixes the baseline. A later area whose baseline rounds differently throws
        // before any state changes; for example, 120 followed by 128, which rounds to 130, is
        // rejected.
        int roundedBaseLine = RoundToNearestTen(item.BaseLine);
        int? currentBaseLine = this.GetBaseLine();
        if (currentBaseLine.HasValue && roundedBaseLine != currentBaseLine.Value) {
            throw new InvalidOperationException();
        }
        if (!this.GetBaseLine().HasValue) {
            this.SetBaseLine(roundedBaseLine);
        }
        double? current = this.GetTop();
        if (!current.HasValue || current.Value > item.Rectangle.Top) {
            this.SetTop(item.Rectangle.Top);
        }
        current = this.GetBottom();
        if (!current.HasValue || current.Value < item.Rectangle.Bottom) {
            this.SetBottom(item.Rectangle.Bottom);
        }
        current = this.GetLeft();
        if (!current.HasValue || current.Value > item.Rectangle.Left) {
            this.SetLeft(item.Rectangle.Left);
        }
        current = this.GetRight();
        if (!current.HasValue || current.Value < item.Rectangle.Right) {
            this.SetRight(item.Rectangle.Right);
        }
        this.sorted = false;
        this.mergedRectangles = null;
        // Merging appends at the end of the list, which is why the sorted flag was cleared above.
        AddMerged(this.rectangles, item.Rectangle);
    }
    private static GalnoRas.Parser.Data.Rectangle Merge(GalnoRas.Parser.Data.Rectangle first, GalnoRas.Parser.Data.Rectangle second) {
        if (!Overlaps(first, second)) {
            return null;
        }
        GalnoRas.Parser.Data.Point position = new GalnoRas.Parser.Data.Point(Math.Min(first.Left, second.Left), Math.Min(first.Top, second.Top));
        // The union box spans both inputs vertically as well as horizontally.
        GalnoRas.Parser.Data.Size size = new GalnoRas.Parser.Data.Size(Math.Max(first.Right, second.Right) - Math.Min(first.Left, second.Left), Math.Max(first.Bottom, second.Bottom) - Math.Min(first.Top, second.Top));
        return new GalnoRas.Parser.Data.Rectangle(position, size);
    }
    /// <summary>
    /// Keeps the invariant that stored rectangles never overlap horizontally. After a merge the
    /// index is not advanced, so the grown rectangle is tested against the next entry. For example,
    /// the list [0,5],[10,15] plus [4,11] first merges to [0,11], then to [0,15], leaving a single
    /// entry. Because stored entries are disjoint, an entry skipped earlier cannot come to overlap
    /// later.
    /// </summary>
    private static void AddMerged(IList<GalnoRas.Parser.Data.Rectangle> rectangles, GalnoRas.Parser.Data.Rectangle rectangle) {
        int index = 0;
        GalnoRas.Parser.Data.Rectangle current = rectangle;
        while (index < rectangles.Count) {
            GalnoRas.Parser.Data.Rectangle merged = Merge(current, rectangles[index]);
            if (merged != null) {
                rectangles.RemoveAt(index);
                current = merged;
            } else {
                index++;
            }
        }
        rectangles.Add(current);
    }
    private static int CompareByLeft(GalnoRas.Parser.Data.Rectangle first, GalnoRas.Parser.Data.Rectangle second) {
        return first.Left.CompareTo(second.Left);
    }
    private void EnsureSorted() {
        if (!this.sorted) {
            this.rectangles.Sort(new Comparison<GalnoRas.Parser.Data.Rectangle>(CompareByLeft));
            this.sorted = true;
        }
    }
    /// <summary>
    /// With n sorted, disjoint rectangles there are n - 1 candidates. Each runs from one
    /// rectangle's Right to the next one's Left, at the collector's top and full height. For
    /// example, [0,15] and [20,30] with top 100 and bottom 112 give a 5 by 12 gap at (15, 100). The
    /// loop runs only when there are at least two rectangles, by which point top and bottom are
    /// set.
    /// </summary>
    private List<GalnoRas.Parser.Data.Rectangle> BuildGaps() {
        List<GalnoRas.Parser.Data.Rectangle> gaps = new List<GalnoRas.Parser.Data.Rectangle>();
        for (int index = 0; index < this.rectangles.Count - 1; index++) {
            double gapLeft = this.rectangles[index].Right;
            GalnoRas.Parser.Data.Point position = new GalnoRas.Parser.Data.Point(gapLeft, this.GetTop().Value);
            double gapWidth = this.rectangles[index + 1].Left - this.rectangles[index].Right;
            GalnoRas.Parser.Data.Rectangle gap = new GalnoRas.Parser.Data.Rectangle(position, new GalnoRas.Parser.Data.Size(gapWidth, this.GetHeight().Value));
            if (!RectangleTolerance.Instance.IsWideEnough(gap)) {
                continue;
            }
            gaps.Add(gap);
        }
        return gaps;
    }
}
